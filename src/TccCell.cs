using UnityEngine;

/// <summary>
/// One Tom Cua Ca symbol: a tap places the selected chip on it (temp, until confirmed); it keeps
/// the player's confirmed and pending bets per board in each currency, and shows the cell's total.
/// </summary>
public class TccCell : MonoBehaviour
{
	public UILabel lbTotalBet;
	public UILabel lbUserBet;
	public UILabel lbWin;
	public GameObject NewSprite;
	public UISprite sprCell;
	public int BoardNumber;
	public TypeMoney CellMoneyType;
	public bool IsClick;
	public long[] UserBetZen;
	public long[] UserBetGold;
	public long[] TempUserBetZen;
	public long[] TempUserBetGold;
	private long amount;
	private TccPlayer player;

	public void init() {
		UserBetZen = new long[3];
		UserBetGold = new long[3];
		TempUserBetZen = new long[3];
		TempUserBetGold = new long[3];
		IsClick = true;
		sprCell.color = Color.white;
		lbWin.text = "";
	}

	public void setUser(TccPlayer p) {
		player = p;
	}

	public void setAmount(long value) {
		amount = value;
	}

	public void OnClick() {
		if (IsClick)
			addUserBet(amount);
	}

	/// <summary>Places a chip of the given value, if the balance less the confirmed and pending bets covers it.</summary>
	public void addUserBet(long value) {
		if (value <= 0)
			return;
		bool zen = CellMoneyType == TypeMoney.Zen;
		long left = zen ? player.BalanceZen - player.ZenBet - player.TempBetZen : player.BalanceGold - player.GoldBet - player.TempBetGold;
		if (left < value) {
			PopupToast.Show(Localization.Get("not_enough_money"));
			return;
		}
		if (zen) {
			TempUserBetZen[BoardNumber] += value;
			player.TempBetZen += value;
		} else {
			TempUserBetGold[BoardNumber] += value;
			player.TempBetGold += value;
		}
		player.refresh();
		showUserBet(Color.yellow);
	}

	/// <summary>Takes back the chips placed on this board that are not confirmed yet.</summary>
	public void clearCurrentBet() {
		if (CellMoneyType == TypeMoney.Zen) {
			player.TempBetZen -= TempUserBetZen[BoardNumber];
			TempUserBetZen[BoardNumber] = 0;
		} else {
			player.TempBetGold -= TempUserBetGold[BoardNumber];
			TempUserBetGold[BoardNumber] = 0;
		}
		player.refresh();
		showUserBet(Color.cyan);
	}

	/// <summary>Drops the pending chips; a new round (keep_confirmed false) drops the confirmed bets too.</summary>
	public void resetUserBet(bool keep_confirmed) {
		for (int i = 0; i < 3; i++) {
			TempUserBetZen[i] = TempUserBetGold[i] = 0;
			if (!keep_confirmed)
				UserBetZen[i] = UserBetGold[i] = 0;
		}
		if (!keep_confirmed) {
			sprCell.color = Color.white;
			lbWin.text = "";
		}
		showUserBet(Color.cyan);
	}

	public void resetTotalBet() {
		updateTotalBet(0);
	}

	public void updateTotalBet(long total) {
		lbTotalBet.text = total > 0 ? AppUtils.FormatMoney(total) : "";
	}

	public void updateUserBet(long bet) {
		lbUserBet.text = bet > 0 ? AppUtils.FormatMoney(bet) : "";
	}

	void showUserBet(Color color) {
		bool zen = CellMoneyType == TypeMoney.Zen;
		updateUserBet(zen ? UserBetZen[BoardNumber] + TempUserBetZen[BoardNumber] : UserBetGold[BoardNumber] + TempUserBetGold[BoardNumber]);
		lbUserBet.color = color;
	}

	public void changeColorWin() {
		sprCell.color = Color.yellow;
	}

	public void showEffectBalance(long money) {
		lbWin.text = "+" + AppUtils.FormatMoney(money);
	}
}
