/*
 * Shows a gift popup with a gift-code entry field and two lists of online bonuses, one laid out in
 * GridTime and one in GridDay. Enabling the popup assigns two GameController response callbacks,
 * sends MGetOnlineBonus and hides the bonus hint on the general panel. Each response destroys the
 * old rows for its list and rebuilds them from the prefab; claiming a row greys its button and
 * sends that row's LogCode. Disabling the popup clears the callbacks and destroys the built rows,
 * so the next opening starts with empty grids.
 */
using UnityEngine;
using System.Collections;
using AdminCMS.Common;

public class PopupGift : PopupBase {

    public UIButton btnSendGiftCode;
    public UIInput inpGiftCode;
    public UILabel lblValidateGiftCode;
    public UIGrid GridTime;
    public UIScrollView ParentListOnlineGiftItem;
    public UIGrid GridDay;
    public UIScrollView ListOnlDay;
    public GameObject PrefabOnlineGiftItem;
    /// <summary>
    /// Rows built by the last response, kept so the next response or OnDisable can destroy them;
    /// set to null after OnDisable.
    /// </summary>
    private GameObject[] OnlineGiftItems;
    private GameObject[] OnlineDayGiftItems;

    #region variables
    private static PopupGift _instance;
    /// <summary>
    /// Reading this creates the popup whenever _instance is null, so even a check through it
    /// instantiates the prefab; isActiveSelf avoids that.
    /// </summary>
    public static PopupGift instance
    {
        get
        {
            if (_instance == null)
            {
                Create();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns false without building the popup when it has never been created.
    /// </summary>
    public static bool isActiveSelf
    {
        get
        {
            if (_instance == null)
                return false;

            return _instance.gameObject.activeSelf;
        }
    }
    #endregion

    #region unity_lifecircle
    protected override void OnEnable()
    {
        base.OnEnable();
        lblValidateGiftCode.gameObject.SetActive(false);
		// The handlers are assigned rather than added, so this popup replaces whatever these
		// GameController fields held until OnDisable sets them to null.
		GameController.OnResponseOnlineBonus = OnResponseOnlineBonus;
        GameController.OnResponseOnlineDayBonus = OnResponseOnlineDayBonus;
        MessageSender.MGetOnlineBonus();
		GameController.Instance.PanelGeneral.hideAllowBonus ();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameController.OnResponseOnlineBonus = null;
        // Destroying the rows here means a later opening rebuilds them from the next response
        // instead of showing earlier entries.
        if(OnlineGiftItems!=null && OnlineGiftItems.Length>0)
        {
            foreach(GameObject item in OnlineGiftItems)
            {
                Destroy(item);
                GridTime.RemoveChild(item.transform);
            }
            OnlineGiftItems = null;
        }
        GameController.OnResponseOnlineDayBonus = null;
        if (OnlineDayGiftItems != null && OnlineDayGiftItems.Length > 0)
        {
            foreach (GameObject item in OnlineDayGiftItems)
            {
                Destroy(item);
                GridDay.RemoveChild(item.transform);
            }
            OnlineDayGiftItems = null;
        }
    }
    #endregion

    #region static_method

    static void Create()
    {
        GameObject obj = GameController.CreatePopup("PopupGift");
        _instance = obj.GetComponent<PopupGift>();
        // Set replaces any earlier onClick delegates, so a click calls onSendGiftCode once;
        // _instance is already assigned here, so reading instance does not call Create again.
        EventDelegate.Set(instance.btnSendGiftCode.onClick, () => _instance.onSendGiftCode());
    }

	public static void Show(bool show)
	{

		// Hiding a popup that was never built returns early instead of instantiating it just to
		// deactivate it.
		if (_instance == null) {
			if (!show)
				return;
			Create();
		}
			
		instance.gameObject.SetActive(show);

	}
    #endregion

    /// <summary>
    /// Handles the online-bonus response: destroys the previous rows, creates one row per array
    /// entry in order, sets its look and claim handler, then lays out the grid. An empty array
    /// leaves the grid empty.
    /// </summary>
    private void OnResponseOnlineBonus(OnlineBonus[] bonus)
    {
        if (OnlineGiftItems != null && OnlineGiftItems.Length > 0)
        {
            foreach (GameObject item in OnlineGiftItems)
            {
                // A row whose object was already destroyed compares equal to null in Unity and is
                // skipped.
                if (item == null)
                    continue;
                Destroy(item);
                GridTime.RemoveChild(item.transform);
            }
        }
        OnlineGiftItems = new GameObject[bonus.Length];
        for(int i = 0; i < bonus.Length; i++)
        {
            var item = NGUITools.AddChild(GridTime.gameObject, PrefabOnlineGiftItem);
            OnlineGiftItem gift = item.GetComponent<OnlineGiftItem>();
            gift.lblTitle.text = bonus[i].Gold + " Xu";
            gift.checkImage.SetActive(bonus[i].Used);
            // The coin sprite comes from the row position, so the third row (i = 2) uses "coins3";
            // the atlas needs a sprite for every position that can appear.
            gift.ImageGold.spriteName = string.Format("{0}{1}", "coins", (i + 1));
            gift.btnRequestBonus.enabled = bonus[i].Allow;
            // Keeps the server's Content text so ShowGiftReceived can show it on the disabled
            // button.
            gift.btnText = bonus[i].Content;
            if (bonus[i].Allow)
            {
                ShowGiftNotReceive(gift);
            }
            else
            {
                ShowGiftReceived(gift);
            }
            // Only rows claimable when built get a click handler; id and gift are declared inside
            // the loop, so each closure keeps its own row.
            if(gift.btnRequestBonus.enabled)
            {
                int id = bonus[i].LogCode;
                EventDelegate.Add(gift.btnRequestBonus.onClick, delegate {
                    // The row is greyed and its button disabled at once, before any reply arrives,
                    // so the same row is not claimed twice from this view.
                    ShowGiftReceived(gift, true);
                    MessageSender.MUseOnlineBonus(id);
                });
            }
            OnlineGiftItems[i] = item;
        }
        // Reposition lays the rows out once all are added; ResetPosition then returns the scroll
        // view to its start.
        GridTime.Reposition();
        ParentListOnlineGiftItem.ResetPosition();
    }

    /// <summary>
    /// Puts a row in the greyed, disabled state. With received false the label shows the server
    /// text and the check mark keeps its state; with true it shows a fixed claimed label and turns
    /// the check mark on.
    /// </summary>
    private void ShowGiftReceived(OnlineGiftItem gift, bool received = false)
    {
        UILabel ButtonLabel = gift.btnRequestBonus.GetComponentInChildren<UILabel>();
        ButtonLabel.text = !received ? gift.btnText : "Đã nhận";
        ButtonLabel.color = NGUIText.ParseColor("C9C9C9FF");
        gift.btnRequestBonus.defaultColor = NGUIText.ParseColor("878B8BFF");
        gift.btnRequestBonus.enabled = false;
        // The OR keeps a check mark already set from Used when this is called without received.
        gift.checkImage.SetActive(received || gift.checkImage.activeSelf);
        gift.allowReceive.SetActive(false);
    }

    /// <summary>
    /// Active style for a claimable row: white label and button, enabled, with the allowReceive
    /// marker shown.
    /// </summary>
    private void ShowGiftNotReceive(OnlineGiftItem gift)
    {
        UILabel ButtonLabel = gift.btnRequestBonus.GetComponentInChildren<UILabel>();
        ButtonLabel.text = "Nhận quà";
        ButtonLabel.color = Color.white;
        gift.btnRequestBonus.defaultColor = Color.white;
        gift.btnRequestBonus.enabled = true;
        gift.allowReceive.SetActive(true);
    }

    /// <summary>
    /// Same build as OnResponseOnlineBonus, but for GridDay and ListOnlDay, and claims are sent
    /// with MUseOnlineDayBonus.
    /// </summary>
    private void OnResponseOnlineDayBonus(OnlineBonus[] bonus)
    {
        if (OnlineDayGiftItems != null && OnlineDayGiftItems.Length > 0)
        {
            foreach (GameObject item in OnlineDayGiftItems)
            {
                if (item == null)
                    continue;
                Destroy(item);
                GridDay.RemoveChild(item.transform);
            }
        }
        OnlineDayGiftItems = new GameObject[bonus.Length];
        for (int i = 0; i < bonus.Length; i++)
        {
            var item = NGUITools.AddChild(GridDay.gameObject, PrefabOnlineGiftItem);
            OnlineGiftItem gift = item.GetComponent<OnlineGiftItem>();
            gift.lblTitle.text = bonus[i].Gold + " Xu";
            gift.checkImage.SetActive(bonus[i].Used);
            gift.ImageGold.spriteName = string.Format("{0}{1}", "coins", (i + 1));
            gift.btnRequestBonus.enabled = bonus[i].Allow;
            gift.btnText = bonus[i].Content;
            if (bonus[i].Allow)
            {
                ShowGiftNotReceive(gift);
            }
            else
            {
                ShowGiftReceived(gift);
            }
            if (gift.btnRequestBonus.enabled)
            {
                int id = bonus[i].LogCode;
                EventDelegate.Add(gift.btnRequestBonus.onClick, delegate {
                    ShowGiftReceived(gift, true);
                    MessageSender.MUseOnlineDayBonus(id);
                });
            }
            OnlineDayGiftItems[i] = item;
        }
        GridDay.Reposition();
        ListOnlDay.ResetPosition();
    }

    #region Event_handler
    public void onClose () 
	{
		this.gameObject.SetActive(false);
    }

    /// <summary>
    /// A non-empty code is sent and the field cleared and kept focused for another entry; a code of
    /// only spaces is still sent, since only null or empty is rejected.
    /// </summary>
    public void onSendGiftCode()
    {
        string GiftCode = inpGiftCode.value;
        if (!string.IsNullOrEmpty(GiftCode))
        {
            MessageSender.MSendGiftCode(GiftCode);
            inpGiftCode.value = string.Empty;
            inpGiftCode.isSelected = true;
        }
        else
        {
            this.showValidateGiftCode(Localization.Get("gif_code_empty"));
        }
    }

    /// <summary>
    /// Appends the amounts to the localized text: zen 0 and gold 500 gives " 500 Xu", gold 0 gives
    /// the Gem amount, and both nonzero lists both. With both zero the first branch applies and
    /// shows " 0 Xu".
    /// </summary>
    public void onReceiveGiftInGiftCodeSuccess(long zen, long gold)
    {

        var strMessage = Localization.Get("congrate_to_get");
        if(zen == 0)
        {
            strMessage += string.Format(" {0} {1}", gold, "Xu");
        }
        else if(gold == 0)
        {
            strMessage += string.Format(" {0} {1}", zen, "Gem");
        }
        else
        {
            strMessage += string.Format(" {0} {1} và {2} {3}", zen, "Gem", gold, "Xu");
        }
        PopupConfirm.Show(strMessage);
    }

    public void showValidateGiftCode(string message)
    {
        lblValidateGiftCode.gameObject.SetActive(true);
        lblValidateGiftCode.text = message;
        if(lblValidateGiftCode.gameObject.activeSelf)
        {
            // Each call starts another timer, and the label is hidden two seconds after each
            // start.
            StartCoroutine("hideValidateGiftCode");
        }
    }

    public IEnumerator hideValidateGiftCode()
    {
        yield return new WaitForSeconds(2);
        lblValidateGiftCode.gameObject.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Only shows a localized toast.
    /// </summary>
    public void onFbFriendClick()
    {
        PopupToast.Show(Localization.Get("comming_soon"));
    }

}
