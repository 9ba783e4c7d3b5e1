/*
 * Shows a scrolling list of the player's past mini poker rounds for one currency. Opening the
 * panel or clicking a tab marks the chosen tab and sends a GetHistory request for that currency
 * through MiniGameManager. The reply reaches ShowHistory through MiniPokerController's
 * GetHistoryMinipoker case, which fills one row per entry. Row objects are pooled in
 * listItemHistory and reused across calls. New rows are cloned only when a reply has more entries
 * than the pool holds.
 */
using System;
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using ExitGames.Client.Photon;

using UnityEngine;


public class HistoryMiniPoker : MonoBehaviour {

    public GameObject itemHistory;
    public GameObject scrollviewHistory;
    public List<itemHistoryMiniPoker> listItemHistory;

    public UIButton TabZen;
    public UIButton TabGold;

    /// <summary>
    /// Only sends the request; the rows change later, when the reply is passed to ShowHistory.
    /// </summary>
    public void onHistoryButtonClick(TypeMoney type)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>() { { (byte)ParameterCode.GAME_CODE, MiniPokerController.Instance.Code },
                                                     { (byte)ParameterCode.SUB_OPERATION_CODE, (int)MiniGameSubOperationCode.GetHistory },
                                                     { (byte)ParameterCode.MONEY_TYPE, type },
                                                     { (byte)ParameterCode.USER_ID, Mine.Id }
                                                   };
        MiniGameManager.SendMessage(parameters);
    }



    void onTabHeaderClick(int index)
    {
        if (index == 0)
        {
            // The selected tab's button is disabled and the other enabled, which marks the
            // currency being shown.
            TabZen.isEnabled = false;
            TabGold.isEnabled = true;
            onHistoryButtonClick(TypeMoney.Zen);
        }
        else
        {
            TabZen.isEnabled = true;
            TabGold.isEnabled = false;
            onHistoryButtonClick(TypeMoney.Gold);
        }
    }

    public void show()
    {
        gameObject.SetActive(true);
        // Picks the tab that matches the controller's current currency; for any other value no tab
        // is chosen and no request is sent, so the previous rows stay.
        if (MiniPokerController.Instance.curentTypeMoney == TypeMoney.Zen)
        {
            onTabHeaderClick(0);
        }
        else if (MiniPokerController.Instance.curentTypeMoney == TypeMoney.Gold)
        {
            onTabHeaderClick(1);
        }
    }

    public void TabZenClick()
    {
        onTabHeaderClick(0);
    }

    public void TabGoldClick()
    {
        onTabHeaderClick(1);
    }

    public void ShowHistory(object[][] dataHistory)
    {
        gameObject.SetActive(true);
        float offsetX = 0;
        float offsetY = 225;
        float itemHeight = 50;
        // Every pooled row is hidden first, so rows from a longer earlier list don't stay visible;
        // e.g. 10 pooled rows and 4 new entries leave rows 4 to 9 hidden.
        for (int i = 0; i < listItemHistory.Count; i++)
        {
            listItemHistory[i].gameObject.SetActive(false);
        }
        if (dataHistory.Length > 0)
        {
            for (int i = 0; i < dataHistory.Length; i++)
            {
                if (i < listItemHistory.Count)
                {
                    listItemHistory[i].loadData(dataHistory[i]);

                    // Odd rows enable their background sprite and even rows disable it, giving
                    // alternating stripes (rows 1, 3, 5 shaded).
                    if (i % 2 != 0)
                    {
                        listItemHistory[i].GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        listItemHistory[i].GetComponent<UISprite>().enabled = false;
                    }
                }
                else
                {
                    // The pool is used up, so a row is cloned from the itemHistory template,
                    // parented under the scroll view and added to listItemHistory for later calls
                    // to reuse.
                    GameObject item = (GameObject)GameObject.Instantiate(itemHistory);
                    item.transform.parent = scrollviewHistory.transform;
                    item.transform.localScale = Vector3.one;
                    // Rows stack downward from y = 225 in steps of itemHeight plus offsetX, here
                    // 50, so row 0 sits at 225 and row 5 at 225 - 5 * 50 = -25; reused rows keep
                    // the position they were given here.
                    item.transform.localPosition = new Vector3(0, offsetY - i * (itemHeight + offsetX), 0);
                    itemHistoryMiniPoker data = item.GetComponent<itemHistoryMiniPoker>();
                    listItemHistory.Add(data);

                    if (i % 2 != 0)
                    {
                        item.GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        item.GetComponent<UISprite>().enabled = false;
                    }
                    data.loadData(dataHistory[i]);
                }
            }
        }
    }

    /// <summary>
    /// Only hides the panel; pooled rows stay for the next ShowHistory.
    /// </summary>
    public void btClose()
    {
        this.gameObject.SetActive(false);
    }

}
