/*
 * Builds a compact two-row grid of mini-game tiles from MiniGameManager.Games, where each enabled
 * tile joins its game when clicked. It also replays a scale tween on the background and can remove
 * the tiles.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;

public class PanelListMiniInGame : MonoBehaviour
{
	public GameObject ListGameArea;
	public UISprite Background;
	public List<GameObject> ListGameItems;
	Vector3 START_POSITION = new Vector3(-120f, 75f, 0);
	Vector3 OFFSET = new Vector3(120f, -135f, 0f);
	public void show()
	{
		int index = 0;
		if(ListGameArea.gameObject.transform.childCount > 0)
			return;
		foreach(KeyValuePair<int, IGame> item in MiniGameManager.Instance.Games)
		{
			int row = index % 2;
			int col = index / 2;
			// For index = 2: row 0 and column 1, giving (-120 + 120, 75) = (0, 75).
			Vector3 pos = new Vector3(START_POSITION.x + OFFSET.x * col, START_POSITION.y + OFFSET.y * row, 0f);
			GameObject g = Utils.createGO(ResourceControllers.prefabGMiniInBoard, ListGameArea.gameObject, new Vector3(), pos);
			GameItem gameItem = g.GetComponent<GameItem>();
			GameCode game_id = (GameCode)item.Key;
			EndCallback evt = delegate() {
				MiniGameManager.JoinGameRequest(game_id);
			};
			if (!item.Value.Enable) {
				evt = delegate() {
					PopupToast.Show(Config.GetText("TXT_GAME_IN_DEVERLOPING"));
				};
			}
			gameItem.init(item.Value, evt, true);
			index++;
		}
	}
	public void onRunAtion()
	{		
		TweenScale ts = Background.GetComponent<TweenScale>();
		// Resetting first makes every call replay the tween from its start.
		ts.ResetToBeginning();
		ts.PlayForward();
	}
	public void clear()
	{

		// Removing the tiles lets the next show rebuild them, since show returns early while any
		// child exists.
		if(ListGameArea.gameObject.transform.childCount > 0)
			ListGameArea.cleanAllChilds();
	}
}
