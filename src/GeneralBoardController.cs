/*
 * Drives the shared in-board HUD: board and bet labels, the ready button, leaving the board,
 * floating win and loss amounts, jackpot and mini-game panels, and chat. Awake publishes the
 * component through the static instance, and OnDestroy clears it. Update handles the Escape key
 * and polls a native keyboard opened by OnTextChatBtnClick, sending its text to lobby chat once
 * input finishes. Leaving and bet editing read the current board status and the local player's
 * state to decide whether to cancel ready and ask for confirmation.
 */
using LitJson;
using UnityEngine;
using Holoville.HOTween;
using Photon.LoadBalancing.KpServer;

public class GeneralBoardController : MonoBehaviour
{
    private const string CHAT_FORMAT = "[FFFF00]{0}[-]: {1}";

    private static GeneralBoardController _instance;

    public static GeneralBoardController instance { get { return _instance; } }

    [SerializeField] public UIInput inputChat;

    public UISprite btnBackBg;

    public UILabel lblInfor;

    public UILabel lblInfor2;

    public UILabel MoneyWinLb;

    public UILabel MoneyLostLb;

    public GameObject btnReady;

    public GameObject lblViewing;

    public GameObject btnChat;

    public PanelListMiniInGame PanelListMiniInGame;

    private TouchScreenKeyboard keyboard;

    public GameObject BoardInfo;

    public GameObject Jackpot;

