using UnityEngine;

/// <summary>
/// One row of the jackpot history: the order, the winner and the amount won.
/// </summary>
public class JPItem : MonoBehaviour
{
    public UILabel lblIndex;
    public UILabel lblName;
    public UILabel lblBalance;

    public void SetContent(int index, string name, long balance)
    {
        lblIndex.text = index.ToString();
        lblName.text = name;
        lblBalance.text = AppUtils.FormatMoney(balance);
    }
}
