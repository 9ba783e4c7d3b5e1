/*
 * Runs the lobby's top bar: balance labels, the unread-mail badge, back and logout handling, and
 * buttons that open popups. Awake publishes the component as the static Instance so other code can
 * reach it. While enabled, the bar listens to Mine's Zen and Gold change events and rewrites the
 * labels through AppUtils.FormatMoney. OnDisable removes the same handlers, so enable and disable
 * cycles never stack subscriptions. Buttons that need an account send logged-out players to the
 * login screen instead.
 */
using UnityEngine;
using Assets.Kp.References;

public class PanelTop : MonoBehaviour
{
    public static PanelTop Instance;

    public UILabel lblUsername;
    public UILabel lblBalanceZen;
    public UILabel lblBalanceCoin;
    public CAvatar Avatar;
    public UIButton btnBack;
    public UIButton btnExchange;
    public UIButton btnCharge;

    public GameObject SubOption;
    public GameObject notifyPhoneNumber;
    public GameObject groupLabel;
    public UIButton btnNews;
    public UIGrid subGrid;
    public UISprite bgSub;

    public UISprite MarkNewMail;
    public UILabel lblNumberNewMail;
    public PopupChatAll PanelChat;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {        
        // Passing true lets GetComponentInChildren find the phone notice even when its object is
        // inactive.
        GetComponentInChildren<NotifyUpdatePhone>(true).CheckUpdatePhone();
    }

    public void show()
    {
        // HiddenConfig flags decide which top-bar buttons are visible each time the bar is shown.
        btnExchange.gameObject.SetActive(!HiddenConfig.IsHiddenBtnCashOut);
        btnCharge.gameObject.SetActive(!HiddenConfig.IsHiddenBtnChargeCard);

        if (HiddenConfig.IsHiddenNews)
        {
            btnNews.gameObject.SetActive(false);
            subGrid.enabled = true;
            subGrid.Reposition();
            // With news hidden, the grid is repositioned to close the gap and the background is
            // shortened by 60 units.
            bgSub.height -= 60;
        }

        gameObject.SetActive(true);
    }

    public void showNumberMailUnRead(int value)
    {
        // A count of zero or below hides both the badge and its number; a count of 3 shows the
        // badge with the text 3.
        if (value > 0)
        {
            MarkNewMail.gameObject.SetActive(true);
            lblNumberNewMail.gameObject.SetActive(true);
            lblNumberNewMail.text = value.ToString();
        }
        else
        {
            MarkNewMail.gameObject.SetActive(false);
            lblNumberNewMail.gameObject.SetActive(false);
        }
    }

    public void HideChat ()
    {
        PanelChat.OnHideWindowChat();
    }



    void OnEnable()
    {
        Mine.OnZenChange += OnZenChange;
        Mine.OnGoldChange += OnGoldChange;
        // The sub-option menu always starts closed when the bar is enabled.
        SubOption.SetActive(false);
    }
    void OnDisable()
    {
        Mine.OnZenChange -= OnZenChange;
        Mine.OnGoldChange -= OnGoldChange;
    }


    public void onTopupClick()
    {
        PopupChargeCard.Show();

    }
    public void earnMoneyClick()
    {
        if (GameController.IsLogin)
        {
            // When cash-out is closed, a coming-soon toast is shown; otherwise an auto-rolling
            // mini poker game is stopped before the cash-out popup opens.
            if (GameController.CANT_OPEN_CASH_OUT)
            {
                PopupToast.Show(Localization.Get("comming_soon"));
            }
            else
            {
                PopupCashOut.instance.CheckMiniGameAuto();
                PopupCashOut.Show(true);
            }
        }
        else
        {
            GameController.Instance.setScreen(ScreenCode.LOGIN);
        }
    }

    public void onMailboxClick()
    {
        PopupMailbox.show();
    }

    public void onUserInfosClick()
    {
        if (GameController.IsLogin)
        {
            PopupUserInfos.show();
        }
        else
        {
            GameController.Instance.setScreen(ScreenCode.LOGIN);
        }
    }


    public void onBackClick()
    {
        // Only the game list and board list screens react; on any other screen this does nothing.
        if (GameController.CurrentScreen == ScreenCode.LIST_GAMES)
        {
            // Runs after the player confirms: a logged-in player is logged out with the loading
            // popup shown, otherwise the application quits.
            EndCallback callback = () =>
            {
                if (GameController.IsLogin)
                {
                    MessageSender.MLogout(true);
                    PopupLoading.Show(true);
                }
                else
                {
                    Application.Quit();
                }
            };
            var strMessage = Config.GetText(GameController.IsLogin ? "TXT_QUEST_LOGOUT" : "TXT_QUEST_QUIT_GAME");
            PopupConfirm.Show(strMessage, callback);
        }
        else if (GameController.CurrentScreen == ScreenCode.LIST_BOARDS)
        {
            GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
        }
    }
    public void OnZenChange()
    {
        lblBalanceZen.text = AppUtils.FormatMoney(Mine.Zen);
    }
    public void OnGoldChange()
    {
        lblBalanceCoin.text = AppUtils.FormatMoney(Mine.Gold);
    }

    public void openSubOption()
    {
        SubOption.SetActive(true);
    }
    public void closeSubOption()
    {
        SubOption.SetActive(false);
    }

    public void onNewsClick()
    {
        PopupLoading.Show(true);
        MessageSender.MGetListAdvertisement();
    }

    public void onSettingClick()
    {
        PopupSettings.Show(true);
    }
    public void onRankingClick()
    {
        PopupRankings.Show(0);
    }

    public void onShowTutorial()
    {
        PopupTutorial.Show(true);

          string Game = string.Empty;
        // Maps the current game to its tutorial name; unknown game codes fall back to BaCay.
        switch (GameController.CurrentGameId)
        {
            case GameCode.BA_CAY:
                Game = "BaCay";
                break;
            case GameCode.PHOM:
                Game = "Phom";
                break;
            case GameCode.SAM:
                Game = "Sam";
                break;
            case GameCode.TIEN_LEN_MIEN_NAM:
                Game = "TienLenMienNam";
                break;
            case GameCode.POKER:
                Game = "Poker";
                break;
            case GameCode.XOC_DIA:
                Game = "XocDia";
                break;
            default:
                Game = "BaCay";
                break;
        }
        PopupTutorial.instance.SetShowTutorial(Game);
    }
    public void onShowMess()
    {
        PopupToast.Show(Config.GetText("comming_soon"));
    }
}
