/*
 * Fills the mail detail labels and shows the panel. The sender label gets a fixed prefix; the
 * other three values are shown as passed.
 */
using UnityEngine;

public class DetailMail : MonoBehaviour {

	public UILabel lblTitle;
	public UILabel lblFrom;
	public UILabel lblContent;
    public UILabel lblTime;

    public void show(string title, string from, string content, string time)
    {
        lblTitle.text = title;
        lblFrom.text = "Gửi từ: " + from;
        lblContent.text = content;
        lblTime.text = time;

        gameObject.SetActive(true);
    }
    
}
