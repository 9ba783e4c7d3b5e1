using UnityEngine;

/// <summary>
/// The player's Tai Xiu bets: rows of [phien id, time, side, bet, refund, won], one line each.
/// </summary>
public class HistoryPlayerTX : MonoBehaviour
{
    public UITextList lstHistory;

    public void Show(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetData(object[][] rows)
    {
        lstHistory.Clear();
        foreach (object[] row in rows)
            lstHistory.Add(string.Format("#{0}  {1}  {2}  {3}  {4}  {5}", row[0], row[1], (BetType)(int)row[2],
                AppUtils.FormatMoney((long)row[3], true), AppUtils.FormatMoney((long)row[4], true), AppUtils.FormatMoney((long)row[5], true)));
    }
}
