/*
 * Shows an SMS amount. A click sends the stored amount to the charge-card popup.
 */
using UnityEngine;

public class SmsItem : MonoBehaviour
{
	public void init(long money)
	{
		this.Money = money;
		this.LblAmount.text = AppUtils.Format(money);
	}

	public void OnClick()
	{
		PopupChargeCard.instance.onSelectSmsMoney(this.Money);
	}

	public UILabel LblAmount;

	private long Money;
}
