/*
 * Panel that lists, for each slot symbol, the reward for landing 5, 4 or 3 of it. The data comes
 * from the tables SlotMachineConfig holds after the game-role response. Rows are cloned from a
 * template into a grid and cached in a list. On later shows the cached rows are reused, and
 * surplus rows are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelSlotGameRole : MonoBehaviour {
	public GameObject RoleRewardItemPref;
	public UIGrid Grid;
	private List<Slot_RoleRewardItem> itemsList = new List<Slot_RoleRewardItem>();

	public void Show(bool show) {
        if (!show) {
            this.gameObject.SetActive (false);
            return;
        }
		Init ();
		this.gameObject.SetActive(true);
	}
	void Init() {
		// The grid's children are cleared only while no rows are cached, so reused rows are never
		// wiped.
		if (itemsList.Count <= 0)
			Utils.cleanAllChilds(Grid.gameObject);
		// The template is active while it is cloned, so copies start active; it is deactivated
		// again at the end.
		RoleRewardItemPref.SetActive(true);

        // Element 0 of each star table is passed on as the reward types, and element 1 as the
        // amounts.
        int[] star5times = SlotMachineConfig.rewards5Star [0] as int[];
        int[] star5reward = SlotMachineConfig.rewards5Star [1] as int[];
        int[] star4times = SlotMachineConfig.rewards4Star [0] as int[];
        int[] star4reward = SlotMachineConfig.rewards4Star [1] as int[];
        int[] star3times = SlotMachineConfig.rewards3Star [0] as int[];
        int[] star3reward = SlotMachineConfig.rewards3Star [1] as int[];
		// The row count follows the 5-star table's length, and the 4- and 3-star tables are read
		// at the same index. Row i also shows symbol i.
		for (int i = 0; i < star5times.Length; i++) {
			if (i >= itemsList.Count)
				CreateItem();
			itemsList[i].gameObject.SetActive(true);
			List<int> stars = new List<int>(){5, 4, 3};
			List<int> times = new List<int>(){star5reward[i], star4reward[i], star3reward[i]};
			List<int> types = new List<int>(){star5times[i], star4times[i], star3times[i]};
			itemsList[i].Init(i, stars, types, times);
		}
		// Rows left over from a longer earlier table are hidden, not destroyed.
		for (int i = star5times.Length; i < itemsList.Count; i++) {
			itemsList[i].gameObject.SetActive(false);
		}

		RoleRewardItemPref.SetActive(false);
		Grid.Reposition();
	}
	void CreateItem() {
		GameObject item = Instantiate(RoleRewardItemPref) as GameObject;
		item.transform.parent = Grid.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
		itemsList.Add(item.GetComponent<Slot_RoleRewardItem>());
	}
	public void OnCloseBtnClick() {
		Show(false);
	}
}
