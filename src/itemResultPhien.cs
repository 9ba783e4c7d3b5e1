/*
 * Holds one session-result cell. Clicking it asks TaiXiuBoardController to show the session at the
 * stored index for the current money type, then switches the detail panel to the matching tab.
 */
using UnityEngine;

public class itemResultPhien : MonoBehaviour
{
    public int xucXac1;
    public int xucXac2;
    public int xucXac3;
    /// <summary>
    /// Passed to ShowPhienHistoryByIndex as it is, so an unset cell sends -1.
    /// </summary>
    public int index = -1;
    public long idPhien = -1;
    public void clickItem()
    {
        TaiXiuBoardController.Instance.ShowPhienHistoryByIndex(TaiXiuBoardController.Instance.curentTypeMoney, index);
        if (TaiXiuBoardController.Instance.curentTypeMoney == TypeMoney.Zen)
        {
            TaiXiuManager.Instance.chiTietPhien.TabZenClick();
        }
        else if (TaiXiuBoardController.Instance.curentTypeMoney == TypeMoney.Gold)
        {
            TaiXiuManager.Instance.chiTietPhien.TabGoldClick();
        }
    }
}
