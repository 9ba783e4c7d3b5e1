/*
 * Settings popup with sound, vibration and invite switches plus a hidden debug panel. Show loads
 * the switch states from PlayerPrefs and the local player. Sound changes apply at once through
 * NGUITools.soundVolume. onCloseClick writes the switches back to PlayerPrefs and sends the invite
 * choice only if it changed.
 */
using UnityEngine;

public class PopupSettings : PopupBase {

    public static PopupSettings instance;
	public GameObject QuitBoardGroup;
    public UILabel lblVersion;
    public GameObject PopupDebug;
    public UILabel lbDebug;

	public SettingSwitch SoundCb;
	public SettingSwitch VibrationCb;
	public SettingSwitch AllowInviteCb;
    /// <summary>
    /// Counts taps toward opening the debug panel; reset when the popup is enabled and when the
    /// panel opens.
    /// </summary>
    private int countClickBtnDebug;
	
    public static bool isActiveSelf {
        get {
            if (instance == null) {
                return false;
            }
            return instance.gameObject.activeSelf;
        }
    }

    public void onClickBtnDebug() {
        countClickBtnDebug++;
		// The seventh tap opens the panel, showing the Photon server address, but only when
		// NetworkController.Instance exists. Taps while the panel is already open only add to the
		// count.
		if (countClickBtnDebug >= 7 && !PopupDebug.activeSelf && NetworkController.Instance !=null) {
			string ip =PhotonNetwork.networkingPeer.ServerAddress;
            PopupDebug.SetActive (true);
            lbDebug.text = ip;
            countClickBtnDebug = 0;
        }
    }

	protected override void Update() {
		base.Update ();
		lbDebug.text = PhotonNetwork.GetPing().ToString ();
	}

    protected override void OnEnable() {
        base.OnEnable();
        countClickBtnDebug = 0;
        // Handlers are attached only when the slot is empty, so re-enabling the popup does not
        // replace them.
        if (SoundCb.OnValueChange == null) {
            SoundCb.OnValueChange = SoundSettingChange;
        }
        if (VibrationCb.OnValueChange == null) {
            VibrationCb.OnValueChange = VibrationSettingChange;
        }
        if (AllowInviteCb.OnValueChange == null) {
            AllowInviteCb.OnValueChange = AllowInviteChange;
        }
    }

    private void SoundSettingChange(bool on) {
        // On maps to full volume 1, off maps to 0.
        NGUITools.soundVolume = on ? 1f : 0f;
    }

    private void VibrationSettingChange(bool on) {
        
    }

    private void AllowInviteChange(bool on) {
    }

    public void Vibrate() {
		if (VibrationCb.Value) {
			Handheld.Vibrate();			
		}
	}

    public static void Show(bool show) {
        if (instance == null) {
            GameObject popup = GameController.CreatePopup("PopupSettings");
			instance = popup.GetComponent<PopupSettings>();
        }
        instance.Init(show);
    }

    /// <summary>
    /// With show false the switches are still loaded, but the popup stays hidden.
    /// </summary>
    private void Init(bool show) {
        AllowInviteCb.Value = Mine.AlowInvitePlay;
		// A missing key reads as 1, so sound and vibration default to on.
		SoundCb.Value = PlayerPrefs.GetInt ("@Sound", 1) == 0 ? false : true;
		VibrationCb.Value = PlayerPrefs.GetInt ("@Vibration", 1) == 0 ? false : true;

        lbDebug.text = PhotonNetwork.GetPing().ToString();
        lblVersion.text = GameController.Instance.CPId + ":"+ GameController.Instance.Version;

        gameObject.SetActive(show);
    }
    public void onCloseClick() {

		// Sends the invite setting only when it differs from the current value.
		if( Mine.AlowInvitePlay != AllowInviteCb.Value){
			Mine.setAlowInvitePlay (AllowInviteCb.Value);
		}

		// Sound and vibration are written to PlayerPrefs only on close, although the sound volume
		// itself changed as soon as the switch moved.
		PlayerPrefs.SetInt ("@Sound", SoundCb.Value ? 1 : 0);
		PlayerPrefs.SetInt ("@Vibration", VibrationCb.Value ? 1 : 0);
		PlayerPrefs.Save ();

        gameObject.SetActive(false);
    }

}
