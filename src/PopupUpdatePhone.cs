/*
 * Phone-number form. OnSubmit shows a toast when the field is empty; otherwise it shows loading
 * and sends the number through MessageSender.MUpdatePhone. hide also clears the field.
 */
using UnityEngine;

public class PopupUpdatePhone : MonoBehaviour
{
	public UIInput IPhoneNumber;
	public void show (){
		gameObject.SetActive (true);
	}
	public void hide(){
		IPhoneNumber.value = string.Empty;
		gameObject.SetActive (false);
	}
	public void OnSubmit(){
		if (string.IsNullOrEmpty (IPhoneNumber.value)) {
			PopupToast.Show ("Số điện thoại không được để trống");
		} else {
			PopupLoading.Show(true);
			string numberPhone = IPhoneNumber.value;
			MessageSender.MUpdatePhone(numberPhone);
		}
	}
}
