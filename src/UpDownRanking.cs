/*
 * Opens the Up/Down ranking on the chosen tab and requests that currency's ranking through
 * UpDownNetwork. The reply's JSON rows then rebuild the grid, ranked in their order.
 */
using Photon.LoadBalancing.KpServer.Games;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// The Up/Down top winners by currency (getRanking): rows of name and amount.
/// </summary>
public class UpDownRanking : MonoBehaviour
{
	public UIButton TabZen;
	public UIButton TabGold;
	public GameObject RankingItemPrefab;
	public UIGrid Grid;

	public void show(int tab_index)
	{
		gameObject.SetActive(true);
		// Tab 0 means Gem, and any other index means Gold.
		bool zen = tab_index == 0;
		TabZen.isEnabled = !zen;
		TabGold.isEnabled = zen;
		UpDownNetwork.SendResquest(new RequestBase() { Data = {
			["codeRun"] = "getRanking",
			["moneyType"] = new JSONData((int)(zen ? TypeMoney.Zen : TypeMoney.Gold))
		}});
		PopupLoading.Show(false);
	}



	public void GotResponse(ResponseBase response)
	{
		PopupLoading.Hide();
		Utils.cleanAllChildsImmediate(Grid.gameObject);
		JSONArray data = response.Data["data"].AsArray;
		for (int i = 0; i < data.Count; i++) {
			GameObject obj = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
			// The rank is the row index plus one. The amount must be present and all digits, since
			// long.Parse throws otherwise.
			obj.GetComponent<RankingItem>().SetContent(i + 1, data[i]["userName"], long.Parse(data[i]["amount"]));
		}
		Grid.Reposition();
	}
}
