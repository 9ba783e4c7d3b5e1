using UnityEngine;

/// <summary>
/// The Tom Cua Ca player: the balance in each currency (Mine's), the bets confirmed this round and
/// the chips placed but not yet confirmed (temp), and what is left of the balance in play.
/// </summary>
public class TccPlayer : MonoBehaviour
{
	public UILabel lbBalance;
	public UISprite sprMoney;
	public long BalanceZen { get { return Mine.Zen; } set { Mine.Zen = value; } }
	public long BalanceGold { get { return Mine.Gold; } set { Mine.Gold = value; } }
	public long ZenBet;
	public long GoldBet;
	public long TempBetZen;
	public long TempBetGold;
	private bool showingZen = true;

	public void Reset() {
		ZenBet = GoldBet = TempBetZen = TempBetGold = 0;
		refresh();
	}

	public void showZen() {
		showingZen = true;
		refresh();
	}

	public void showCoin() {
		showingZen = false;
		refresh();
	}

	public void refresh() {
		sprMoney.spriteName = showingZen ? "zen" : "gold";
		lbBalance.text = AppUtils.FormatMoney(showingZen ? BalanceZen - ZenBet - TempBetZen : BalanceGold - GoldBet - TempBetGold);
	}
}
