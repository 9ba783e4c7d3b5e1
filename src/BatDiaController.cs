using SimpleJSON;
using UnityEngine;

/// <summary>
/// The Xoc Dia dish: the countdown of the phase, the shake, and the four chips shown when the
/// dish is opened (1 = red face, 0 = white face).
/// </summary>
public class BatDiaController : MonoBehaviour {
    public UILabel lblTime;
    public GameObject Bat;
    public UISprite[] Chips;
    private float timeLeft;

    void Update() {
        if (timeLeft <= 0)
            return;
        timeLeft -= Time.deltaTime;
        lblTime.text = timeLeft > 0 ? ((int)Mathf.Ceil(timeLeft)).ToString() : "";
    }

    public void StartCountDown(int time) {
        timeLeft = time;
        lblTime.text = time.ToString();
    }

    public void Reset() {
        timeLeft = 0;
        lblTime.text = "";
        RestoreBat();
    }

    public void RestoreBat() {
        Bat.SetActive(true);
        Bat.transform.localPosition = Vector3.zero;
    }

    public void ShakeBatProcedure() {
        RestoreBat();
    }

    public void SetChip(JSONArray chips) {
        for (int i = 0; i < chips.Count && i < Chips.Length; i++)
            Chips[i].spriteName = chips[i].AsInt == 1 ? "chip_red" : "chip_white";
    }

    public void OpenBatProcedure() {
        TweenPosition.Begin(Bat, 1f, new Vector3(0, 300, 0)).SetOnFinished(() => Bat.SetActive(false));
    }

    public void ForceOpenBat() {
        Bat.SetActive(false);
    }
}
