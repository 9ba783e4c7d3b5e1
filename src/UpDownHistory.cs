/*
 * Popup that lists bet history in two tabs, one per money type. Showing it clears both caches and
 * opens a tab. A tab with no cache sends a getHistory request and stores an empty array as a
 * pending marker. GotResponse puts the data into that type's cache and draws it only if that tab
 * is selected. A disabled tab button marks the selected tab. List items are pooled and reused the
 * same way as in HistoryManager.
 */
using Photon.LoadBalancing.KpServer.Games;
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class UpDownHistory : MonoBehaviour 
{
	private const int MAX_HISTORY_ITEMS = 100;
	
	public UIButton TabZen;
	public UIButton TabGold;
	public GameObject HistoryItemPrefab;
	private List<UpDownPopUpHistoryItem> HistoryItems = new List<UpDownPopUpHistoryItem>(100);
	public UIGrid Grid;
	public UIScrollView ScrollView;

	private JSONArray topZenCache;
	private JSONArray topGoldCache;

	void Start () {

	}

	void Update(){
		// The Escape key closes the popup and clears its caches.
		if (Input.GetKeyDown(KeyCode.Escape)){
			onCloseClick();
		}
	}

	public void GotResponse(ResponseBase response)
	{
		PopupLoading.Hide ();
		TypeMoney moneyType = (TypeMoney)response.Data ["moneyType"].AsInt;
		if (moneyType == TypeMoney.Zen) {
			topZenCache = response.Data["data"].AsArray;
			// A disabled tab is the selected one, so data for the other tab is cached but not
			// drawn.
			if (!TabZen.isEnabled) fetchData (topZenCache);
		} else {
			topGoldCache = response.Data["data"].AsArray;
			if (!TabGold.isEnabled) fetchData (topGoldCache);
		}
	}

	public void TabZenClick()
	{
		onTabHeaderClick (0);
	}
	
	public void TabGoldClick()
	{
		onTabHeaderClick (1);
	}

	public void show(int tab_index)
	{
		// Clearing the caches makes each opening fetch fresh data.
		topZenCache = topGoldCache = null;
		gameObject.SetActive (true);
		onTabHeaderClick (tab_index);
	}

	private void onTabHeaderClick(int index)
	{
		if (index == 0) {
			TabZen.isEnabled = false;
			TabGold.isEnabled = true;

			if (topZenCache == null) {
				UpDownNetwork.SendResquest (new RequestBase () { Data = {
					["codeRun"] = "getHistory",
					["moneyType"] = new JSONData((int)TypeMoney.Zen)
				}});
				PopupLoading.Show(false);

				// This empty array stops a second request if the user switches back before the
				// reply. Drawing it in the meantime shows an empty list.
				topZenCache = new JSONArray ();
			} else {
				fetchData(topZenCache);
			}
		} else {
			TabZen.isEnabled = true;
			TabGold.isEnabled = false;

			if (topGoldCache == null) {
				UpDownNetwork.SendResquest (new RequestBase () { Data = {
					["codeRun"] = "getHistory",
					["moneyType"] = new JSONData((int)TypeMoney.Gold)
				}});
				PopupLoading.Show(false);

				topGoldCache = new JSONArray ();
			} else {
				fetchData(topGoldCache);
			}
		}
	}

	public void onCloseClick()
	{
		gameObject.SetActive(false);

		topZenCache = topGoldCache = null;
	}

	private void fetchData(JSONArray data)
	{
		ClearList();
		for(int i=0;i<data.Count;i++)
		{
			JSONClass item = data[i].AsObject;
			// Each row's "results" field is itself JSON text, parsed here for the card number and
			// suit.
			string results = item["results"];
			JSONNode info = JSON.Parse(results);

			UpDownPopUpHistoryItem obj;
			if(HistoryItems.Count>i)
			{
				obj = HistoryItems[i];
				obj.gameObject.SetActive(true);
			}else{
				GameObject newHistoryObj = NGUITools.AddChild(Grid.gameObject, HistoryItemPrefab);
				// The name gets the 1-based index appended, so the first new item ends in "1".
				newHistoryObj.name += i+1;
				obj = newHistoryObj.GetComponent<UpDownPopUpHistoryItem>();
				HistoryItems.Add(obj);
			}
			// long.Parse throws if betValue or winValue is missing or not numeric.
			obj.SetData(i, item["session"].AsInt, item["time"], long.Parse(item["betValue"]), info["cardNumber"].AsInt, info["cardType"].AsInt, item["note"], long.Parse(item["winValue"]));
		}
		Grid.Reposition();
		// Resets the scroll view after the grid is laid out, so the list starts at its top.
		ScrollView.ResetPosition();
	}

	public void ClearList()
	{
		foreach(UpDownPopUpHistoryItem item in HistoryItems)
		{
			item.gameObject.SetActive(false);
		}
	}
}
