using System.Collections;
using UnityEngine;

/// <summary>
/// The lucky wheel: spinning sends the roll request; the server's result (502) turns the wheel to
/// the slot won and shows the value.
/// </summary>
public class SpinWheel : MonoBehaviour
{
    public Transform Wheel;
    public UILabel lblResult;
    public UIButton btnSpin;
    private bool spinning;

    public void Init()
    {
        spinning = false;
        btnSpin.isEnabled = true;
        lblResult.text = string.Empty;
    }

    public void onSpinClick()
    {
        if (spinning)
            return;
        spinning = true;
        btnSpin.isEnabled = false;
        PopupLoading.Show(false);
        MessageSender.MRollWheel();
    }

    /// <summary>
    /// Turns the wheel for the time (in seconds) to the slot of that index.
    /// </summary>
    public void RollSuccess(int time, int index, int value)
    {
        StartCoroutine(roll(time, index, value));
    }

    private IEnumerator roll(int time, int index, int value)
    {
        int slots = Mathf.Max(1, GameController.ListLuckyWheelValue.Count);
        float end = 360f * 5 + 360f * index / slots;
        float elapsed = 0f;
        while (elapsed < time)
        {
            elapsed += Time.deltaTime;
            Wheel.localEulerAngles = new Vector3(0, 0, -Mathf.Lerp(0, end, elapsed / time));
            yield return null;
        }
        lblResult.text = AppUtils.FormatMoney(value);
        spinning = false;
        GameController.IsLuckyWheelActive = false;
    }
}
