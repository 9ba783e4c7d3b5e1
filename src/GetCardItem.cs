using UnityEngine;

/// <summary>
/// A phone card that can be bought with Gem; a click asks to cash out.
/// </summary>
public class GetCardItem : MonoBehaviour
{
    public UILabel lblValue;
    public UILabel lblZen;
    private int cardCode;
    private int cardValue;
    private int zen;
    private EndCallback onClick;

    public void init(int card_code, int card_value, int zen_value, EndCallback callback)
    {
        cardCode = card_code;
        cardValue = card_value;
        zen = zen_value;
        onClick = callback;
        lblValue.text = AppUtils.FormatMoney(card_value);
        lblZen.text = AppUtils.FormatMoney(zen_value);
    }

    public int getCardCode() { return cardCode; }
    public int getCardValue() { return cardValue; }
    public int getZen() { return zen; }

    public void OnClick()
    {
        if (onClick != null)
            onClick();
    }
}
