/*
 * The gift event popup. It registers itself with GiftEventClient in Show and clears that link in
 * OnDestroy; the client's replies come back through OpenGiftDone, GetGuideDone and GetHistoryDone.
 * Join, Guide and History act as tabs: each disables its own button and shows only its group.
 * History rows are pooled and reused by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupEvent : MonoBehaviour {

    public static PopupEvent instance;

    public UISprite GiftIcon;
    public UISprite GiftOpen;
    public UILabel GiftCountLb;
    public UILabel GuideLb;
    public UILabel TitleLb;

    public GameObject GiftGroup;
    public GameObject GuideGroup;
    public GameObject HistoryGroup;

    public UIButton JoinBtn;
    public UIButton GuideBtn;
    public UIButton HistoryBtn;

    public UIGrid HistoryGrid;
    public UIScrollView HistoryScrollview;
    public GameObject HistoryItemPrefab;

    private bool playing;
    private List<GiftEventHistoryItem> createdObjs = new List<GiftEventHistoryItem>();

    private string guide;
    private string title;
    private int giftCount;

    /// <summary>
    /// Setting the count also refreshes its label, and requests the guide if it has not been loaded
    /// yet.
    /// </summary>
    public int GiftCount {
        get {
            return giftCount;
        }
        set {
            if (guide == null) {
                GiftEventClient.GetInstance().GetGuide();
            }
            giftCount = value;
            GiftCountLb.text = string.Format(Localization.Get("remainGift"), GiftCount);
        }
    }

    public const int MAX_GIFT = 30;

    public static void Open() {
        if (instance == null) {
            var go = GameController.CreatePopup("PopupEvent");
            instance = go.GetComponent<PopupEvent>();
        }
        instance.Show();
    }

    /// <summary>
    /// Asks for the current gift count and opens on the Join tab.
    /// </summary>
    private void Show() {
        this.gameObject.SetActive(true);
        GiftEventClient.popupEvent = this;
        GiftEventClient.GetInstance().GetGiftCount();
        JoinClick();
    }

    private void OnDestroy() {
        GiftEventClient.popupEvent = null;
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignored while the open effect plays or when no gifts remain.
    /// </summary>
    public void OpenGift() {
        if (!playing && GiftCount > 0) {
            PopupLoading.Show(true);
            GiftEventClient.GetInstance().OpenGift();
        }
    }

    /// <summary>
    /// Holds playing true across the two-second swap to the opened sprite, so OpenGift cannot start
    /// another open meanwhile.
    /// </summary>
    private IEnumerator playOpenEffect() {
        playing = true;
        yield return 0;
        GiftOpen.gameObject.SetActive(true);
        GiftIcon.spriteName = "qua2";
        yield return new WaitForSeconds(2);
        GiftOpen.gameObject.SetActive(false);
        GiftIcon.spriteName = "qua1";
        yield return 0;
        playing = false;
    }

    /// <summary>
    /// A null result sets the count to 0 and shows no toast, but the open effect still plays. Gold
    /// rewards are labelled Xu and any other type Gem.
    /// </summary>
    public void OpenGiftDone(GiftEventHistoryData data) {
        PopupLoading.Hide();
        GiftCount = data != null ? data.GiftCount : 0;
        if (data != null) {
            var text = string.Format(Localization.Get("giftCongrate"), AppUtils.FormatMoney(data.Value), (data.MoneyType == TypeMoney.Gold ? "Xu" : "Gem"));
            PopupToast.Show(text);
        }
        GameController.RunCoroutine(playOpenEffect());
    }

    public void GetGuideDone(string title, string guide) {
        PopupLoading.Hide();
        this.title = title;
        this.guide = guide;
        GuideLb.text = guide;
        TitleLb.text = title;
    }

    public void GetHistoryDone(GiftEventHistoryData[] data) {
        PopupLoading.Hide();
        GameController.RunCoroutine(createHistoryList(data));
    }

    /// <summary>
    /// Hides all pooled rows, waits a frame, fills rows 0..n-1 (reusing or creating them), then
    /// waits another frame before repositioning.
    /// </summary>
    private IEnumerator createHistoryList(GiftEventHistoryData[] data) {
        clearHistory();
        yield return 0;
        for (int i = 0, c = data.Length; i < c; i++) {
            var d = data[i];
            var item = obtainHistoryItem(i);
            item.SetData(i, d.DateTime, d.MoneyType, d.Value);
        }
        yield return 0;
        HistoryGrid.Reposition();
        HistoryScrollview.ResetPosition();
    }

    private void clearHistory() {
        foreach (var data in createdObjs) {
            data.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reuses the row at this index if one exists, otherwise adds a new one and appends it, so the
    /// pool only grows.
    /// </summary>
    private GiftEventHistoryItem obtainHistoryItem(int index) {
        if (index < createdObjs.Count) {
            var item = createdObjs[index];
            item.gameObject.SetActive(true);
            return item;
        }
        else {
            var row = NGUITools.AddChild(HistoryGrid.gameObject, HistoryItemPrefab);
            var item = row.GetComponent<GiftEventHistoryItem>();
            createdObjs.Add(item);
            return item;
        }
    }

    public void GiftEventClick() {
        JoinClick();
    }

    public void CommingSoonEventClick() {
        PopupToast.Show(Localization.Get("comming_soon"));
    }

    public void JoinClick() {
        JoinBtn.isEnabled = false;
        GuideBtn.isEnabled = true;
        HistoryBtn.isEnabled = true;
        GiftCountLb.text = string.Format(Localization.Get("remainGift"), GiftCount);
        GiftGroup.SetActive(true);
        GuideGroup.SetActive(false);
        HistoryGroup.SetActive(false);
    }

    /// <summary>
    /// Uses the cached guide if there is one; otherwise requests it and shows loading until
    /// GetGuideDone.
    /// </summary>
    public void GuideClick() {
        JoinBtn.isEnabled = true;
        GuideBtn.isEnabled = false;
        HistoryBtn.isEnabled = true;
        if (guide != null) {
            GuideLb.text = guide;
        }
        else {
            PopupLoading.Show(false);
            GiftEventClient.GetInstance().GetGuide();
        }
        GiftGroup.SetActive(false);
        GuideGroup.SetActive(true);
        HistoryGroup.SetActive(false);
    }

    /// <summary>
    /// Unlike the guide, history is requested again on every click.
    /// </summary>
    public void HistoryClick() {
        JoinBtn.isEnabled = true;
        GuideBtn.isEnabled = true;
        HistoryBtn.isEnabled = false;
        PopupLoading.Show(true);
        GiftEventClient.GetInstance().GetHistory();
        GiftGroup.SetActive(false);
        GuideGroup.SetActive(false);
        HistoryGroup.SetActive(true);
    }
}
