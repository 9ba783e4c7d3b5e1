/*
 * Shows a ranking list with Zen and Gold tabs. Choosing a tab disables that tab's button and
 * passes the money type to onRankingButtonClick. loadItemsRank fills the grid with pooled
 * RankingItem rows. Pressing Escape while the panel is active hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaiXiuRanking : MonoBehaviour
{
    /// <summary>
    /// Only the initial capacity of the pool list, not a limit on the number of rows.
    /// </summary>
    const int MAX_RANKING_ITEMS = 20;

    public UIButton TabZen, TabGold;
    public GameObject RankingItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;
    private List<RankingItem> RankingItems = new List<RankingItem>(MAX_RANKING_ITEMS);

    #region MonoBehavior event

    void Start()
    {
    }

    /// <summary>
    /// Update runs only while the panel is active, so Escape closes it only when it is open.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            closeRanking();
        }
    }

    #endregion

    #region API


    public void onRankingButtonClick(TypeMoney type)
    {
    }

    /// <summary>
    /// Index 0 selects Zen and any other index selects Gold. The selected tab's button is disabled
    /// and the other is enabled.
    /// </summary>
    void onTabHeaderClick(int index)
    {
        if (index == 0)
        {
            TabZen.isEnabled = false;
            TabGold.isEnabled = true;
            onRankingButtonClick(TypeMoney.Zen);
        }
        else
        {
            TabZen.isEnabled = true;
            TabGold.isEnabled = false;
            onRankingButtonClick(TypeMoney.Gold);
        }
    }

    /// <summary>
    /// Numbers the rows from 1. Each row uses element 1 as its text and element 2, which must be a
    /// boxed long, as its amount. Pooled rows are refilled before new ones are created, and
    /// leftover rows stay hidden. For example, 4 pooled rows and 6 entries reuse 4 rows and create
    /// 2.
    /// </summary>
    public void loadItemsRank(object[][] data)
    {
        ClearList();
        for (int i = 0, count = data.Length; i < count; i++)
        {
            if (RankingItems.Count > i)
            { //pool list item
                RankingItem rankingItem = RankingItems[i];
                rankingItem.gameObject.SetActive(true);
                rankingItem.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
            }
            else
            {
                GameObject obj = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
                RankingItem rankingItem = obj.GetComponent<RankingItem>();
                rankingItem.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
                RankingItems.Add(rankingItem);
            }
        }

        // The grid is repositioned after the rows change, and the scroll view goes back to the
        // top.
        Grid.Reposition();
        ScrollView.ResetPosition();
    }

    public void show()
    {
        this.gameObject.SetActive(true);
        // Opening the panel always selects the Zen tab.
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

    public void closeRanking()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every pooled row without destroying it, so loadItemsRank can reuse it.
    /// </summary>
    public void ClearList()
    {
        foreach (RankingItem item in RankingItems)
        {
            item.gameObject.SetActive(false);
        }
    }

    #endregion
}
