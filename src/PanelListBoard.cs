using UnityEngine;
using System;
using System.Collections.Generic;

///
/// - Hien thi bang choi nao o day 
///
public class PanelListBoard : MonoBehaviour {

	public UIScrollView scrollView;
	public UIGrid listBoardGrid;
	List<BoardItem> listBoardItems = new List<BoardItem>();

	/// <summary>
	/// Reuses grid children in order and creates new ones only past the current child count.
	/// Leftover children are hidden, not destroyed.
	/// </summary>
	public void Show(List<CBoard> listBoards) {
		gameObject.SetActive(true);

		// if there's no item is prepare, remove all borad items in the grid
		// otherwise, it's the items is for Mini game, we will reuse them
		if(listBoardItems.Count <= 0) {
			listBoardGrid.gameObject.cleanAllChilds();
		}

		for(int i=0; i < listBoards.Count; i ++) {

			BoardItem item = null;

			// if has more than acctuall item in the Grid, we will create new item
			// otherwise, we reuse the item in the grid
			if(i >= listBoardGrid.transform.childCount) {
				item = CreateBoardItem();
			}
			else {
				GameObject go = listBoardGrid.transform.GetChild(i).gameObject;
				go.SetActive(true);
				item = go.GetComponent<BoardItem>();
			}
			
			// The id is copied so each click delegate joins its own board.
			long boardId = listBoards[i].Id;
			item.init(listBoards[i], delegate(){
				onBoardItemClick(boardId);
			});
		}

		// deactive all unuseful items
		for(int i= listBoards.Count; i < listBoardGrid.transform.childCount; i ++) {
			listBoardGrid.transform.GetChild(i).gameObject.SetActive(false);
		}
		
		ResetBoardUI();
		// Scrolling is enabled only for more than four boards, e.g. five.
		scrollView.enabled = listBoards.Count > 4;
	}
	
	BoardItem CreateBoardItem() {
		GameObject obj = ResourceControllers.prefabBoardItem.createGO(
			listBoardGrid.gameObject,
			Vector3.one, Vector3.zero);			
		obj.SetActive(true);
		BoardItem script = obj.GetComponent<BoardItem> ();
		listBoardItems.Add(script);		
		return script;
	}

	public void removeAllBoardItem() {
		// With this list empty, the next Show removes every grid child instead of reusing them.
		listBoardItems.Clear();
	}
	void onBoardItemClick(long board_id) {
		PopupLoading.Show(true);
		MessageSender.MJoinBoard(board_id, string.Empty);
	}
	void ResetBoardUI() {
		listBoardGrid.Reposition();		
		scrollView.ResetPosition();
		// Moves the clip offset into the transform, so the clip restarts at zero and the view
		// stays where it was.
		Vector3 clipOffset = scrollView.panel.clipOffset;
		scrollView.transform.localPosition += clipOffset;
		scrollView.panel.clipOffset = Vector2.zero;
	}
}
