/*
 * Shows the detail of one finished dice session. ShowData unpacks a server row into the session
 * id, date, three dice, their sum, the bet and refund totals for each side, and two lists of
 * per-player rows. Those rows are rendered into pooled items under the Tai and Xiu sub views.
 * Next, Back and the currency tabs first clear the view with ResetChiTietPhien, then ask
 * TaiXiuBoardController to show another session, by list index or by id. The item pools are reused
 * across sessions; a reset only hides them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChiTietPhien : MonoBehaviour 
{
    public GameObject tabGrp;

    public UILabel PhienIdText;

    public UILabel ngay;

    public UILabel tongxucxac;

    public UILabel tongHoanTai;

    public UILabel tongDatTai;

    public UILabel tongDatxui;

    public UILabel tongHoanXiu;

    public UISprite xucxac1;

    public UISprite xucxac2;

    public UISprite xucxac3;

    public UISprite type_money;

    public GameObject subViewTai;

    public GameObject subViewXiu;

    public UIButton btClose;

    public UIButton btNext;

    public UIButton btBack;

    public TypeMoney typeMoneyPhien = new TypeMoney();

    public GameObject itemTai;

    public GameObject itemXiu;

    public bool isLoad = false;
    public long valueTongHoanTai = 0;
    public long valueTongDatTai = 0;
    public long valueTongDatxiu = 0;
    public long valueTongHoanXiu = 0;

    int indexStartLoadTai = 0;
    int indexEndLoadTai = 0;

    int indexStartLoadXiu = 0;
    int indexEndLoadXiu = 0;

    public int curentIndex = 0;
    public UIButton TabZen;
    public UIButton TabGold;
    /// <summary>
    /// Sprite per die face, indexed by face value minus one: a face of 4 uses "m4-1".
    /// </summary>
    private string[] listSprMatXucXac = new string[]
    {
        "m1-1","m2-1","m3-1","m4-1","m5-1","m6-1"
    };

    /// <summary>
    /// Pools of row objects for each side, grown on demand by CreateListItemToLoad; a reset only
    /// hides them.
    /// </summary>
    List<GameObject> listItemTai = new List<GameObject>();
    List<GameObject> listItemXiu = new List<GameObject>();

    public List<object> listTai = new List<object>();
    public List<object> listXiu = new List<object>();

    public long phienId
    {
        get;
        set;
    }

    public int valuexucxac1
    {
        get;
        set;
    }

    public int valuexucxac2
    {
        get;
        set;
    }

    public int valuexucxac3
    {
        get;
        set;
    }

    public bool isActiveSelf
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public void Show(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Switching currency keeps the same phienId and clears the lists first, so rows of the
    /// previous currency are not mixed in.
    /// </summary>
    public void TabZenClick()
    {
        ResetChiTietPhien();
        typeMoneyPhien = TypeMoney.Zen;
        TabZen.GetComponent<UIToggle>().value = true;
        TaiXiuBoardController.Instance.ShowPhienHistoryByPhienId(typeMoneyPhien, phienId);
    }

    public void TabGoldClick()
    {
        ResetChiTietPhien();
        typeMoneyPhien = TypeMoney.Gold;
        TabGold.GetComponent<UIToggle>().value = true;
        TaiXiuBoardController.Instance.ShowPhienHistoryByPhienId(typeMoneyPhien, phienId);
    }

    public void ResetChiTietPhien()
    {
        indexStartLoadTai = 0;
        indexEndLoadTai = 0;

        indexStartLoadXiu = 0;
        indexEndLoadXiu = 0;
        listTai = new List<object>();
        listXiu = new List<object>();

        foreach (GameObject item in listItemTai)
        {
            item.SetActive(false);
        }

        foreach (GameObject item in listItemXiu)
        {
            item.SetActive(false);
        }
    }

    void OnEnable()
    {
        // EventDelegate.Set replaces any existing handler, so enabling the panel again does not
        // stack duplicate click calls.
        EventDelegate.Set(btClose.onClick, () =>
        {
            onClickClose();
        });
        EventDelegate.Set(btNext.onClick, () =>
        {
            onClickBtNext();
        });
        EventDelegate.Set(btBack.onClick, () =>
        {
            onClickBtBack();
        });

    }

    public void ShowData(object[] data, int curentIndex)
    {
        this.curentIndex = curentIndex;
        // The currency tabs are shown only when boardRunType holds two or more entries.
        if (TaiXiuBoardController.Instance.boardRunType.Count < 2)
        {
            tabGrp.SetActive(false);
        }
        else
        {
            tabGrp.SetActive(true);
        }

        if (data != null)
        {
            // Expected row layout: 0 session id, 1 to 3 the dice faces (1 to 6), 4 date text, 5
            // money type, 6 and 7 bet totals for Tai and Xiu, 8 and 9 refund totals for Tai and
            // Xiu, 10 and 11 the arrays of player rows for each side.
            phienId = (long)data[0];
            PhienIdText.text = Localization.Get("phien_") + phienId.ToString();

            ngay.text = (string)data[4];

            valuexucxac1 = (int)data[1];
            valuexucxac2 = (int)data[2];
            valuexucxac3 = (int)data[3];

            // Example: dice 3, 5 and 6 pick sprites m3-1, m5-1 and m6-1, and the sum label reads
            // 14.
            xucxac1.spriteName = listSprMatXucXac[valuexucxac1 - 1];
            xucxac2.spriteName = listSprMatXucXac[valuexucxac2 - 1];
            xucxac3.spriteName = listSprMatXucXac[valuexucxac3 - 1];
            tongxucxac.text = (valuexucxac1 + valuexucxac2 + valuexucxac3).ToString();

            valueTongHoanTai = (long)data[8];
            valueTongHoanXiu = (long)data[9];

            valueTongDatTai = (long)data[6];
            valueTongDatxiu = (long)data[7];

            tongDatTai.text = AppUtils.FormatMoney(valueTongDatTai, true);
            tongDatxui.text = AppUtils.FormatMoney(valueTongDatxiu, true);

            tongHoanTai.text = AppUtils.FormatMoney(valueTongHoanTai, true);
            tongHoanXiu.text = AppUtils.FormatMoney(valueTongHoanXiu, true);
            object[] dataTai = (object[])data[10];
            object[] dataXiu = (object[])data[11];

            // Start is the list size before appending, so only the newly added rows are rendered;
            // after a reset it is 0 and every row of this session is drawn.
            indexStartLoadTai = listTai.Count;
            indexStartLoadXiu = listXiu.Count;

            if (dataTai.Length > 0)
            {
                foreach (object item in dataTai)
                {
                    listTai.Add(item);
                }
            }

            if (dataXiu.Length > 0)
            {
                foreach (object item in dataXiu)
                {
                    listXiu.Add(item);
                }
            }

            indexEndLoadTai = listTai.Count;
            indexEndLoadXiu = listXiu.Count;

            TypeMoney typeMoney = (TypeMoney)data[5];
            typeMoneyPhien = typeMoney;
            if (typeMoney == TypeMoney.Zen)
            {
                type_money.spriteName = "_0003_gem";
            }
            else if (typeMoney == TypeMoney.Gold)
            {
                type_money.spriteName = "_0004_xu";
            }
            else
            {
                // Any other money type shows no currency icon.
                type_money.spriteName = string.Empty;
            }

            if (indexStartLoadTai < indexEndLoadTai)
            {
                CreateListItemToLoad(indexStartLoadTai, indexEndLoadTai, subViewTai, itemTai, listTai, listItemTai);
            }

            if (indexStartLoadXiu < indexEndLoadXiu)
            {
                CreateListItemToLoad(indexStartLoadXiu, indexEndLoadXiu, subViewXiu, itemXiu, listXiu, listItemXiu);
            }
            isLoad = false;
        }
    }

    public void onClickClose()
    {
        // Moves TaiXiuManager's objCenter back to its origin before this view is cleared and
        // hidden.
        TaiXiuManager.Instance.objCenter.transform.localPosition = Vector3.zero;
        ResetChiTietPhien();
        Show(false);
    }

    public void onClickBtNext()
    {
        curentIndex++;

        // Wraps around the session history: with 10 sessions, Next from index 9 goes to 0, and
        // Back from 0 goes to 9.
        curentIndex = curentIndex >= PhiensManager.Instance.listResultPhien.Count ? 0 : curentIndex;
        ResetChiTietPhien();
        TaiXiuBoardController.Instance.ShowPhienHistoryByIndex(typeMoneyPhien, curentIndex);
    }

    public void onClickBtBack()
    {
        curentIndex--;
        curentIndex = curentIndex < 0 ? PhiensManager.Instance.listResultPhien.Count - 1 : curentIndex;
        ResetChiTietPhien();
        TaiXiuBoardController.Instance.ShowPhienHistoryByIndex(typeMoneyPhien, curentIndex);
    }

    public void CreateListItemToLoad(
        int indexStart,
        int indexEnd,
        GameObject SubView,
        GameObject item,
        List<object> dataItems,
        List<GameObject> listItem
        )
    {
        // An empty pool means no item has been built yet, so the sub view's children are cleaned
        // before the first clone is made from the template.
        if (listItem.Count <= 0)
        {
            Utils.cleanAllChilds(SubView);
        }

        for (int i = indexStart; i < indexEnd; i++)
        {
            // Pool indexes line up with the data list, so a pool shorter than indexEnd grows by
            // one clone at a time; existing clones are reused.
            if (i >= listItem.Count)
            {
                GameObject obj = Utils.createGO(item, SubView);
                listItem.Add(obj);
            }

            listItem[i].gameObject.SetActive(true);
            LoadDataToItem((object[])dataItems[i], listItem[i].GetComponent<ItemChiTietPhien>());
        }

        // Pooled items past the new data are hidden, not destroyed: 8 pooled items and 5 rows
        // leave items 5 to 7 inactive.
        for (int i = indexEnd; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }

        // The template is kept hidden so it is not shown as a row.
        item.SetActive(false);

        SubView.GetComponent<UIGrid>().Reposition();
    }

    private void LoadDataToItem(object[] data, ItemChiTietPhien itemChiTietPhien)
    {
        // Player row layout: 0 time text, 1 user name, 2 refund amount and 3 bet amount, with both
        // amounts as long.
        itemChiTietPhien.time.text = (string)data[0];
        itemChiTietPhien.userName.text = (string)data[1];
        itemChiTietPhien.hoanTien.text = AppUtils.FormatMoney((long)data[2], true);
        itemChiTietPhien.datTien.text = AppUtils.FormatMoney((long)data[3], true);
    }
}
