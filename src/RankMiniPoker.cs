/*
 * Shows the mini poker leaderboard. Opening it selects the Zen tab, each tab click requests the
 * ranking for that currency, and loadItemsRank fills a reusable pool of row items from the
 * returned rows. Escape closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankMiniPoker : MonoBehaviour
{
    /// <summary>
    /// Only the starting capacity of the item pool; more items are created if a response has more
    /// rows.
    /// </summary>
    private const int MAX_RANKING_ITEMS = 20;

    public UIButton TabZen;
    public UIButton TabGold;
	public GameObject RankingItemPrefab;
	public UIGrid Grid;
	public UIScrollView ScrollView;

	private List<RankingItem> RankingItems = new List<RankingItem>(MAX_RANKING_ITEMS);


	void Start () 
	{
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            closeRanking();
        }
    }

    public void onRankingButtonClick(TypeMoney type)
	{
        MiniGameManager.SendMessage(new Dictionary<byte, object>{{(byte)102,MiniPokerController.Instance.Code},
            {(byte)103,MiniPokerTag.M_RANKING},{(byte)1,type}});
	}

    private void onTabHeaderClick(int index)
	{
		// The selected tab is disabled so it reads as active and cannot be clicked again. Index 0
		// is Zen; any other index is Gold.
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
    /// Hides every pooled row, then reuses rows by position and creates new ones under the grid
    /// only when the pool runs short. Ranks are numbered from row order, 1 for the first, while
    /// columns 1 and 2 supply the name and amount.
    /// </summary>
    public void loadItemsRank(object[][] data){
        ClearList();
        for (int i = 0, length=data.Length; i < length; i++)
        {
            if (RankingItems.Count > i)
            {
                RankingItem ranking = RankingItems[i];
                ranking.gameObject.SetActive(true);
                ranking.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
            }
            else
            {
                GameObject rankingItemGO = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
                RankingItem ranking = rankingItemGO.GetComponent<RankingItem>();
                ranking.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
                RankingItems.Add(ranking);
            }
        }

        // Relays out the grid and scrolls the view back to its start after rows are shown or
        // hidden.
        Grid.Reposition();
        ScrollView.ResetPosition();
    }
	// Public methods
	public void show()
	{
		gameObject.SetActive(true);
		onTabHeaderClick(0);
	}
    public void TabZenClick(){
        onTabHeaderClick(0);
    }

    public void TabGoldClick(){
        onTabHeaderClick(1);
    }

    public void closeRanking(){
        gameObject.SetActive(false);
    }

    public void ClearList()
	{
		foreach (var item in RankingItems)
		{
			item.gameObject.SetActive(false);
		}
	}
}
