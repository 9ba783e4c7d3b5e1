/*
 * Fills one row of the gift history, numbering rows from 1 for a zero-based index and writing the
 * value with its currency's name.
 */
using UnityEngine;

/// <summary>
/// One gift opened in the gift event.
/// </summary>
public class GiftEventHistoryItem : MonoBehaviour
{
    public UILabel lblIndex;
    public UILabel lblDateTime;
    public UILabel lblValue;

    public void SetData(int index, string date_time, TypeMoney money_type, long value)
    {
        lblIndex.text = (index + 1).ToString();
        lblDateTime.text = date_time;
        lblValue.text = AppUtils.FormatMoney(value, false, NameTypeMoney.Get(money_type));
    }
}
