/*
 * Shows a jackpot balance for each key in GameController.cacheListJackPot. Existing items are
 * updated in place and new keys get new items. init returns at once while the panel is hidden, so
 * it can be called on every data change.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class PanelJackPotInfo : MonoBehaviour {

	public UIGrid Grid;
	public UIScrollView Scroll;
	public GameObject JackpotItem;
	private List<JpItemBalance> ListItem;
	private bool IsShow;

	public void show() {
		IsShow = true;
		gameObject.SetActive(true);
		init();
	}
	public void hide() {
		IsShow = false;
		gameObject.SetActive(false);
	}
	public void init() {
		if (!IsShow) return;
		Dictionary<string, int> _cacheListJackPot = GameController.Instance.cacheListJackPot;
		if(_cacheListJackPot == null || _cacheListJackPot.Count == 0) return;
		List<string> list = _cacheListJackPot.Select(x => x.Key).ToList();
		if(ListItem == null) {
			ListItem = new List<JpItemBalance>();
		}
		for(int i = 0; i < list.Count; i++) {
			// Each key must be the exact name of a GameCode member; Enum.Parse is case-sensitive
			// here and throws on anything else.
			GameCode code = (GameCode)Enum.Parse(typeof(GameCode), list[i]);
			// Items are matched by GameId, so a key seen again updates its balance instead of
			// adding a second row.
			if(ListItem.Exists(x => x.GameId == code)) {
				JpItemBalance item = ListItem.Where(x => x.GameId == code).FirstOrDefault();
				item.UpdateBalance(_cacheListJackPot[list[i]]);
			}
			else {
				GameObject go = NGUITools.AddChild(Grid.gameObject, JackpotItem);
				JpItemBalance jpItem = go.GetComponent<JpItemBalance>();
				jpItem.Init(code, _cacheListJackPot[list[i]]);
				ListItem.Add(jpItem);
			}
		}
		Grid.Reposition();
		Scroll.ResetPosition();
	}
}
