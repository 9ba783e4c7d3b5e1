using UnityEngine;

/// <summary>
/// The jackpot win announcement: shows the amount won for a few seconds.
/// </summary>
public class JackpotWinEffect : MonoBehaviour
{
    private static JackpotWinEffect instance;
    public UILabel lblValue;

    public static void Show(long value)
    {
        if (instance == null)
        {
            GameObject popup = GameController.CreatePopup("JackpotWinEffect");
            instance = popup.GetComponent<JackpotWinEffect>();
        }
        instance.lblValue.text = value > 0 ? AppUtils.FormatMoney(value, true) : string.Empty;
        instance.gameObject.SetActive(true);
        instance.CancelInvoke();
        instance.Invoke("Hide", 3f);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
