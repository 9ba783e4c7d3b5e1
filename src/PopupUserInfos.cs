/*
 * Profile popup for the local player, Mine. The instance property and show create it on demand
 * through GameController.CreatePopup. show activates it, and ShowInfo fills tab 0 from Mine and
 * sets up the change-password and phone buttons by login type. The password and phone sub-popups
 * open from their buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupUserInfos : PopupBase
{
	private static PopupUserInfos _instance;
	public UILabel lblUsername;
	public UILabel lblName;
	public UILabel lblVip;
	public UILabel lblZen;
	public UILabel lblGold;
	public UILabel lblPhoneNumber;
	public List<UISprite> ListAvatar;
	public CAvatar Avatar;
	public UIButton BtnChangePhoneNumber;
	public UIButton BtnChangePass;
	public PopupChangePass PopupChangePass;
	public PopupUpdatePhone PopupUpdatePhone;
	/// <summary>
	/// Reading this creates the popup if needed, unlike isActiveSelf, which returns false without
	/// creating it.
	/// </summary>
	public static PopupUserInfos instance {
		get {
			if (_instance == null) {
				Create ();
			}
			return _instance;
		}
	}

	public static bool isActiveSelf {
		get {
			if (_instance == null) {
				return false;
			}
			return _instance.gameObject.activeSelf;
		}
	}

	private bool Inited { get; set; }

	public int CurrentTab { get; set; }

	protected override void Start ()
	{
		// The true argument lets GetComponentInChildren find the component on an inactive child.
		GetComponentInChildren<NotifyUpdatePhone> (true).CheckUpdatePhone ();
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		// Each closing resets the tab, so the next opening starts at 0.
		CurrentTab = 0;
	}

	private static void Create ()
	{
		GameObject popup = GameController.CreatePopup ("PopupUserInfos");
		// Created inactive; show activates it before filling it.
		popup.SetActive (false);
		_instance = popup.GetComponent<PopupUserInfos>();
	}

	public static void show ()
	{
		if (_instance == null) {
			Create ();
		}
		instance.gameObject.SetActive (true);
		instance.ShowInfo ();
	}

	private void ShowInfo ()
	{
		onTabHeaderClick (0);
		Inited = true;

		if (GameController.LoginType == LoginType.NORMAL) {
			BtnChangePass.gameObject.SetActive (true);
		} else {
			BtnChangePass.gameObject.SetActive (false);
			// Without the password button, the phone button moves to the popup's horizontal
			// position and keeps its y and z.
			float posX = gameObject.transform.position.x;
			Vector3 origin = BtnChangePhoneNumber.transform.position;
			BtnChangePhoneNumber.gameObject.transform.position = new Vector3 (posX, origin.y, origin.z);
		}
	}

	public void OnUpdateVip ()
	{
		// Shows the level with a Vip prefix, while tab 0 shows the bare number.
		lblVip.text = string.Format ("Vip :{0}", Mine.Level);
		
	}

	public void onTabHeaderClick (int index)
	{
		// Only tab 0 has content; other indices change no labels.
		if (index == 0) {
			lblUsername.text = Mine.Id.ToString();
			lblName.text = Mine.DisplayName;
			lblVip.text = string.Empty + Mine.Level;
			lblZen.text = AppUtils.FormatMoney(Mine.Zen);
			lblGold.text = AppUtils.FormatMoney(Mine.Gold);
		}
	}

	public void onCloseClick ()
	{
		Hide ();
	}

	public void onUpdatePassClick ()
	{
		this.PopupChangePass.show ();
	}

	public void onUpdatePhoneNumberClick ()
	{
		this.PopupUpdatePhone.show ();
	}
}
