/*
 * A single shared toast popup, created on the first Show and then reused. Each Show replaces the
 * label text and shows the popup. The popup then hides itself through PopupBase.Hide after the
 * delay set in Init.
 */
using UnityEngine;

public class PopupToast : PopupBase {
    public static PopupToast instance;
    public UILabel lblContent;
    public UISprite Background;
    private int MAX_LETTER = 50;
	
	public static void Show(string message){
        if (instance == null) {
			GameObject popup = GameController.CreatePopup("PopupToast");
			instance = popup.GetComponent<PopupToast>();
        }
        instance.Init(message);
    }

    /// <summary>
    /// Each Show cancels the pending Hide and schedules another after 3 seconds.
    /// </summary>
    private void Init(string message) {
        gameObject.SetActive(true);
		lblContent.text = message;
		CancelInvoke ("Hide");
		Invoke ("Hide",3f);
    }

	public override void Hide ()
	{
		base.Hide ();
	}
}
