/*
 * Popup shown in a board with another player's profile, created on first use and then reused. show
 * fills the labels from a BasePlayerController and keeps that player's id and name. The kick-out
 * and make-friend buttons send these to the server.
 */
using UnityEngine;

public class PopupPlayerInfosInboard : PopupBase {
    public static PopupPlayerInfosInboard instance;

    public UILabel lblUsername;
    public UILabel lblName;
    public UILabel lblZen;
    public UILabel lblGold;
    public UILabel lblStatusText;
    public UILabel lblRegisterDate;
    public UILabel lblLevel;
    public UILabel lblAchievement;
    public UILabel lblLocation;
    public UILabel lblDeviceOs;
    public UISprite Avatar;
    public UISprite AvatarDefault;
    public UIButton btnMakeFriend;
    public UIButton btnSendBalance;
    public GameObject btnKickOut;
    /// <summary>
    /// Set on each ShowInfo; the button handlers use the last player shown.
    /// </summary>
    private int PlayerId { get; set; }
    private string PlayerName { get; set; }

    /// <summary>
    /// Creates the popup through GameController.CreatePopup only on the first call; later calls
    /// reuse the instance.
    /// </summary>
    public static void show(BasePlayerController player) {
        if (instance == null) {
            GameObject popup = GameController.CreatePopup("PopupPlayerInfosInboard");
			instance = popup.GetComponent<PopupPlayerInfosInboard>();
        }
		instance.ShowInfo(player);
    }

    /// <summary>
    /// False when the popup was never created, so checking it does not create the popup.
    /// </summary>
    public static bool isActiveSelf {
        get {
            if (instance == null) {
                return false;
            }
            return instance.gameObject.activeSelf;
        }
    }

    public void ShowInfo(BasePlayerController player) {
		gameObject.SetActive (true);
		lblName.text = player.DisplayName;
		lblZen.text = "Gem: " + AppUtils.FormatMoney((long)player.Zen);
		lblGold.text = "Xu: " + AppUtils.FormatMoney((long)player.Gold);
		// An empty status leaves the label blank; otherwise it is wrapped in double quotes, e.g.
		// hi becomes "hi".
		lblStatusText.text = player.StatusText.Length == 0 ? string.Empty : string.Format("\"{0}\"", player.StatusText);
		lblRegisterDate.text = Config.GetText("TXT_REGISTER_DATE")+player.RegisterTime;
		lblLevel.text = player.Level.ToString();
		// Shows wins and losses after the localized caption, e.g. 12 wins and 5 losses give 12/5.
		lblAchievement.text = Config.GetText("TXT_ACHIEVEMENT")+player.WinTimes+"/"+player.LoseTimes;
		lblLocation.text = player.Location;
		string stringOs = string.Empty;
		// Maps the reported platform to a three-letter tag; any value not listed shows EDT.
		if (player.DeviceOs == "ANDROID") {
			stringOs = "AND";
		} else if (player.DeviceOs == "WEB") {
			stringOs = "WEB";
        } else if (player.DeviceOs == "IOS")
        {
            stringOs = "IOS";
        }
        else if (player.DeviceOs == "WP8")
        {
            stringOs = "WP8";
        }
        else if (player.DeviceOs == "WINDOWS")
        {
            stringOs = "WIN";
        }
        else
        {
            stringOs = "EDT";
        }

        lblDeviceOs.text = stringOs;
		// Kick is offered only for another player who has finished, and only when the local player
		// owns the board.
		btnKickOut.SetActive (player.Id != Mine.Id && player.Status == PlayerStatus.FINISHED && Mine.IsBoardOwner);
		PlayerId = player.Id;
		PlayerName = player.DisplayName;
    }

    public void onCloseClick() {
        gameObject.SetActive(false);
    }

    public void onKickOutClick() {
		string message = Config.GetText ("TXT_KICK") + string.Format ("\"{0}\"",PlayerName) + Config.GetText ("TXT_OUT_BOARD");
		// Runs only after the confirm popup is accepted; the popup hides before the kick request
		// is sent.
		EndCallback callback = delegate()
        {
            gameObject.SetActive(false);
			MessageSender.MKickPlayerOutBoard(PlayerId);
        };
		PopupConfirm.Show (message, callback, null, true);
    }

    public void onMakeFriendClick() {
		// Sends the id of the last player shown, with no confirmation and no local state change.
		MessageSender.MAddFriend (PlayerId);
    }

    public void onAcceptAddFriend() {
		
    }
}
