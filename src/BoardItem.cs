/*
 * Shows one board's name, its required bet in short form with the money type's name, and its
 * seated and maximum players, such as 3/4; init stores the callback that a click then runs.
 */
using UnityEngine;

/// <summary>
/// A board of the board list; a click joins it.
/// </summary>
public class BoardItem : MonoBehaviour
{
    public UILabel lblName;
    public UILabel lblBet;
    public UILabel lblPlayers;
    private EndCallback onClick;

    public void init(CBoard board, EndCallback callback)
    {
        onClick = callback;
        lblName.text = board.Name;
        lblBet.text = AppUtils.FormatMoney(board.MoneyRequire, true, NameTypeMoney.Get(board.BetMoneyType));
        lblPlayers.text = string.Format("{0}/{1}", board.NumPlayer, board.MaxPlayer);
    }

    public void OnClick()
    {
        if (onClick != null)
            onClick();
    }
}
