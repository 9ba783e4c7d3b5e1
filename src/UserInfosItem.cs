/*
 * One profile field that shows read-only text with an optional edit button. onEditClick hides the
 * label and button and shows the input instead.
 */
using UnityEngine;

public class UserInfosItem : MonoBehaviour
{
	public void show(string content, bool can_edit)
	{
		this.lblContent.gameObject.SetActive(true);
		this.inputContent.gameObject.SetActive(false);
		this.btnEdit.SetActive(can_edit);
		// A null or empty content shows a dotted placeholder, but the input still receives the raw
		// content, so editing starts from it rather than from the dots.
		this.lblContent.text = ((content != string.Empty && content != null) ? content : "......................................");
		this.inputContent.value = content;
	}

	public void onEditClick()
	{
		this.btnEdit.SetActive(false);
		this.lblContent.gameObject.SetActive(false);
		this.inputContent.gameObject.SetActive(true);
	}

	public UIInput inputContent;

	public UILabel lblContent;

	public GameObject btnEdit;
}
