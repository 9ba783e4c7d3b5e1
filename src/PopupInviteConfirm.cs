/*
 * Confirmation dialog for an invitation, shown only while Mine.AlowInvitePlay is on. Show builds
 * the single instance from a Resources prefab on first use, then Init shows the message and stores
 * the OK and cancel callbacks. Either button runs its callback and hides the dialog, and hide
 * saves the invite setting through Mine.setAlowInvitePlay only when the checkbox changed it.
 */
using UnityEngine;
using System.Collections;

public class PopupInviteConfirm : MonoBehaviour
{

	public static PopupInviteConfirm instance;

	public UILabel LbHeader;
	public UILabel lblContent;
	public GameObject CheckedInvitePlay;
	public UISprite bgChecked;

	protected EndCallback ActionWhenOk;
	protected EndCallback ActionWhenCancel;

	protected bool MineAlowInvitePlay{ get; set; }

	protected bool ConfirmInvitePlay{ get; set; }

	public static bool isActiveSelf {
		get {
			if (instance == null)
				return false;

			return instance.gameObject.activeSelf;
		}
	}

	public static void Show (bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel)
	{
        // With invites off, no dialog appears and neither callback runs.
        if (!Mine.AlowInvitePlay)
            return;

		if (instance == null) {
			GameObject prefab = Resources.Load ("Popups/PopupInviteConfirm") as GameObject;
			GameObject go = Utils.createGO (prefab, GameController.Instance.popupsContainer, default(Vector3), default(Vector3));
			instance = go.GetComponent <PopupInviteConfirm> ();
		}

		instance.Init (invite_play, message, action_ok, action_cancel);
    }

    protected void Init (bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel)
	{
		this.gameObject.SetActive (true);
		lblContent.text = message;

		ActionWhenOk = action_ok;
		ActionWhenCancel = action_cancel;

		if (CheckedInvitePlay != null) {
			CheckedInvitePlay.SetActive (invite_play && Mine.AlowInvitePlay);
			bgChecked.gameObject.SetActive (Mine.AlowInvitePlay);
            // Snapshot of the setting when the dialog opened; hide compares against it to detect a
            // toggle.
            MineAlowInvitePlay = Mine.AlowInvitePlay;
        }
	}

	/// <summary>
	/// After time seconds this acts as a cancel click, so the cancel callback runs.
	/// </summary>
	public IEnumerator WaitClose (float time)
	{
		yield return new WaitForSeconds (time);
		onCancelClick ();
	}

	#region

	public void onAcceptClick ()
	{
		if (ActionWhenOk != null) {
			ActionWhenOk.Invoke ();
		}

		hide ();
	}

	public void onCancelClick ()
	{
		if (ActionWhenCancel != null) {
			ActionWhenCancel.Invoke ();
		}

		hide ();
	}

	public void onCheckedInvitePlay ()
	{
		// Toggles from the checkbox's visible state and writes the result straight to
		// Mine.AlowInvitePlay; it is only saved through setAlowInvitePlay when the dialog hides.
		bool value = bgChecked.gameObject.activeSelf;
		value = !value;
		bgChecked.gameObject.SetActive (value);
        Mine.AlowInvitePlay = value;
    }

    public void hide ()
	{
        this.gameObject.SetActive(false);
        if(Mine.AlowInvitePlay != MineAlowInvitePlay)
            Mine.setAlowInvitePlay(Mine.AlowInvitePlay);

	}

	#endregion
}
