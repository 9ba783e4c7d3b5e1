/*
 * Panel for choosing which pay lines are bet on. Each entry in SlotMachineController.linesConfig
 * gets a toggle row. Clicks go through OnLineBaseClick, which updates the controller's linesBet
 * and the row highlight together. The bulk buttons reuse that same path, so the one-line minimum
 * holds for them too.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelSlotLine : MonoBehaviour {
	public static PanelSlotLine instance;
	public GameObject itemPref;
	public UIGrid grid;
	private List<Slot_LineItem> linesList;
	
	void Awake () {
		instance = this;
	}
	
	public void Show (bool show)
	{
		if (show) {
			// The list is created on the first show, and the grid's children are cleared only
			// then.
			if (this.linesList == null) {
				Utils.cleanAllChilds (this.grid.gameObject);
				this.linesList = new List<Slot_LineItem> ();
			}

			itemPref.SetActive (true);
			// Init resets each row to unselected, so the selection is restored from linesBet,
			// whose zero-based ids match row indexes.
			for (int i = 0; i < SlotMachineController.linesConfig.Count; i++) {
				if (i >= this.linesList.Count) {
					CreateItem ();
				}
				this.linesList[i].gameObject.SetActive (true);
				this.linesList [i].Init (i, SlotMachineController.linesConfig [i].lines, this.OnLineBaseClick);
				if (SlotMachineController.instance.linesBet.Exists (v => v == i)) {
					this.linesList[i].Selected (true);
				}
			}
			for (int i = SlotMachineController.linesConfig.Count; i < this.linesList.Count; i++) {
				this.linesList[i].gameObject.SetActive (false);
			}
			this.grid.Reposition ();
		}
		// The template is deactivated on both show and hide.
		itemPref.SetActive (false);
		this.gameObject.SetActive(show);
	}
	
	private void CreateItem ()
	{
		GameObject item = Instantiate (itemPref) as GameObject;
		item.transform.parent = grid.transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;
		this.linesList.Add (item.GetComponent<Slot_LineItem> ());
	}

	public void OnCloseBtnClick () {
		this.Show (false);
	}

	/// <summary>
	/// Selecting adds the id to linesBet. Unselecting is refused with a toast while one line or
	/// fewer is bet, so the last line can never be dropped.
	/// </summary>
	public void OnLineBaseClick(Slot_LineItem line) {
		if (!line.selected) {					
			SlotMachineController.instance.AddLine(line.id);
			line.Selected(true);
		}
		else {
			if (SlotMachineController.instance.linesBet.Count <= 1) {
				PopupToast.Show(Localization.Get("youMustHaveOneLine"));
				return;
			}
			SlotMachineController.instance.RemoveLine(line.id);
			line.Selected(false);
		}	
	}
	/// <summary>
	/// Selects rows at odd positions (indexes 0, 2, 4 and so on) and unselects the rest. Walking
	/// forward selects row 0 before row 1 can be dropped, so the one-line floor is never hit.
	/// </summary>
	public void OnLeBtnClick() {
		for (int i = 0; i < linesList.Count; i++) {
			var line = linesList[i];
			var isOdd = (i+1) % 2 > 0;
			if (isOdd && line.gameObject.activeSelf && !line.selected) {
				this.OnLineBaseClick(line);
			}
			if (!isOdd && line.gameObject.activeSelf && line.selected) {
				this.OnLineBaseClick(line);
			}
		}
	}
	public void OnChanBtnClick() {
		for (int i = (linesList.Count - 1); i >= 0; i--) {
			var line = linesList[i];
			var isEven = (i+1) % 2 == 0;
			if (isEven && line.gameObject.activeSelf && !line.selected) {
				this.OnLineBaseClick(line);
			}
			if (!isEven && line.gameObject.activeSelf && line.selected) {
				this.OnLineBaseClick(line);
			}
		}
	}
	/// <summary>
	/// Selects every visible row not yet selected.
	/// </summary>
	public void OnChonTatBtnClick() {
		foreach (var line in linesList) {
			if (line.gameObject.activeSelf && !line.selected)
				this.OnLineBaseClick (line);
		}
	}

	public void OnBoChonBtnClick() {
		if (!linesList[0].selected) {
			this.OnLineBaseClick(linesList[0]);
		}
		for (int i = (linesList.Count - 1); i >= 1; i--) {
			var line = linesList[i];
			if (line.gameObject.activeSelf && line.selected) {
				this.OnLineBaseClick(line);
			}
		}
	}
}
