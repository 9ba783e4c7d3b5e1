/*
 * Two-tab leaderboard popup for Zen and Gold totals. Opening the popup or switching tabs requests
 * a list from the Ranking singleton at most once per opening. GotResponse stores the JSON array by
 * its codeRun tag and draws it. fetchData renders rows into a grid, reusing row objects across
 * redraws. Both caches are dropped on show and on close, so each opening fetches again.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Photon.LoadBalancing.KpServer.Games;

public class PopupRankings : PopupBase {

	public static PopupRankings instance;
	public UIButton TabZen;
	public UIButton TabGold;
	/// <summary>
	/// Only the starting capacity of RankingItems; fetchData adds a row for every entry it
	/// receives.
	/// </summary>
	private const int MAX_RANKING_ITEMS = 20;
	public GameObject RankingItemPrefab;
	public UIGrid Grid;
    public UIScrollView ScrollView;
    /// <summary>
    /// Null means not yet requested this opening; an empty array means requested and not yet
    /// answered, or answered empty.
    /// </summary>
    private JSONArray topZenCache;
    private JSONArray topGoldCache;
    private List<RankingItem> RankingItems = new List<RankingItem>(MAX_RANKING_ITEMS);

    public static bool isActiveSelf {
        get {
            if (instance == null) {
                return false;
            }
            return instance.gameObject.activeSelf;
        }
    }

	void Start() {
		// Assignment replaces any earlier handler on Ranking; OnDestroy clears it again.
		Ranking.GetInstance ().OnGotResponse = GotResponse;
	}

    void OnDestroy() {
        Ranking.GetInstance().OnGotResponse = null;
    }

	void Update() {
		// Escape also closes this popup from its own Update.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			onCloseClick();
		}
	}

	private void GotResponse(ResponseBase response) {
		JSONNode codeRun = response.Data["codeRun"];
		// The loading overlay shown by onTabHeaderClick is hidden for any response, even one with
		// an unknown codeRun.
		PopupLoading.Hide ();
		switch ((string)codeRun) {
		case "topZen":
			topZenCache = response.Data["data"].AsArray;
			fetchData(topZenCache);
			break;

		case "topGold":
			topGoldCache = response.Data["data"].AsArray;
			fetchData(topGoldCache);
			break;
		}
	}

	public void TabZenClick ()
	{
		onTabHeaderClick (0);
	}

	public void TabGoldClick ()
	{
		onTabHeaderClick (1);
	}

	public static void Show (int tab_index)
	{
		if (instance == null) {
			GameObject popup = GameController.CreatePopup ("PopupRankings");
			instance = popup.GetComponent<PopupRankings> ();
		}
		instance.show (tab_index);
	}

    private void show(int tab_index) {
        topZenCache = topGoldCache = null;
        gameObject.SetActive(true);
        onTabHeaderClick(tab_index);
    }

    private void onTabHeaderClick(int index) {
		// Index 0 selects Zen; any other value selects Gold.
		if (index == 0) {
			// The active tab's button is disabled and its child sprite is shown as the highlight.
			TabZen.isEnabled = false;
			TabGold.isEnabled = true;
			TabZen.GetComponentInChildren<UISprite>().enabled = true;
			TabGold.GetComponentInChildren<UISprite>().enabled = false;
			if (topZenCache == null) {
				Ranking.GetInstance ().GetTopZen ();
				PopupLoading.Show (false);
				// A placeholder, so that clicking the tab again before the reply arrives does not
				// send a second request.
				topZenCache = new JSONArray ();
			} else {
				fetchData(topZenCache);
			}
		} else {
			TabZen.isEnabled = true;
			TabGold.isEnabled = false;	
			TabZen.GetComponentInChildren<UISprite>().enabled = false;
			TabGold.GetComponentInChildren<UISprite>().enabled = true;
			if (topGoldCache == null) {
				Ranking.GetInstance ().GetTopGold ();
				PopupLoading.Show (false);
				topGoldCache = new JSONArray ();
			}
			else {
				fetchData(topGoldCache);
			}
		}
    }

    public void onCloseClick() {
        gameObject.SetActive(false);
        topZenCache = topGoldCache = null;
    }

    private void fetchData(JSONArray data) {
		ClearList ();
		// Row i shows rank i+1. With 20 pooled rows and 5 entries, rows 0 to 4 are refilled and
		// rows 5 to 19 stay hidden from ClearList. With more entries than rows, new rows are added
		// from the prefab.
		for (int i = 0, count = data.Count; i < count; i++) {
			JSONClass item = data[i].AsObject;
			if (RankingItems.Count > i) {
				RankingItem ri = RankingItems [i];
				ri.gameObject.SetActive (true);
				// balance must be integer text for long.Parse.
				ri.SetContent (i + 1, item ["displayName"], long.Parse (item ["balance"]));
			} else {
				GameObject instance = NGUITools.AddChild (Grid.gameObject, RankingItemPrefab);
				RankingItem ri = instance.GetComponent<RankingItem>();
				ri.SetContent (i + 1, item ["displayName"], long.Parse(item ["balance"]));
				RankingItems.Add (ri);
			}
		}
		// Reposition lays out the active rows, then the scroll view returns to its start.
		Grid.Reposition ();
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// Hides every pooled row without destroying it.
    /// </summary>
    public void ClearList(){
        foreach (RankingItem item in RankingItems) {
            item.gameObject.SetActive(false);
        }
    }

}
