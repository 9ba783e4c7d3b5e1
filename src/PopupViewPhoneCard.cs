/*
 * Shows a card code and serial and keeps both, so the copy buttons can put either one on the
 * clipboard through UniClipboard, with a toast after each copy.
 */
using UnityEngine;

public class PopupViewPhoneCard : MonoBehaviour
{
	public UILabel lblCardCode;
	public UILabel lblCardSerial;
	public UIButton btnCopyCardCode;
	public UIButton btnCopyCardSerial;
	/// <summary>
	/// Saved by show for onCopyCardCode and onCopyCardSerial.
	/// </summary>
	private string CardCode;
	private string CardSerial;
	
	void Awake ()
	{

	}

	public void show(string card_number, string card_serial){
		CardCode = card_number;
		CardSerial = card_serial;

		lblCardCode.text = card_number;
		lblCardSerial.text = card_serial;
		gameObject.SetActive (true);
	}

	public void hide(){
		gameObject.SetActive (false);
	}

	public void onCopyCardCode(){
		onCopy(CardCode);
	}

	public void onCopyCardSerial(){
		onCopy(CardSerial);
	}

	public void onCopy(string copy_text){
		UniClipboard.SetText(copy_text);
		PopupToast.Show("Sao chép thành công");
	}
}
