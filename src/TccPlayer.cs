using UnityEngine;

/// <summary>
/// The Tom Cua Ca player: the balance in each currency, the bets confirmed this round and the chips
/// placed but not yet confirmed (temp), and the balance shown for the currency in play.
/// </summary>
public class TccPlayer : MonoBehaviour
{
	public UILabel lbBalance;
	public UISprite sprMoney;
	public long BalanceZen;
	public long BalanceGold;
	public long ZenBet;
	public long GoldBet;
	public long TempBetZen;
	public long TempBetGold;
	private bool showingZen = true;

	public void Reset()
	{
		ZenBet = GoldBet = TempBetZen = TempBetGold = 0;
		refresh();
	}

	public void showZen()
	{
		showingZen = true;
		refresh();
	}

	public void showCoin()
	{
		showingZen = false;
		refresh();
	}

	public void refresh()
	{
		sprMoney.spriteName = showingZen ? "zen" : "gold";
		lbBalance.text = AppUtils.FormatMoney(showingZen ? BalanceZen - TempBetZen : BalanceGold - TempBetGold);
	}
}
