/*
 * Runs the login screen. It starts the Facebook SDK, reads the last login method from PlayerPrefs
 * and repeats it, and sends a normal, Facebook or quick login through MessageSender. Each entry
 * point first sets GameController.LoginType and shows the loading popup. When Photon is not
 * connected, it passes the send as the Connect callback. Reconnects reuse the credentials kept in
 * Mine instead of the input fields.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using LitJson;
using System.Collections.Generic;

public class PanelLogin : MonoBehaviour
{
	public UIInput inputUsername;
	public UIInput inputPassword;
	public UILabel lblHotline;
	public UIToggle CheckBoxSavePassword;
	public static string username;
	public static string password;
	public UIPopupList popup;
	public UIButton btnQuickLogin;
	void Awake() {
		// The SDK is initialised once. Only on a later Awake, when it is already initialised, is
		// the app activated and the share dialog set to native.
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
			FB.Mobile.ShareDialogMode = ShareDialogMode.NATIVE;		
		}
	}
	
	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event			
			FB.ActivateApp();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
	
	private void OnHideUnity (bool isGameShown)
	{
		// A timeScale of 0 freezes time-based updates while the Facebook UI covers the game; 1
		// resumes them.
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
	void Update(){
		// Pressing Enter submits a normal login.
		if(Input.GetKeyDown(KeyCode.Return)){
			onLoginClick();
		}
	}
	
	public void show() {
		gameObject.SetActive(true);	
		lblHotline.text = GameController.Instance.IsHidePhoneNumber ? string.Empty : GameController.Instance.Hotline;
		// After an explicit logout, no automatic login is attempted.
		if(GameController.IsLogout) return;
		LoginType type = LoginType.NORMAL;
		try {
			// Parsing ignores case. A missing key yields an empty string, which makes Enum.Parse
			// throw; the catch then skips any automatic login.
			type = (LoginType)Enum.Parse(typeof (LoginType), PlayerPrefs.GetString("LastLogin", string.Empty), true);
		}
		catch(Exception) {
			return;
		}
		
		switch(type) {
		// For normal logins the saved username and password fill the fields before submitting.
		case LoginType.NORMAL:
			inputUsername.value = PlayerPrefs.GetString("Username");
			inputPassword.value = PlayerPrefs.GetString("Password");
			onLoginClick();
			break;
		case LoginType.FACEBOOK:
			onLoginFacebookClick();
			break;
		case LoginType.QUICK:
			onQuickLoginClick();
			break;
		}
	}
	
	private bool ValidateInput() {
		string username = inputUsername.value.Trim ();
		string password = inputPassword.value.Trim ();
		return true;
	}
	public void onLoginClick() {	
		if(NetworkController.Instance.isDebug)Debug.Log("onLoginClick");	
		PopupLoading.Show(true);
		GameController.LoginType = LoginType.NORMAL;	
		if(GameController.LoginType == LoginType.NORMAL && !ValidateInput()) {
			return;
		}
		// Without a Photon connection the login is deferred into the Connect callback; otherwise
		// it is sent at once.
		if(!PhotonNetwork.connected) {
			NetworkController.Instance.Connect(() => {
				doLogin(false);
			});
		}
		else {
			doLogin(false);
		}
	}
	public void doLogin(bool reconnect) {
		PopupLoading.Show(true);
		if(reconnect) {
			NormalLogin(reconnect);
		}
		else {
			NormalLogin();
		}
	}
	
	private void NormalLogin(bool reconnect = false) {
		// Reconnects do not read the input fields. Facebook users go through the Facebook dialog
		// again; other types resend the name, id and password stored in Mine.
		if(reconnect) {
			if(GameController.LoginType == LoginType.FACEBOOK) {
				doLoginFb();
			}
			else {
				MessageSender.MLogin(GameController.LoginType, 
				                     Mine.Name,
				                     string.Empty,
				                     Mine.FacebookId,
				                     Mine.Password, 
				                     GameController.Instance.Version,
				                     GameController.getDeviceOs(), 
				                     SystemInfo.deviceUniqueIdentifier,
				                     SystemInfo.deviceModel.ToString(),
				                     GameController.Instance.CPId);
			}
		}
		else {
			// Any non-normal type builds its username from the Facebook id, e.g. id 123 gives
			// "fb_123", with an empty password and the Facebook name as full name.
			string username = (GameController.LoginType == LoginType.NORMAL) ? inputUsername.value.Trim() : "fb_" + Mine.FacebookId;
			string password = (GameController.LoginType == LoginType.NORMAL) ? inputPassword.value.Trim() : string.Empty;
			string fullname = (GameController.LoginType == LoginType.NORMAL) ? string.Empty : Mine.FacebookName;
			// Saved so that a later reconnect can resend the same password.
			Mine.Password = password;
			MessageSender.MLogin(GameController.LoginType, 
			                     username,
			                     fullname,
			                     Mine.FacebookId,
			                     password,
			                     GameController.Instance.Version,
			                     GameController.getDeviceOs(), 
			                     SystemInfo.deviceUniqueIdentifier,
			                     SystemInfo.deviceModel.ToString(),
			                     GameController.Instance.CPId);
		}		
	}
	
	public void onRegisterClick() {
		GameController.Instance.setScreen(ScreenCode.REGISTER);
	}

	public void clickCancel() {
		Application.Quit();
	}
	public void onLoginFacebookClick() {
		if(NetworkController.Instance.isDebug)Debug.Log("onLoginFbClick");	
		PopupLoading.Show(true);
		GameController.LoginType = LoginType.FACEBOOK;
		if(!PhotonNetwork.connected) {
			NetworkController.Instance.Connect(() => {
				doLoginFb();
			});
		}
		else {
			doLoginFb();
		}
	}
	private void doLoginFb() {
		NetworkController.IsCallAnotherAcitivities = true;	
		FB.LogInWithReadPermissions(new List<string>(){"public_profile", "email", "user_friends"},CallBackLoginFb);
	}
	void CallBackLoginFb(ILoginResult result)
	{
		// A null result or a missing token counts as failure: the Facebook session is logged out,
		// loading is hidden and a failure toast shows.
		if(result == null || result.AccessToken == null) {
			FB.LogOut();
			PopupLoading.Hide();
			PopupToast.Show("Đăng nhập facebook thất bại");
			return;
		}
		// The access token is serialised to JSON and sent in the username slot, with FB.AppId in
		// the Facebook-id slot, instead of the values held in Mine.
		MessageSender.MLogin(LoginType.FACEBOOK, 
		                     JsonMapper.ToJson(new FacebookAccessToken() {
			TokenString = result.AccessToken.TokenString,
			ExpirationTime = result.AccessToken.ExpirationTime,
			Permissions = result.AccessToken.Permissions,
			UserId = result.AccessToken.UserId,
			LastRefresh = result.AccessToken.LastRefresh
		}),
		                     string.Empty,
		                     FB.AppId,
		                     string.Empty,
		                     GameController.Instance.Version, 
		                     GameController.getDeviceOs(), 
		                     SystemInfo.deviceUniqueIdentifier,
		                     SystemInfo.deviceModel.ToString(),
		                     GameController.Instance.CPId);
	}
	
	/// <summary>
	/// A quick login sends only version, OS, device id, model and CPId, with all credential fields
	/// empty.
	/// </summary>
	public void onQuickLoginClick() {
		if(NetworkController.Instance.isDebug)Debug.Log("onQuickLogin");	
		PopupLoading.Show(true);
		GameController.LoginType = LoginType.QUICK;
		if(!PhotonNetwork.connected) {
			NetworkController.Instance.Connect(() => {
				MessageSender.MLogin(LoginType.QUICK,string.Empty,string.Empty,string.Empty,string.Empty, GameController.Instance.Version, GameController.getDeviceOs(), SystemInfo.deviceUniqueIdentifier,SystemInfo.deviceModel.ToString(),GameController.Instance.CPId);
			});
		}
		else {
			MessageSender.MLogin(LoginType.QUICK,string.Empty,string.Empty,string.Empty,string.Empty, GameController.Instance.Version, GameController.getDeviceOs(), SystemInfo.deviceUniqueIdentifier,SystemInfo.deviceModel.ToString(),GameController.Instance.CPId);
		}
	}
    public void onForgotPass()
    {
        PopupConfirm.Show("Vui lòng gọi tổng đài chăm sóc khách hàng để được hỗ trợ");
    }
	public void onHotlineClick() {
		Application.OpenURL(string.Format("tel://{0}", GameController.Instance.Hotline));
	}
	void OnEnable() {
		LoginType loginType;
		// Saved credentials fill the fields only when the last login was normal; other types clear
		// them. If LastLogin is missing or does not parse, the fields keep their current values.
		if(PlayerPrefs.HasKey("LastLogin") && Enum.TryParse(PlayerPrefs.GetString("LastLogin"), true, out loginType)) {
			inputUsername.value = PlayerPrefs.HasKey("Username") && loginType == LoginType.NORMAL
				? PlayerPrefs.GetString("Username")
				: string.Empty;
			inputPassword.value = PlayerPrefs.HasKey("Password") && loginType == LoginType.NORMAL
				? PlayerPrefs.GetString("Password")
				: string.Empty;		
		}
		
		Array list = Enum.GetValues (typeof(SRVADD));
		popup.Clear();
	}
	public void onInvisible() {
		gameObject.SetActive(false);		
	}
	public static bool isReload = false;
}
