/*
 * Shows an SMS amount and the resulting balance, both through AppUtils.FormatMoney, with the
 * balance followed by "Gem".
 */
using UnityEngine;

public class SmsInfoItem : MonoBehaviour
{
	public void init(long money, long balance)
	{
		this.LblMoney.text = AppUtils.FormatMoney(money, true, string.Empty, string.Empty);
		this.LblBalance.text = string.Format("{0} {1}", AppUtils.FormatMoney(balance, true, string.Empty, string.Empty), "Gem");
	}

	public UILabel LblMoney;

	public UILabel LblBalance;
}
