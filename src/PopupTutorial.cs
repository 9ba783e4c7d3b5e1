/*
 * Tutorial pager built on NGUI's UICenterOnChild. next and previous move the centered page through
 * ListItems with wrap-around. SetShowTutorial centers the page whose grid child has the given
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupTutorial : PopupBase {
    public static PopupTutorial instance;
	public List<GameObject> ListItems;
	public UIGrid Grid;
	public UIScrollView ListView;
    public static void Show(bool show) {
        if (instance == null) {
            // Hiding a popup that was never created does nothing instead of creating it.
            if (!show) {
                return;
            }
            GameObject popup = GameController.CreatePopup("PopupTutorial");
			instance = popup.GetComponent<PopupTutorial>();
        }
        instance.gameObject.SetActive(show);
    }

	public void next(){
		UICenterOnChild CenterOnChild = Grid.GetComponent<UICenterOnChild> ();
		int currenIndex = ListItems.IndexOf (CenterOnChild.centeredObject);
		currenIndex ++;
		// Wraps around: with 4 pages, next from index 3 goes to 0.
		if (currenIndex >= ListItems.Count) {
			currenIndex = 0;
		}
		CenterOnChild.CenterOn (ListItems [currenIndex].gameObject.transform);
	}

	public void previous(){
		UICenterOnChild CenterOnChild = Grid.GetComponent<UICenterOnChild> ();
		int currenIndex = ListItems.IndexOf (CenterOnChild.centeredObject);
		currenIndex --;
		// Wraps the other way: previous from 0 goes to the last page. If the centered object is
		// not in ListItems, IndexOf gives -1 and this also lands on the last page.
		if (currenIndex < 0) {
			currenIndex = ListItems.Count - 1;
		}
		CenterOnChild.CenterOn (ListItems [currenIndex].gameObject.transform);
	}

    public void onClose() {
        gameObject.SetActive(false);
    }

	public void SetShowTutorial(string gameName){
		// gameName must match the name of a direct child of the grid.
		GameObject obj = Grid.transform.Find (gameName).gameObject;
		Grid.GetComponent<UICenterOnChild> ().CenterOn (obj.transform);
	}
}
