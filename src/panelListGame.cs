/*
 * Places game tiles in two-row columns inside ListGameArea. It uses main games from
 * GameController.ListGames or mini games from MiniGameManager. Each kind is built only while the
 * area is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;

public class PanelListGame : MonoBehaviour
{
	public GameObject ListGameArea;
	public UISprite Background;
	public List<GameItem> ListGameItems;
	Vector3 START_POSITION = new Vector3(-320f, 115f, 0);
	Vector3 OFFSET = new Vector3(250f, -250f, 0f);
	public void show()
	{		
		gameObject.SetActive(true);
		if(ListGameArea.gameObject.transform.childCount > 0)
			return;
		for(int i = 0; i < GameController.ListGames.Count; i++) {
			// Tiles fill downward, then across: i = 3 gives row 1 and column 1, so the position is
			// (-320 + 250, 115 - 250) = (-70, -135).
			int row = i % 2;
			int col = i / 2;
			Vector3 pos = new Vector3(START_POSITION.x + OFFSET.x * col, START_POSITION.y + OFFSET.y * row, 0f);
			CGame gameItem = GameController.ListGames[i];
			GameObject g = Utils.createGO(ResourceControllers.prefabGameItem, ListGameArea, new Vector3(1f, 1f, 1f), pos);
			GameItem item = g.GetComponent<GameItem>();
			// The id comes from the list index plus one, so index 0 maps to GameCode 1, and the
			// order of ListGames decides each tile's id.
			GameCode game_id = (GameCode)(i+1);
			EndCallback evt = delegate() {
				onGameItemClick(game_id);
			};
			if (!gameItem.Active) {
				evt = delegate() {
					PopupToast.Show(Config.GetText("TXT_GAME_IN_DEVERLOPING"));
				};
			}		
			item.init(gameItem, game_id, evt);
		}
	}
	/// <summary>
	/// The panel is not activated here; PanelMainControl switches it on when its tab is chosen.
	/// </summary>
	public void showMiniGame()
	{
		if(ListGameArea.gameObject.transform.childCount > 0)
			return;
		int index = 0;
		foreach(KeyValuePair<int, IGame> item in MiniGameManager.Instance.Games)
		{
			int row = index % 2;
			int col = index / 2;
			Vector3 pos = new Vector3(START_POSITION.x + OFFSET.x * col, START_POSITION.y + OFFSET.y * row, 0f);
			GameObject g = Utils.createGO(ResourceControllers.prefabGameItem, ListGameArea, new Vector3(1f, 1f, 1f), pos);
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
			gameItem.init(item.Value, evt, false);
			index++;
		}
	}
	void onGameItemClick(GameCode game_id)
	{
		// Asks for the board list with a fixed room type and money type, an empty string and -1.
		PopupLoading.Show(true);
		MessageSender.MBoardListRequest(game_id, RoomType.BINH_DAN, TypeMoney.Zen, string.Empty, -1);		
	}
}
