/*
 * A shared yes/no dialog. Each Show reuses the single instance and replaces the message and both
 * callbacks. Each button runs its callback, if any, and then hides the dialog. Without a cancel
 * button, OK is centred; otherwise it sits at x 150.
 */
using System.Collections;
using UnityEngine;

public class PopupConfirm : PopupBase {
    public static PopupConfirm instance;
    /// <summary>
    /// False when the dialog has never been created.
    /// </summary>
    public static bool isActiveSelf {
        get {            
            if (instance == null)
                return false;
            return instance.gameObject.activeSelf;
        }        
    }
    public UILabel LbHeader;
    public UILabel lblContent;
    public GameObject cancelBtn;
    public GameObject okBtn;

    protected EndCallback ActionWhenOk;
    protected EndCallback ActionWhenCancel;

    public static void Show(string message, EndCallback action_ok = null, EndCallback action_cancel = null, bool show_CancelBtn = true) {
        if (instance == null) {
            var go = GameController.CreatePopup("PopupConfirm");
            instance = go.GetComponent<PopupConfirm>();
        }
        instance.Init(message, action_ok, action_cancel, show_CancelBtn);
    }

    protected void Init(string message, EndCallback action_ok, EndCallback action_cancel, bool show_Cancel) {
        gameObject.SetActive(true);
        lblContent.text = message;
        ActionWhenOk = action_ok;
        ActionWhenCancel = action_cancel;
        cancelBtn.SetActive(show_Cancel);

        this.okBtn.transform.localPosition = show_Cancel ? new Vector3(150, 0, 0) : Vector3.zero;
    }

    /// <summary>
    /// Coroutine that, after the delay, acts as a cancel press, running the cancel callback and
    /// hiding.
    /// </summary>
    public IEnumerator WaitClose(float time) {
        yield return new WaitForSeconds(time);
        onCancelClick();
    }

    public void onAcceptClick() {
        if (ActionWhenOk != null)
            ActionWhenOk();
        this.hide();
    }

    public void onCancelClick() {
        if (ActionWhenCancel != null)
            ActionWhenCancel();
        this.hide();
    }

    public void hide() {
        gameObject.SetActive(false);
    }
}
