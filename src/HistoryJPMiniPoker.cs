/*
 * Shows the jackpot history list with Zen and Gold tabs. Choosing a tab disables that tab's button
 * and sends a request for that money type through MiniGameManager. loadItemsJackPot then fills the
 * grid with pooled RankingItem rows. Pressing Escape while the panel is active hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class HistoryJPMiniPoker : MonoBehaviour
{
    /// <summary>
    /// Only the initial capacity of the pool list; the pool grows past it when more rows arrive.
    /// </summary>
    const int MAX_RANKING_ITEMS = 20;

    public UIButton TabZen, TabGold;
    public GameObject RankingItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;
    private List<RankingItem> JackPotItems = new List<RankingItem>(MAX_RANKING_ITEMS);

    #region MonoBehavior event

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            closeJackPot();
        }
    }

    #endregion

    #region API


    public void onJackPotClick(TypeMoney type)
    {
        // Sends the mini poker controller's Code, a fixed command value and the chosen money type,
        // under fixed byte keys.
        MiniGameManager.SendMessage(new Dictionary<byte, object> { { 102, MiniPokerController.Instance.Code }, { 103, 464 }, { 1, type } });
    }

    void onTabHeaderClick(int index)
    {
        // The selected tab's button is disabled and the other is enabled, so only the unselected
        // tab can be clicked.
        if (index == 0)
        {
            TabZen.isEnabled = false;
            TabGold.isEnabled = true;
            onJackPotClick(TypeMoney.Zen);
        }
        else
        {
            TabZen.isEnabled = true;
            TabGold.isEnabled = false;
            onJackPotClick(TypeMoney.Gold);
        }
    }

    /// <summary>
    /// Each row uses element 1 as its display text and element 2 as a boxed long; any other boxed
    /// type throws InvalidCastException. Ranks are numbered from 1. Existing rows are reused and
    /// new ones are created only when data is longer than the pool. For example, with 5 pooled rows
    /// and 3 entries, 3 rows are refilled and 2 stay hidden from ClearList.
    /// </summary>
    public void loadItemsJackPot(object[][] data)
    {
        ClearList();
        for (int i = 0, count = data.Length; i < count; i++)
        {
            if (JackPotItems.Count > i)
            { //pool list item
                RankingItem rankingItem = JackPotItems[i];
                rankingItem.gameObject.SetActive(true);
                rankingItem.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
            }
            else
            {
                GameObject obj = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
                RankingItem rankingItem = obj.GetComponent<RankingItem>();
                rankingItem.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
                JackPotItems.Add(rankingItem);
            }
        }

        // The grid is repositioned after the rows are turned on or off, and the scroll view is
        // reset to the top.
        Grid.Reposition();
        ScrollView.ResetPosition();
    }

    public void show()
    {
        this.gameObject.SetActive(true);
        // Opening the panel always starts on the Zen tab, which also sends a request.
        onTabHeaderClick(0);
    }

    public void TabZenClick()
    {
        onTabHeaderClick(0);
    }

    public void TabGoldClick()
    {
        onTabHeaderClick(1);
    }

    public void closeJackPot()
    {
        this.gameObject.SetActive(false);
    }

    public void ClearList()
    {
        foreach (RankingItem item in JackPotItems)
        {
            item.gameObject.SetActive(false);
        }
    }

    #endregion
}
