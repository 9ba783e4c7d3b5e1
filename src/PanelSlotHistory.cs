/*
 * Panel that lists the player's history rows handed over by the manager. It reuses cloned row
 * objects in a grid and hides rows beyond the current data.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelSlotHistory : MonoBehaviour {
	public GameObject ItemPref;
	public UIGrid Grid;
	private List<Slot_PlayerHistoryItem> itemsList = new List<Slot_PlayerHistoryItem>();

	public void Show(bool show, object[] data = null) {
		if (!show) {
			this.gameObject.SetActive(false);
			return;
		}
		this.gameObject.SetActive(true);

		this.ItemPref.SetActive(true);
		// data must be non-null whenever show is true. Each element is itself an object[] row
		// passed to Slot_PlayerHistoryItem.Init.
		for (int i = 0; i < data.Length; i++) {
			if (i >= this.itemsList.Count)
				CreateItem();
			var item = this.itemsList [i];
			item.Init((object[])data [i]);
			item.gameObject.SetActive(true);
		}
		// Rows beyond the new data length stay cached but are hidden.
		for (int i = data.Length; i < this.itemsList.Count; i++)
			this.itemsList [i].gameObject.SetActive (false);
		this.Grid.Reposition();
		this.ItemPref.SetActive (false);
	}

	private void CreateItem() {
		GameObject item = Instantiate (this.ItemPref) as GameObject;
		item.transform.parent = this.Grid.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
		this.itemsList.Add (item.GetComponent<Slot_PlayerHistoryItem>());
	}
	public void OnCloseBtnClick(){
		this.Show (false);
	}
}