    // Use this for initialization
    void Awake()
    {
        // popupSlider and inputChat are hidden without a null check, so both must be assigned; the
        // two money labels are optional.
        _instance = this;
        if (MoneyWinLb != null)
        {
            MoneyWinLb.gameObject.SetActive(false);
        }
        if (MoneyLostLb != null)
        {
            MoneyLostLb.gameObject.SetActive(false);
        }
        popupSlider.gameObject.SetActive(false);
        inputChat.gameObject.SetActive(false);
    }
    /**
 * Framework function, call when this object destroyed
 * **/
    void OnDestroy()
    {
        _instance = null;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape counts as leaving the board only while none of these popups and the bet
            // slider is showing.
            if(!PopupPlayerInfosInboard.isActiveSelf && !PopupSettings.isActiveSelf && !PopupConfirm.isActiveSelf
                && !PopupInviteConfirm.isActiveSelf && !instance.popupSlider.gameObject.activeSelf && !PopupInviteToPlay.isActiveSelf)
            {//nhấn back tại bàn
                onBackClick();
            }
        }
        if (keyboard != null)
        {
            if (keyboard.done)
            {
                string textSubmit = keyboard.text;
                QuickChatData chatData = new QuickChatData
                {
                    type = QuickChatType.Text,
                    msg = textSubmit
                };
				// Typed text goes out as a Text-type QuickChatData serialized to JSON on the lobby
				// chat channel; a cancelled or empty keyboard sends nothing.
				if (!keyboard.wasCanceled && !string.IsNullOrEmpty(textSubmit))
					MessageSender.MChatLobby (CurrentStateChat.LOBBY, JsonMapper.ToJson(chatData));
                // Clearing the reference stops the polling, so each finished keyboard session
                // sends at most one message.
                keyboard = null;
            }
        }
    }

    public PopupSetCard PopupSetCard;

    public CSlider popupSlider;

	/* can goi moi luc de cap nhat chu,level nguoi choi,..
     * **/
	public void setBoardInfos(CGame game, RoomType room_id, long board_id, long bet)
	{	
        // Example: board 12 of a game named X gives "X, B12"; the bet line is formatted with the
        // money type in GameController.TypeMoneyBet.
        lblInfor.text = game.Name + ", B" + board_id.ToString();
        lblInfor2.text = Localization.Get("bet") + " " + AppUtils.FormatMoney(bet, true, NameTypeMoney.Get(GameController.TypeMoneyBet));
    }

	/**
     * Sau moi van choi, hoac sau khi khoi tao man choi, goi init() cho tu dau
     * **/
	public void init ()
	{
		btnReady.SetActive (false);
	}

	/**
	 * 
	 * Bấm ready
	 **/
	public void onReadyClick()
	{	
		MessageSender.MReady (true);
		btnReady.SetActive (false);
	}

	public bool getWaitToQuit() 
	{
		return waitToQuit;
	}
    [HideInInspector]
    public bool waitToQuit = false;

    public void onBackClick()
    {
        BaseBoardController board = GameController.CurrentBoard;

        // With status 0 and a seated player, a non-poker board un-readies the player and brings
        // the ready button back, then shows a confirmation popup whose text depends on waitToQuit;
        // poker exits at once. A running board, or a viewer, exits with false as the first
        // argument.
        if (board.Status == 0 && Mine.Status != PlayerStatus.VIEWING)
        {//Bàn chưa diễn ra & người chơi là player
            if (GameController.CurrentGameId != GameCode.POKER) {// Nếu bàn game không phải POKER                
                MessageSender.MReady(false);//  Thì chuyển trạng thái người chơi về IDLE (Hủy ready)

                btnReady.SetActive(true);

                PopupConfirm.Show(waitToQuit ? Localization.Get("cancel_leave_board") : Config.GetText("TXT_QUEST_QUIT_BOARD"),
                    () =>
                    {
                        MessageSender.MExitBoardRequest(true, false);
                    }
                );
            }
            else
            {
                MessageSender.MExitBoardRequest(true, false);
            }
        }
        else
        {
            MessageSender.MExitBoardRequest(false, false);
        }
    }

    /**
     * Bấm thay đổi mức cược
     * **/
    public void onEditBetClick()
    {
        // Does nothing once the board status is non-zero; otherwise a ready player is un-readied,
        // and outside poker the ready button is shown again.
        if (GameController.CurrentBoard.Status != 0)
        {
            return;
        }
        BasePlayerController owner = GameController.CurrentBoard.getPlayerById(Mine.Id);

        if (owner.Ready)
        {
            //set huy ready
            MessageSender.MReady(false);
            if (GameController.CurrentGameId != GameCode.POKER) {
                btnReady.SetActive(true);
            }
        }
    }

    public void onSettingClick()
    {
        PopupSettings.Show(true);
    }

    /// <summary>
    /// Tween of the amount that is currently floating, kept so that a new balance change can kill
    /// it.
    /// </summary>
    private Holoville.HOTween.Tweener lastTween;

    public void ShowChangeBalance(long amount)
    {
        // Zero changes, and boards that are not active in the hierarchy, show nothing.
        if (!gameObject.activeInHierarchy || amount == 0)
            return;
        MoneyWinLb.transform.localPosition = Vector3.zero;
        MoneyLostLb.transform.localPosition = Vector3.zero;
        // Killing the previous tween and zeroing both labels makes a quick second change restart
        // from the origin instead of overlapping the first.
        if (lastTween != null)
        {
            lastTween.Kill();
            lastTween = null;
        }
        if (amount > 0)
        {
            MoneyWinLb.text = "+" + AppUtils.FormatMoney(amount, true);
            MoneyWinLb.gameObject.SetActive(true);
            MoneyLostLb.gameObject.SetActive(false);
            // Moves the label 100 units up from its start over 1.5 seconds, then hides it and
            // resets its position.
            lastTween = HOTween.To(MoneyWinLb.transform, 1.5f, new TweenParms().Prop("localPosition", new Vector3(0, 100, 0), true).OnComplete(() =>
            {
                MoneyWinLb.gameObject.SetActive(false);
                MoneyWinLb.transform.localPosition = Vector3.zero;
                lastTween = null;
            }));
        }
        else
        {
            // The sign is printed separately, so the amount is negated: -500 formats 500 with "-"
            // before it.
            MoneyLostLb.text = "-" + AppUtils.FormatMoney(-amount, true);
            MoneyWinLb.gameObject.SetActive(false);
            MoneyLostLb.gameObject.SetActive(true);
            lastTween = HOTween.To(MoneyLostLb.transform, 1.5f, new TweenParms().Prop("localPosition", new Vector3(0, 100, 0), true).OnComplete(() =>
            {
                MoneyLostLb.gameObject.SetActive(false);
                MoneyLostLb.transform.localPosition = Vector3.zero;
                lastTween = null;
            }));
        }
    }

    public void showMiniGameInBoard()
    {
        PanelListMiniInGame.show();
    }

    public void onClosePnMG()
    {
        if (PanelListMiniInGame != null && PanelListMiniInGame.gameObject.activeSelf)
        {
            PanelListMiniInGame.gameObject.SetActive(false);
        }
    }

    public void showTestDealCardPanel()
    {
        // Opens only in test mode, with the popup assigned and a current board that has an owner.
        if (PopupSetCard != null && GameController.CurrentBoard != null && GameController.IsTest)
        {
            BasePlayerController owner = GameController.CurrentBoard.getOwner();
            if (owner != null)
            {
                PopupSetCard.gameObject.SetActive(true);
            }
        }
    }
    public void HideJackPot()
    {
        Jackpot.SetActive(false);
    }
    public void ShowJackPot()
    {
        Jackpot.SetActive(true);
    }

    public void OnJackPotClick()
    {
        // NONE is passed here, whereas OnJackPotMiniGameClick passes the chosen mini game's code.
        PopupJPHistory.instance.Game = GameCode.NONE;
        PopupJPHistory.instance.gameObject.SetActive(true);
    }

    public void OnJackPotMiniGameClick(GameCode game)
    {
        PopupJPHistory.instance.Game = game;
        PopupJPHistory.instance.gameObject.SetActive(true);
    }
    public void ShowAllChat(string text)
    {

    }
    public void ShowLobbyChat(string text)
    {
        // UserId arrives as text and is parsed to int, and int.Parse throws on non-numeric ids;
        // messages from users not seated at the current board are ignored.
        ChatContent chatData = JsonMapper.ToObject<ChatContent>(text);
		BasePlayerController player = GameController.CurrentBoard.getPlayerById(int.Parse(chatData.UserId));
		if (player != null) {
			StartCoroutine (player.onChat (chatData.Content));
		}
    }

    // mới bấm Chat Nhanh
    public void OnQuickChatBtnClick()
    {
        PopupChatLobby.Show();
    }

    public void onSubmitTextOnWindow()
    {

    }

    //người dùng bấm nút chat text
    public void OnTextChatBtnClick()
    {
        // Update polls this keyboard every frame until it reports done.
        keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
    }
}
