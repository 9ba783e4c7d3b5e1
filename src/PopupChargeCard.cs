/*
 * A singleton popup for topping up by phone card, by SMS or by in-app purchase, plus paged lists
 * of payment history. Show builds it once, binds the card items to three carriers and runs Init,
 * which fills the rate tables; later calls only reactivate it. SMS top-up takes two steps:
 * onSelectSmsMoney stores an amount and opens the carrier panel, then onSelectSmsType stores the
 * carrier and SendSms looks up the matching Const.SmsList entry and opens an sms: URL. The history
 * tabs request a page from the server, and the onLoadChargeZen/onLoadChargeGold callbacks fill the
 * grids and record the returned page index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Kp.References;

public class PopupChargeCard : PopupBase {
    public UIButton btnChargeCard;
    public UIButton btnChargeSms;
    public UIButton btnRuleChare;
    public UIButton btnNapIap;
    public GameObject pnChargeCard;
    public GameObject pnChargeSms;
    public GameObject pnRuleChare;
    public GameObject pnNapIap;
    public UIGrid grButton;
    public UISprite DisplayPhoneCard;
    public UIInput ICardCode;
    public UIInput ICardSerial;
    public UIButton BtnSubmit;
    /// <summary>
    /// Carrier that OnSubmit sends with the card; ChangeCard sets it and Init resets it to Viettel.
    /// </summary>
    private VippayCard_CardInfo.CardType PhoneCardType;
    public List<PhoneCardItem> PhoneCardList;
    public GameObject SmsItem;
    public GameObject SmsInfoItem;
    public GameObject IapItem;
    public UIScrollView ScrollSms;
    public UIGrid GridSms;
    public UIScrollView ScrollInfoSms;
    public UIGrid GridInfoSms;
    public GameObject PanelCarrier;
    public UIScrollView ScrollInfoPhoneCard;
    public UIGrid GridInfoPhoneCard;
    public UIScrollView ScrollIap;
    public UIGrid GridIap;

    public static PopupChargeCard instance;
    /// <summary>
    /// Amount picked in the SMS flow; -1 means nothing has been picked yet.
    /// </summary>
    private long MoneySelection;
    /// <summary>
    /// Carrier picked in the SMS flow, paired with MoneySelection to find the SMS entry.
    /// </summary>
    private VippayCard_CardInfo.CardType SmsTypeSelection;
    public static void Show() {
        if (instance == null) {
            var go = GameController.CreatePopup("PopupChargeCard");
            instance = go.GetComponent<PopupChargeCard>();

            List<VippayCard_CardInfo.CardType> CardType = new List<VippayCard_CardInfo.CardType>() {
                VippayCard_CardInfo.CardType.Viettel,
                VippayCard_CardInfo.CardType.Vinaphone,
                VippayCard_CardInfo.CardType.Mobiphone
            };
            // Pairs card items with carriers by index, so PhoneCardList must hold no more items
            // than the three carriers listed above.
            for (int i = 0; i < instance.PhoneCardList.Count; i++) {
                instance.PhoneCardList[i].init(CardType[i]);
            }
            instance.Init();
        }
        instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs only on first creation from Show. Each HiddenConfig flag hides both a panel and its tab
    /// button, and grButton is repositioned last so the remaining buttons close up.
    /// </summary>
    private void Init() {
        ChangeCard(VippayCard_CardInfo.CardType.Viettel);
        ICardCode.value = string.Empty;
        ICardSerial.value = string.Empty;
        // Passing null makes onShowSms fall back to Const.SmsList.
        onShowSms(null);
        onShowRateCard();
        onShowRateIap();
        MoneySelection = -1;
        PhoneCardType = VippayCard_CardInfo.CardType.Viettel;
        PanelCarrier.SetActive(false);
        if (HiddenConfig.IsHiddenNapThe) {
            this.pnChargeCard.SetActive(false);
            this.btnChargeCard.gameObject.SetActive(false);
        }
        if (HiddenConfig.IsHiddenNapSMS) {
            this.pnChargeSms.SetActive(false);
            this.btnChargeSms.gameObject.SetActive(false);
        }
        if (HiddenConfig.IsHiddenRuleCharge) {
            this.pnRuleChare.SetActive(false);
            this.btnRuleChare.gameObject.SetActive(false);
        }
        if (HiddenConfig.IsHiddenNapIap) {
            this.pnNapIap.SetActive(false);
            this.btnNapIap.gameObject.SetActive(false);
        }
        this.grButton.enabled = true;
        this.grButton.Reposition();
    }

    /// <summary>
    /// The sprite name is the enum name in lower case, e.g. Viettel gives "viettel", so the atlas
    /// must contain sprites named that way.
    /// </summary>
    public void ChangeCard(VippayCard_CardInfo.CardType nameCard) {
        PhoneCardType = nameCard;
        DisplayPhoneCard.spriteName = nameCard.ToString().ToLower();
    }

    /// <summary>
    /// Checks the code first, then the serial, showing one toast and stopping at the first empty
    /// field. The fields are cleared only after a send, so on a failed check the user's input
    /// stays.
    /// </summary>
    public void OnSubmit() {
        if (string.IsNullOrEmpty(ICardCode.value)) {
            PopupToast.Show("Mã thẻ không được để trống!!!");
            return;
        }
        if (string.IsNullOrEmpty(ICardSerial.value)) {
            PopupToast.Show("Serial thẻ không được để trống!!!");
            return;
        }
        MessageSender.MChargeCard(PhoneCardType, ICardCode.value, ICardSerial.value);
        ICardCode.value = string.Empty;
        ICardSerial.value = string.Empty;
    }

    public void onClose() {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Builds two parallel grids: one button per distinct Money value, plus an info row showing
    /// that amount and its scaled balance. RATE_SMS is read as "a/b" and the balance is multiplied
    /// by a/b, then truncated. For example, with "1/2" and a balance of 8000, the row shows 4000.
    /// </summary>
    public void onShowSms(List<CSMS> SmsList) {
        if (SmsList == null) {
            SmsList = Const.SmsList;
        }
        // return when already show data
        if (GridInfoSms.gameObject.transform.childCount > 0 && GridSms.gameObject.transform.childCount > 0)
            return;

        // Reached when either grid is empty, so a half-filled state is rebuilt from scratch.
        Utils.cleanAllChildsImmediate(GridSms.gameObject);
        Utils.cleanAllChildsImmediate(GridInfoSms.gameObject);

        var Moneys = new List<long>();
        var Balances = new List<long>();
        for (int i = 0; i < SmsList.Count; i++) {
            // Keeps only the first entry for each Money. With entries (10000, balance 8000) and
            // (10000, balance 9000), one row of 10000 with balance 8000 results.
            if (!Moneys.Exists(x => x == SmsList[i].Money)) {
                Moneys.Add(SmsList[i].Money);
                Balances.Add(SmsList[i].Balance);
            }
        }
        float Rate = 1;
        try {
            var str = Const.RATE_SMS.Split('/');
            Rate = float.Parse(str[0]) / float.Parse(str[1]);
        } catch (System.Exception e) {
            // The grids were already cleared above, so a bad rate leaves the SMS tab empty.
            PopupToast.Show("Đã có lỗi xảy ra, vui lòng thử lại");
            return;
        }

        for (int i = 0; i < Moneys.Count; i++) {
            var go = Utils.createGO(SmsItem, GridSms.gameObject, Vector3.zero, Vector3.zero);
            var sms = go.GetComponent<SmsItem>();
            sms.init(Moneys[i]);
            var goInfo = Utils.createGO(SmsInfoItem, GridInfoSms.gameObject, Vector3.zero, Vector3.zero);
            var smsInfo = goInfo.GetComponent<SmsInfoItem>();
            smsInfo.init(Moneys[i], (long)(Balances[i] * Rate));
        }

        ScrollSms.ResetPosition();
        ScrollInfoSms.ResetPosition();
        GridSms.Reposition();
        GridInfoSms.Reposition();
    }
    /// <summary>
    /// Second step of the SMS flow: the carrier panel closes and the message is sent right away.
    /// </summary>
    public void onSelectSmsType(VippayCard_CardInfo.CardType smsType) {
        SmsTypeSelection = smsType;
        PanelCarrier.SetActive(false);
        SendSms();
    }
    /// <summary>
    /// First step of the SMS flow; the carrier panel lets the user choose a carrier next.
    /// </summary>
    public void onSelectSmsMoney(long money) {
        MoneySelection = money;
        PanelCarrier.SetActive(true);
    }
    public void SendSms() {
        if (MoneySelection == -1 || Const.SmsList == null || Const.SmsList.Count == 0) {
            PopupToast.Show("Đã có lỗi xảy ra, vui lòng thử lại sau");
            return;
        }

        // Needs an entry matching both the chosen carrier and the chosen amount; the first such
        // entry wins.
        var SmsSend = Const.SmsList.FirstOrDefault(x => x.SmsType == SmsTypeSelection && x.Money == MoneySelection);
        if (SmsSend == null) {
            PopupToast.Show("Đã có lỗi xảy ra, vui lòng thử lại sau");
            return;
        }
        // SmsSend.Text is itself a format string whose {0} receives the player's id, and the
        // result becomes the body of the sms: URL.
        string url = string.Format("sms:{0}?body={1}", SmsSend.PhoneNumber, string.Format(SmsSend.Text, Mine.Id));
        Debug.Log("sms " + url);
        Application.OpenURL(url);
    }
    public void onCloseCarrier() {
        PanelCarrier.SetActive(false);
    }

    /// <summary>
    /// Lists card values with the credit each gives. Unlike the SMS table, a malformed
    /// RATE_CHARGE_CARD is ignored and Rate stays 1. For example, 50000 at "8/10" shows 40000. The
    /// table is built once, since a filled grid returns early.
    /// </summary>
    public void onShowRateCard() {
        if (Const.PhoneCardList == null || Const.PhoneCardList.Count == 0) return;

        if (GridInfoPhoneCard.gameObject.transform.childCount > 0)
            return;

        float Rate = 1;
        try {
            var str = Const.RATE_CHARGE_CARD.Split('/');
            Rate = float.Parse(str[0]) / float.Parse(str[1]);
        } catch (System.Exception) {
        }

        for (int i = 0; i < Const.PhoneCardList.Count; i++) {
            var goInfo = Utils.createGO(SmsInfoItem, GridInfoPhoneCard.gameObject, Vector3.zero, Vector3.zero);
            var smsInfo = goInfo.GetComponent<SmsInfoItem>();
            smsInfo.init(Const.PhoneCardList[i], (long)(Const.PhoneCardList[i] * Rate));
        }
        ScrollInfoPhoneCard.ResetPosition();
        GridInfoPhoneCard.Reposition();
    }
    /// <summary>
    /// Adds one row per IAP product with its amount, reward and product id. Like the card table, it
    /// is built only once.
    /// </summary>
    public void onShowRateIap() {
        if (Const.IapContents == null || Const.IapContents.Count == 0) return;

        if (GridIap.gameObject.transform.childCount > 0)
            return;

        for (int i = 0; i < Const.IapContents.Count; i++) {
            var go = Utils.createGO(IapItem, GridIap.gameObject, Vector3.zero, Vector3.zero);
            var smsInfo = go.GetComponent<IapInfoItem>();
            smsInfo.init(Const.IapContents[i].amount, Const.IapContents[i].zen, Const.IapContents[i].productId);
        }
        ScrollIap.ResetPosition();
        GridIap.Reposition();
    }

    public PaymentHistoryItem Item;
    public List<UIToggle> ListTogle;

    /// <summary>
    /// Clears the zen grid, then requests history type 0, page IndexPageChargeZen, 10 rows per
    /// page. The loading popup stays until onLoadChargeZen hides it.
    /// </summary>
    public void onChargeZenTabClick() {
        PopupLoading.Show(false);
        if (gridChargeZen.GetChildList().Count > 0) {
            Utils.cleanAllChilds(gridChargeZen.gameObject);
        }
        MessageSender.MPaymentHistoryRequest(0, IndexPageChargeZen, 10);
    }

    /// <summary>
    /// An empty page marks the end so next() stops advancing. Otherwise the page index is taken
    /// from the server and one history row is added per balance, with all arrays read at the same
    /// index.
    /// </summary>
    public void onLoadChargeZen(string[] codes, string[] datetimes, long[] balances, long[] befores, long[] afters, string[] resons, int index) {
        if (balances.Length == 0) {
            IsNextChargeZen = false;
            PopupLoading.Hide();
            return;
        }
        this.IndexPageChargeZen = index;
        for (int i = 0; i < balances.Length; i++) {
            GameObject gg = NGUITools.AddChild(gridChargeZen.gameObject, Item.gameObject);
            PaymentHistoryItem item = gg.GetComponent<PaymentHistoryItem>();
            item.showText(string.Empty, datetimes[i], string.Empty, balances[i].ToString(), befores[i].ToString(), afters[i].ToString(), resons[i]);
        }
        gridChargeZen.Reposition();
        scrChargeZen.ResetPosition();
        PopupLoading.Hide();
    }

    /// <summary>
    /// Same as the zen tab, but requests history type 1 into the gold grid.
    /// </summary>
    public void onChargeGoldTabClick() {
        PopupLoading.Show(false);
        if (gridChargeGold.GetChildList().Count > 0) {
            Utils.cleanAllChilds(gridChargeGold.gameObject);
        }
        MessageSender.MPaymentHistoryRequest(1, IndexPageChargeGold, 10);
    }

    /// <summary>
    /// Mirrors onLoadChargeZen for the gold list and its own paging fields.
    /// </summary>
    public void onLoadChargeGold(string[] codes, string[] datetimes, long[] balances, long[] befores, long[] afters, string[] resons, int index) {
        if (balances.Length == 0) {
            IsNextChargeGold = false;
            PopupLoading.Hide();
            return;
        }
        this.IndexPageChargeGold = index;
        for (int i = 0; i < balances.Length; i++) {
            GameObject gg = NGUITools.AddChild(gridChargeGold.gameObject, Item.gameObject);
            PaymentHistoryItem item = gg.GetComponent<PaymentHistoryItem>();
            item.showText(string.Empty, datetimes[i], string.Empty, balances[i].ToString(), befores[i].ToString(), afters[i].ToString(), resons[i]);
        }
        gridChargeGold.Reposition();
        scrChargeGold.ResetPosition();
        PopupLoading.Hide();
    }

    public UIScrollView scrChargeZen, scrChargeGold;
    public UIGrid gridChargeZen, gridChargeGold;
    /// <summary>
    /// Pages are counted from 1 for both lists.
    /// </summary>
    int IndexPageChargeZen = 1, IndexPageChargeGold = 1;
    bool IsNextChargeZen = true, IsNextChargeGold = true;

    /// <summary>
    /// Pages only the zen list; does nothing once an empty page has been received.
    /// </summary>
    public void next() {
        if (!IsNextChargeZen)
            return;
        IndexPageChargeZen++;
        onChargeZenTabClick();
    }

    /// <summary>
    /// Stops at page 1 and re-enables next(), since stepping back means a later page exists.
    /// </summary>
    public void previous() {
        if (IndexPageChargeZen == 1) return;
        IndexPageChargeZen--;
        onChargeZenTabClick();
        IsNextChargeZen = true;
    }
}
