/*
 * Ranking panel with two tabs, one per currency type. Showing the panel or picking a tab disables
 * that tab's button and sends M_RANKING for the currency straight through MiniGameManager.
 * loadItemsRank then fills rows from the reply, reusing RankingItem objects.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;

public class SlotRanking : MonoBehaviour {
	/// <summary>
	/// This sets only the list's initial capacity; more rows are added when data is longer.
	/// </summary>
	private const int MAX_RANKING_ITEMS = 20;
	public UIButton TabZen;
	public UIButton TabGold;
	public GameObject RankingItemPrefab;
	public UIGrid Grid;
	public UIScrollView ScrollView;
	private List<RankingItem> RankingItems = new List<RankingItem>(MAX_RANKING_ITEMS);

	void Update() {
		// Update runs only while the panel is active, so Escape closes an open panel.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			closeRanking();
		}
	}

	public void onRankingButtonClick(TypeMoney type) {
		// The message is built here, using the controller's Code rather than
		// SlotMachineController.SendMsg.
		MiniGameManager.SendMessage(new Dictionary<byte, object>() {
			{ (byte) 102, SlotMachineController.instance.Code },
			{ (byte) 103, SlotMachineTag.M_RANKING },
			{ (byte) 1, type }
		});
	}

	private void onTabHeaderClick(int index) {
		if (index == 0) {
			TabZen.isEnabled = false;
			TabGold.isEnabled = true;
			onRankingButtonClick(TypeMoney.Zen);
		} else {
			TabZen.isEnabled = true;
			TabGold.isEnabled = false;
			onRankingButtonClick(TypeMoney.Gold);
		}
	}

	/// <summary>
	/// Each row is an object[] with the name at index 1 and the score at index 2, a boxed long.
	/// Rank is the position plus one. All rows are hidden first, so surplus rows stay hidden.
	/// </summary>
	public void loadItemsRank(object[][] data) {
		ClearList();
		for (int i = 0, count = data.Length; i < count; i++) {
			if (RankingItems.Count > i) {
				RankingItem item = RankingItems[i];
				item.gameObject.SetActive(true);
				item.SetContent(i + 1, data[i][1].ToString(), (long) data[i][2]);
			} else {
				// NGUITools.AddChild clones the prefab under the grid.
				GameObject obj = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
				RankingItem newItem = obj.GetComponent<RankingItem>();
				newItem.SetContent(i + 1, data[i][1].ToString(), (long) data[i][2]);
				RankingItems.Add(newItem);
			}
		}
		Grid.Reposition();
		// The scroll view is reset so the list starts at the top.
		ScrollView.ResetPosition();
	}

	public void show() {
		gameObject.SetActive(true);
		onTabHeaderClick(0);
	}

	public void TabZenClick() {
		onTabHeaderClick(0);
	}

	public void TabGoldClick() {
		onTabHeaderClick(1);
	}

	public void closeRanking() {
		gameObject.SetActive(false);
	}

	public void ClearList() {
		foreach (RankingItem item in RankingItems) {
			item.gameObject.SetActive(false);
		}
	}
}
