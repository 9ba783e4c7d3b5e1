/*
 * Shows a poker buy-in popup where the player picks a chip amount between a minimum and a maximum,
 * then sends it together with the board and the auto-buy choice.
 */
using UnityEngine;
using Assets.Kp.References;
using System.Collections.Generic;

public class PopupBuyIn : PopupBase
{


    public static PopupBuyIn instance;

    public UILabel BuyMin;
    public UILabel BuyMax;
    public UIButton btOk;
    public UIButton btCance;
    public CSlider Slider;
    public UIToggle AutoBuyChip;
    public static void ShowPopupBuyIn(long min, long max, long boardId, GameCode gameCode, RoomType roomType)
    {
        if (instance == null)
        {
            var popup = GameController.CreatePopup("PopupBuyIn");
            instance = popup.GetComponent<PopupBuyIn>();
        }
        instance.BuyMin.text = AppUtils.FormatMoney(min);
        instance.BuyMax.text = AppUtils.FormatMoney(max);
        // The slider opens at the minimum amount.
        instance.Slider.show(min, max, min, null);
        // EventDelegate.Set replaces earlier handlers, so OK and Cancel act only for the board of
        // the latest call.
        EventDelegate.Set(instance.btOk.onClick, () =>
        {
            instance.onAcceptBuyIn(instance.Slider.Value, boardId, gameCode, roomType);
        });

        EventDelegate.Set(instance.btCance.onClick, () =>
        {
            instance.onCancel();
        });
        instance.gameObject.SetActive(true);
    }

    public void onAcceptBuyIn(long value, long boardId, GameCode gameCode, RoomType roomType)
    {
        // Keys 1 to 5 carry the amount, board id, game code, room type and auto-buy toggle for
        // M_BUY_CHIP_POKER.
        var data = new Dictionary<byte, object>();
        data[(byte)1] = value;
        data[(byte)2] = boardId;
        data[(byte)3] = gameCode;
        data[(byte)4] = roomType;
        data[(byte)5] = AutoBuyChip.value;
        NetworkController.sendMessage(MessageTag.M_BUY_CHIP_POKER, data);
        gameObject.SetActive(false);
    }
    public void onCancel()
    {
        gameObject.SetActive(false);
    }
}
