/*
 * Shows itself only when no phone number is stored; otherwise it hides and fills the label with
 * the formatted number.
 */
using UnityEngine;

public class NotifyUpdatePhone : MonoBehaviour
{
	public UILabel phoneNumberText;

	public void CheckUpdatePhone(){
		gameObject.SetActive (string.IsNullOrEmpty(Mine.PhoneNumber));
		if (!gameObject.activeSelf && phoneNumberText != null) {
			phoneNumberText.text = AppUtils.formatPhoneNumber (Mine.PhoneNumber);
		}
	}

}
