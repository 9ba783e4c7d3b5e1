/*
 * Displays one payment-history row: showText copies seven preformatted strings into their matching
 * labels. It does no formatting or validation of its own.
 */
using UnityEngine;

public class PaymentHistoryItem : MonoBehaviour
{
	public void showText(string code, string time, string name_service, string added, string surplus_before, string surplus_after, string detail)
	{
		this.lblCode.text = code;
		this.lblTime.text = time;
		this.lblService.text = name_service;
		this.lblAdded.text = added;
		this.lblSurplusBefore.text = surplus_before;
		this.lblSurplusAfter.text = surplus_after;
		this.lblDetail.text = detail;
	}

	public UILabel lblCode;

	public UILabel lblTime;

	public UILabel lblService;

	public UILabel lblAdded;

	public UILabel lblSurplusBefore;

	public UILabel lblSurplusAfter;

	public UILabel lblDetail;
}
