/*
 * Holds the poker action buttons, auto-play toggles and raise slider. hideBtAuto shrinks four auto
 * toggles to zero scale rather than deactivating them, and hideButtons deactivates the five action
 * buttons. onChangeValueSlider turns the slider position into a raise amount, stores it on
 * PokerBoardController.Instance and shows it formatted.
 */
using UnityEngine;

public class listButtonController : MonoBehaviour
{
    public UIToggle auto_none, auto_theo, auto_theo_moi_cuoc, auto_bo_bai, auto_xem_bai_bo_bai;
    public UIButton bt_xem_bai, bt_bo_bai, bt_theo, bt_them_cuoc, bt_tat_tay;
    public UILabel tx_theo, tx_value_them_cuoc;
    public UISlider slider_them_cuoc;
    public long minSlider, maxSlider, valueThemCuoc;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void showBtAuto()
    {
    }
    public void hideBtAuto()
    {
        auto_theo.gameObject.transform.localScale = Vector3.zero;
        auto_theo_moi_cuoc.gameObject.transform.localScale = Vector3.zero;
        auto_bo_bai.gameObject.transform.localScale = Vector3.zero;
        auto_xem_bai_bo_bai.gameObject.transform.localScale = Vector3.zero;

    }

    public void hideButtons()
    {
        bt_bo_bai.gameObject.SetActive(false);
        bt_them_cuoc.gameObject.SetActive(false);
        bt_theo.gameObject.SetActive(false);
        bt_xem_bai.gameObject.SetActive(false);
        bt_tat_tay.gameObject.SetActive(false);
    }

    public void resetBtAuto()
    {
        auto_none.value = true; 
    }
    public void onChangeValueSlider()
    {
        // Linear between minSlider and maxSlider, truncated toward zero. With min 100, max 1000
        // and the slider at 0.333, the result is 100 + 299 = 399.
        valueThemCuoc =  minSlider + (long)(slider_them_cuoc.value * (maxSlider - minSlider));
        PokerBoardController.Instance.valueBetPlus = valueThemCuoc;
        tx_value_them_cuoc.text = AppUtils.FormatMoney(valueThemCuoc, true, "", "");
    }
}
