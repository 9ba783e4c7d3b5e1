using UnityEngine;

/// <summary>
/// One row of the Up/Down history popup: session, time, bet, the card drawn, note and winnings.
/// </summary>
public class UpDownPopUpHistoryItem : MonoBehaviour
{
	public UILabel lblSession;
	public UILabel lblTime;
	public UILabel lblBet;
	public UpDownHistoryItem Card;
	public UILabel lblNote;
	public UILabel lblWin;

	public void SetData(int index, int session, string time, long bet_value, int card_number, int card_type, string note, long win_value)
	{
		lblSession.text = session.ToString();
		lblTime.text = time;
		lblBet.text = AppUtils.FormatMoney(bet_value, true);
		Card.SetCard(card_number, card_type);
		lblNote.text = note;
		lblWin.text = AppUtils.FormatMoney(win_value, true);
	}
}
