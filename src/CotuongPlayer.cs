/// <summary>
/// Runs one player's panel in the Cotuong game. init and onExit show and hide the total-time timer
/// object, and onEnd stops its countdown. setRankInBoard shows the end-of-game effect with a win,
/// lose or draw caption; the other hooks have empty bodies.
/// </summary>
public class CotuongPlayer : BasePlayerController
{

    public void init()
    {
        mTotalTimerScript.gameObject.SetActive(true);
    }

    public void setResult(int win_order, int win_balance, bool player_sound = true)
    {

    }

    public void onStart()
    {

    }
    public void onEnd()
    {
        mTotalTimerScript.StopTimer();
    }

    public void onExit()
    {
        mTotalTimerScript.gameObject.SetActive(false);
    }

    public void clearUI()
    {

    }

    /// <summary>
    /// Codes are 0 for win, 1 for lose and -1 for draw. Any other value still shows the effect but
    /// leaves its old caption.
    /// </summary>
    public void setRankInBoard(int win)
    {
        EndGameEffect.SetActive(true);
        if (win == 0)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("CO_TUONG_THANG");
        }
        else if (win == 1)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("CO_TUONG_THUA");
        }
        else if (win == -1)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("CO_TUONG_HOA");
        }
    }

    public void startTotalTime(int time)
    {

    }
    public void stopTotalTime(int time)
    {

    }
}
