using UnityEngine;

/// <summary>
/// An in-app purchase product: its price and the Gem it gives.
/// </summary>
public class IapInfoItem : MonoBehaviour
{
    public UILabel lblAmount;
    public UILabel lblZen;
    public void init(string amount, int zen, string product_id)
    {
        lblAmount.text = amount;
        lblZen.text = AppUtils.FormatMoney(zen);
    }
}
