using UnityEngine;

/// <summary>
/// A Xoc Dia chip button: its amount, its place in the row (the chip type) and whether it is the
/// selected one.
/// </summary>
public class CoinController : MonoBehaviour {
    public int Index;
    public UILabel lblValue;
    public GameObject Selected;
    public long Amount { get; private set; }

    public void SetValue(long amount) {
        Amount = amount;
        lblValue.text = AppUtils.FormatMoneyCompress(amount);
    }

    public void Active() {
        Selected.SetActive(true);
    }

    public void Deactive() {
        Selected.SetActive(false);
    }

    public void OnClick() {
        XocDiaController.Instance.SelectCoin(this);
    }
}
