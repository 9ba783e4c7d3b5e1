/*
 * Mini-game picker. Init activates the popup and, only when the grid has no children yet, adds one
 * icon per entry in MiniGameManager.Instance.Games plus four fixed icons that only show a toast.
 * Each icon's name carries a number, and SortListGame orders the grid by it.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using System.Text.RegularExpressions;

public class PopupMiniGame : PopupBase {

	public static PopupMiniGame instance;
	public UIGrid Grid;
	public UIScrollView Scroll;
	public GameObject MiniIcon;

	
	#region method
	public static void Show(){
		if (instance == null) {
			GameObject go = GameController.CreatePopup ("PopupMiniGame");
			instance = go.GetComponent<PopupMiniGame> ();
		}
		instance.Init ();
	}

	public void Init(){
		this.gameObject.SetActive (true);
		// Icons persist between openings, so later calls only reactivate the popup.
		if (Grid.gameObject.transform.childCount > 0)
			return;
        foreach(KeyValuePair<int,IGame> game in MiniGameManager.Instance.Games)
        {
            GameObject mini_icon_obj = NGUITools.AddChild(Grid.gameObject, MiniIcon);
            // The name is "game" plus Sort, so Sort 3 gives "game3", which SortListGame reads
            // back.
            mini_icon_obj.name = string.Format("{0}{1}", "game", game.Value.Sort);

            GameItem mini_icon = mini_icon_obj.GetComponent<GameItem>();
            GameCode game_id = (GameCode)game.Key;
            EndCallback click_callback = () =>
            {
                MiniGameManager.JoinGameRequest(game_id);
                this.gameObject.SetActive(false);
            };
            // A disabled game gets a toast callback in place of the join request.
            if(!game.Value.Enable)
            {
                click_callback = () =>
                {
                    PopupToast.Show(Config.GetText("TXT_GAME_IN_DEVERLOPING"));
                    this.gameObject.SetActive(false);
                };
            }
            IGame game_value = game.Value;
            // Writes the dictionary key into the IGame object as its Code.
            game_value.Code = (int)game_id;
            mini_icon.init(game_value, click_callback);
                
		}

        List<GameCode> ListCommingSoonGame = new List<GameCode>()
        {
            GameCode.MINI_POKER, GameCode.TOM_CUA_CA, GameCode.UP_DOWN, GameCode.LO_DE
        };

        for(int i=0;i< ListCommingSoonGame.Count; i++)
        {
            GameObject mini_icon_obj = NGUITools.AddChild(Grid.gameObject, MiniIcon);
            // Numbered from 100 upward, "game100" to "game103", so these sort after games whose
            // Sort is below 100.
            mini_icon_obj.name = string.Format("{0}{1}", "game", (100 + i));

            GameItem mini_icon = mini_icon_obj.GetComponent<GameItem>();
            GameCode game_id = ListCommingSoonGame[i];
            EndCallback click_callback = () =>
            {
                this.gameObject.SetActive(false);
                PopupToast.Show(Config.GetText("TXT_GAME_IN_DEVERLOPING"));
            };

            mini_icon.initFakeMiniGame(game_id, click_callback);
        }
		Grid.onCustomSort = SortListGame;
		Grid.Reposition ();
		Scroll.ResetPosition ();
	}

	/// <summary>
	/// Compares the first run of digits in each name: "game3" against "game100" gives 3 - 100 =
	/// -97, placing game3 first. A name without digits gives an empty match, which int.Parse
	/// rejects.
	/// </summary>
	public int SortListGame(Transform a, Transform b){		
		string SortA = a.gameObject.name;
		string SortB = b.gameObject.name;
        int number_a = int.Parse(Regex.Match(SortA, @"\d+").Value);
        int number_b = int.Parse(Regex.Match(SortB, @"\d+").Value);
        return number_a - number_b;
    }

    public void OnClose(){
		this.gameObject.SetActive (false);
	}
	#endregion
}
