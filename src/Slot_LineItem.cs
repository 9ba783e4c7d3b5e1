/*
 * One selectable row that draws a pay line's shape on a grid of sprites and forwards clicks to a
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot_LineItem : MonoBehaviour {
	public List<UISprite> SpriteList = new List<UISprite>();
	public int id;
	public GameObject SpriteSelected;
	[HideInInspector]
	public bool selected;
	private System.Action<Slot_LineItem> itemClick;

	public void Init(int id, List<int> list, System.Action<Slot_LineItem> onClick = null) {
		this.id = id;
		this.itemClick = onClick;
		for (int i = 0; i < SpriteList.Count; i++) {
			// Sprites are taken three per reel: sprite i is row i % 3 of reel i / 3, and it turns
			// black where the line passes. For example, list [1, 0, 2] darkens sprites 1, 3 and 8.
			int reel = i / 3;
			if (i % 3 == list[reel])
				SpriteList[i].color = Color.black;
			else
				SpriteList[i].color = Color.white;
		}
		// Init clears the selection, so callers must reapply it.
		Selected(false);
	}

	public void OnItemClick() {
		if (this.itemClick != null)
			this.itemClick(this);
	}

	public void Selected(bool select) {
		SpriteSelected.SetActive(select);
		selected = select;
	}
}
