using System;
using UnityEngine;

/// <summary>
/// One cash-out of the history; a click shows the card's number and serial.
/// </summary>
public class ChangeCardItem : MonoBehaviour
{
    public UILabel lblDate;
    public UILabel lblCard;
    public UILabel lblAmount;
    public UILabel lblZen;
    private string data;
    private Action<string, string> onView;

    /// <summary>
    /// data is the card's "number|serial" as the server sends it.
    /// </summary>
    public void showText(string date, string type_card, int amount, int number, long zen_lost, string card_data, Action<string, string> on_view)
    {
        lblDate.text = date;
        lblCard.text = string.Format("{0} x{1}", type_card, number);
        lblAmount.text = AppUtils.FormatMoney(amount);
        lblZen.text = AppUtils.FormatMoney(zen_lost);
        data = card_data;
        onView = on_view;
    }

    public void OnClick()
    {
        if (onView == null || string.IsNullOrEmpty(data))
            return;
        string[] parts = data.Split('|');
        onView(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
    }
}
