/*
 * Builds and drives the home panel. It fills one grid with a tile for each main game and each mini
 * game, orders the tiles by the number in their names, and sends a tile click either to a
 * board-list request or to a mini-game join. It also toggles the gift glow, the new-mail badge and
 * the lucky-wheel panel, and forwards chat text. Awake sets the static Instance and creates both
 * tile lists, so it must run before showListGame.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class PanelGeneral : MonoBehaviour {
	public static PanelGeneral Instance;
	public UISprite MarkNewMail;
	public UIGrid Grid;
	public UIScrollView ScrollView;
	public GameObject GameItemObj;
	/// <summary>
	/// Light of Gift Button
	/// </summary>
	public GameObject LightEffect;
	public PopupChatAll chatPopup;

	public GameObject pnLuckyWheel;
	public SpinWheel Wheel;
	public WheelTimer WheelTimer;
	public GameObject btnWheel;
	/// <summary>
	/// Filled by showListGame; onMainGameItemClick sends nothing while this list is empty.
	/// </summary>
	private List<GameObject> MainGamesList;
	private List<GameObject> MiniGamesList;
	void Awake() {
		Instance = this;
		MiniGamesList = new List<GameObject>();
		MainGamesList = new List<GameObject>();
	}
	public void onEventClick() {
		if(GameController.IsLogin) {
			PopupEvent.Open();
		}
		else {
			GameController.Instance.setScreen(ScreenCode.LOGIN);
		}
	}
	/// <summary>
	/// Logged-out users go to the login screen; when CANT_GIFT is false a coming-soon toast shows
	/// and the gift popup stays closed.
	/// </summary>
	public void onGiftClick() {
		if(GameController.IsLogin) {
			if(!GameController.CANT_GIFT) {
				PopupToast.Show(Localization.Get("comming_soon"));
				return;
			}
			PopupGift.Show(true);
		}
		else {
			GameController.Instance.setScreen(ScreenCode.LOGIN);
		}
	}
	/// <summary>
	/// Cho phép nhận thưởng
	/// </summary>
	public void showAllowBonus() {
        // The glow only turns on while the gift popup is closed and the effect object is assigned.
        if (!PopupGift.isActiveSelf && LightEffect != null)
        {
			LightEffect.SetActive(true);
		}
	}
	/// <summary>
	/// No allow the bonus to a selected object "Gift"
	/// </summary>
	public void hideAllowBonus() {
		LightEffect.SetActive(false);
	}
	private void onMainGameItemClick(GameCode game_id) 
	{
		if (MainGamesList == null || MainGamesList.Count == 0) return;
		PopupLoading.Show(true);
		MessageSender.MBoardListRequest(game_id, RoomType.BINH_DAN, TypeMoney.Zen, string.Empty, -1);
	}
	public void showListGame() {
		// Any existing child means the grid was already built, so repeated calls add no duplicate
		// tiles and keep the first layout.
		if(Grid.gameObject.transform.childCount > 0)
			return;
		for(int i = 0; i < GameController.ListGames.Count; i++) {
			CGame gameItem = GameController.ListGames[i];
            GameObject g = NGUITools.AddChild(Grid.gameObject, GameItemObj);
			// The Sort value is embedded in the name, e.g. Sort 7 gives "game7", which
			// SortListGame reads back.
			g.name = string.Format("{0}{1}", "game", gameItem.Sort.ToString());
			GameItem item = g.GetComponent<GameItem>();
			GameCode game_id = gameItem.Id;
			// game_id is a fresh local each iteration, so each closure keeps its own id instead of
			// sharing loop state.
			EndCallback evt = delegate() {
				onMainGameItemClick(game_id);
			};
			if (!gameItem.Active) {
				evt = delegate() {
					PopupToast.Show(Config.GetText("TXT_GAME_IN_DEVERLOPING"));
				};
			}			                
			item.init(gameItem, game_id, evt);
			MainGamesList.Add(g);
		}
		// Mini games join the same grid, so their Sort values decide where they fall among the
		// main games after sorting.
		foreach(KeyValuePair<int, Photon.LoadBalancing.KpServer.BaseMiniGame.Games.IGame> item in MiniGameManager.Instance.Games) {
			GameObject g = NGUITools.AddChild(Grid.gameObject, GameItemObj);
			g.name = string.Format("{0}{1}", "game", item.Value.Sort.ToString());	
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
			// Stores the key as the game's Code, the value PanelMiniGame.showBoard matches boards
			// on.
			item.Value.Code = (int)game_id;
			gameItem.init(item.Value, evt, false);
			MiniGamesList.Add(g);
		}
		// The custom sort must be set before Reposition so the layout uses it.
		Grid.onCustomSort = SortListGame;
		Grid.Reposition();
		ScrollView.ResetPosition();
	}
    /// <summary>
    /// Compares the first run of digits in each name as an integer: "game12" against "game3" gives
    /// 12 - 3 = 9, so game3 comes first, unlike a string compare. A name with no digits makes
    /// int.Parse throw.
    /// </summary>
    public int SortListGame(Transform a, Transform b)
    { 
        //asumming format of name =game[x]
        string nameA = a.gameObject.name;
        string nameB = b.gameObject.name;
        int game_sortA = int.Parse(System.Text.RegularExpressions.Regex.Match(nameA, @"\d+").Value);
        int game_sortB = int.Parse(System.Text.RegularExpressions.Regex.Match(nameB, @"\d+").Value);
        return game_sortA - game_sortB;
    }
	
	public void show() {
		gameObject.SetActive(true);		
		// The wheel panel is closed on every show, and its button is only visible while a spin is
		// still available.
		pnLuckyWheel.SetActive(false);
		btnWheel.SetActive(GameController.IsLuckyWheelActive);
	}
	public void showMark(int number) {		
		MarkNewMail.gameObject.SetActive(true);		
		MarkNewMail.GetComponentInChildren<UILabel>().text = number + string.Empty;
			
	}
	public void hideMark() {		
		MarkNewMail.gameObject.SetActive(false);	
		// Hiding the badge also resets the controller's mail count to zero.
		GameController.Instance.CountMail = 0;		
		MarkNewMail.GetComponentInChildren<UILabel>().text = "0";
	}
	public void ShowChatText(string message) {  
		chatPopup.setTextChatWhenInvisible(message);      
		chatPopup.OnShowText(message);
	}  
	public void showLuckyWheel() {
		// With no spins left, a toast replaces the wheel.
		if(GameController.IsLuckyWheelActive) {
			pnLuckyWheel.SetActive(true);
			Wheel.Init();		
		}
		else {
			PopupToast.Show("Bạn đã sử dụng hết lượt quay hôm nay");
		}
	}
	public void hideLuckyWheel() {
		pnLuckyWheel.SetActive(false);
		btnWheel.SetActive(GameController.IsLuckyWheelActive);
	}
	public void rollWheel(int time, int index, int value)
	{
		// The loading popup is always hidden, but the spin result is dropped if the wheel panel
		// was closed in the meantime.
		PopupLoading.Hide();
		if(pnLuckyWheel.gameObject.activeSelf) {
			Wheel.RollSuccess(time, index, value);
		}
	}
}
