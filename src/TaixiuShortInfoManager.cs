using UnityEngine;

/// <summary>
/// The Tai Xiu round shown in the lobby (reply 425): every TaixiuShortInfoItem counts the betting
/// time down, then shows the last result.
/// </summary>
public class TaixiuShortInfoManager : MonoBehaviour
{
    public static TaixiuShortInfoManager instance;
    private StatusWait status;
    private int time;
    private bool isTai;

    public void Init(StatusWait status_wait, int time_left, bool status_result)
    {
        status = status_wait;
        time = time_left;
        isTai = status_result;
        CancelInvoke("CountDown");
        Show();
        if (time > 0)
            InvokeRepeating("CountDown", 1f, 1f);
    }

    private void CountDown()
    {
        time = Mathf.Max(0, time - 1);
        if (time == 0)
            CancelInvoke("CountDown");
        Show();
    }

    private void Show()
    {
        foreach (TaixiuShortInfoItem item in FindObjectsOfType<TaixiuShortInfoItem>())
            item.Init(status == StatusWait.WaitToBet && time > 0, time, isTai);
    }
}
