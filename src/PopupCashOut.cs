/*
 * Runs the cash-out popup, which holds a list of cards bought with Gem, a VIP rules text and a
 * paged history of card exchanges. The instance property and Show create the popup lazily on first
 * use. OnEnable fills the card list and the rules text each time the popup opens. Choosing a card
 * opens a confirmation that sends a one-card MCashOut request. The history tab asks the server for
 * ten entries per page, and onLoadChageCard fills the grid when the reply arrives, with
 * IndexPageChageCard and IsNextChageCard guarding the paging buttons.
 */
using UnityEngine;
using System;
using Assets.Kp.References;
using System.Linq;
using System.Text;

public class PopupCashOut : PopupBase
{
    private static PopupCashOut _instance;

    public GameObject EarnItemPrefabs;
    public UIScrollView Scroll;
    public GameObject VipContent;

    public GameObject GetCardItem;
    public UIScrollView ScrollGetCard;
    public UIGrid GridGetCard;


    public UIScrollView scrChageCard;
    public UIGrid gridChageCard;
    public PopupViewPhoneCard PopupViewPhoneCard;

    public ChangeCardItem ChangeCardItem;
    /// <summary>
    /// The current history page, starting at 1.
    /// </summary>
    private int IndexPageChageCard = 1;
    /// <summary>
    /// Set to false once a requested page comes back empty, which stops next from asking for more
    /// pages.
    /// </summary>
    private bool IsNextChageCard = true;

    public static PopupCashOut instance
    {
        get
        {
            Create();
            return _instance;
        }
    }

    static private void Create()
    {
        if (_instance == null)
        {
            var obj = GameController.CreatePopup("PopupCashOut");
            _instance = obj.GetComponent<PopupCashOut>();
        }
    }

    static public void Show(bool show)
    {
        Create();
        instance.gameObject.SetActive(show);
    }


    public void CheckMiniGameAuto()
    {
        if (SlotMachineController.instance != null)
        {

        }
        if (MiniPokerController.Instance != null && MiniPokerManager.Instance != null)
        {
            // Only a mini poker game rolling in auto mode is reset, moved to the origin and
            // hidden.
            if (MiniPokerController.Instance.getStatus() == MiniPokerController.statusRoll.isRollAndAuto)
            {
                MiniPokerController.Instance.gameObject.transform.localPosition = Vector3.zero;
                MiniPokerManager.Instance.resetMiniPoker();
                MiniPokerManager.Instance.startQuay = false;
                MiniPokerController.Instance.gameObject.SetActive(false);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        onShowGetCard();
        onShowVipRule();
    }

    public void OnCancel()
    {
        gameObject.SetActive(false);
    }

    public void OnComingSoon()
    {
        PopupToast.Show(Config.GetText("comming_soon"));
    }

    public void onShowGetCard()
    {
        // Without cash-out options, the popup shows an error toast and closes itself.
        if (Const.ListCashOut == null || Const.ListCashOut.Count == 0)
        {
            PopupToast.Show("Đã có lỗi xảy ra, không thể thực hiện tác vụ này");
            gameObject.SetActive(false);
            return;
        }
        
        // The card list is built once; later openings keep the existing items.
        if (GridGetCard.gameObject.transform.childCount > 0)
            return;

        for (int index = 0; index < Const.ListCashOut.Count; ++index)
        {
            GameObject item = Utils.createGO(GetCardItem, GridGetCard.gameObject);
            GetCardItem item_cash_out = item.GetComponent<GetCardItem>();

            // The Gem price is the zen of the exchange entry whose amount equals the card value,
            // or 0 when no entry matches.
            ExchangeItem exchangeItem = Const.ListExchangeData.FirstOrDefault(x => x.amount == Const.ListCashOut[index].CardValue);
            int zen = exchangeItem == null ? 0 : exchangeItem.zen;
            item_cash_out.init(Const.ListCashOut[index].CardCode, Const.ListCashOut[index].CardValue, zen, () =>
            {
                // Placeholder {3} is the Gem price, {0} is the card count of 1, {1} is the card
                // name and {2} is the compressed card value.
                PopupConfirm.Show(string.Format("Bạn có đồng ý dùng {3} Gem để đổi {0} thẻ {1}, mệnh giá {2}?", 1, Utils.getNameCard(item_cash_out.getCardCode()).ToUpper(), AppUtils.FormatMoneyCompress(item_cash_out.getCardValue(), "", ""), 
                    AppUtils.FormatMoney(item_cash_out.getZen())), () =>
                {
                    try
                    {
                        int NumberOfCard = 1;
                        int CardCode = item_cash_out.getCardCode();
                        int CardValue = item_cash_out.getCardValue();
                        CashOutItem cashout = new CashOutItem { CardCode = CardCode, CardValue = CardValue, NumberOfCard = NumberOfCard };

                        MessageSender.MCashOut(cashout);
                    }
                    catch (Exception)
                    {
                    }
                });
            });
        }

        ScrollGetCard.ResetPosition();
        GridGetCard.Reposition();
    }

    public void onShowVipRule()
    {
        var sb = new StringBuilder();

        foreach (var item in Const.VipContents)
        {
            // NGUI color tags show each title in yellow, and a blank line follows each entry.
            var text = string.Format("[ffff00]{0}[-] :{1}", item.title, item.content);
            sb.Append(text);
            sb.Append("\n \n");
        }

        VipContent.GetComponentInChildren<UILabel>().text = sb.ToString();
    }

    public void onCashOutTabClick()
    {
        PopupLoading.Show(false);
        if (gridChageCard.GetChildList().Count > 0)
        {
            Utils.cleanAllChilds(gridChageCard.gameObject);
        }
        // Requests history type 2 for page IndexPageChageCard, at ten entries per page.
        MessageSender.MPaymentHistoryRequest(2, IndexPageChageCard, 10);
    }

    public void onLoadChageCard(string[] datetimes, string[] type_cards, int[] amounts, int[] numbers, long[] zen_losts, string[] data, int index)
    {
        // An empty page turns off next and leaves the cleared grid empty.
        if (datetimes.Length == 0)
        {
            IsNextChageCard = false;
            PopupLoading.Hide();
            return;
        }

        // The page index is taken from the reply only when the reply has entries.
        IndexPageChageCard = index;
        for (int i = 0; i < datetimes.Length; i++)
        {
            GameObject item = NGUITools.AddChild(gridChageCard.gameObject, ChangeCardItem.gameObject);
            ChangeCardItem itemView = item.GetComponent<ChangeCardItem>();
            itemView.showText(datetimes[i], type_cards[i], amounts[i], numbers[i], zen_losts[i], data[i], new Action<string,string>(OnViewDetailCard));
        }

        gridChageCard.Reposition();
        scrChageCard.ResetPosition();
        
        PopupLoading.Hide();
    }
    public void OnViewDetailCard(string card_number, string card_serial)
    {
        PopupViewPhoneCard.show(card_number, card_serial);
    }
    public void next()
    {
        if (!IsNextChageCard) return;
        IndexPageChageCard++;
        onCashOutTabClick();
    }
    public void previous()
    {
        // Page 1 is the lowest page; stepping back also turns next on again.
        if (IndexPageChageCard == 1) return;
        IndexPageChageCard--;
        onCashOutTabClick();
        IsNextChageCard = true;
    }
}
