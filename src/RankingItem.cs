using UnityEngine;

/// <summary>
/// One row of a ranking: the rank, the player's name and the balance.
/// </summary>
public class RankingItem : MonoBehaviour
{
    public UILabel lblRank;
    public UILabel lblName;
    public UILabel lblBalance;

    public void SetContent(int rank, string name, long balance)
    {
        lblRank.text = rank.ToString();
        lblName.text = name;
        lblBalance.text = AppUtils.FormatMoney(balance);
    }
}
