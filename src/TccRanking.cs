/*
 * Asks MiniGameManager for the Tom Cua Ca Gem ranking and, when the rows arrive, rebuilds the grid
 * with one RankingItem per row.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Tom Cua Ca top winners in Gem (GET_RANKING): rows of [id, name, money].
/// </summary>
public class TccRanking : MonoBehaviour
{
	public GameObject RankingItemPrefab;
	public UIGrid Grid;

	public void onTabZenClick() {
		PopupLoading.Show(false);
		MiniGameManager.SendMessage(new Dictionary<byte, object>() {
			{ PropertyCode.ParamGameCode, (int)GameCode.TOM_CUA_CA },
			{ PropertyCode.ParamOperation, OperationCode.GET_RANKING },
			{ PropertyCode.ParamMoneyType, TypeMoney.Zen }
		});
	}

	public void show(object[][] data) {
		// Children are destroyed at once rather than at frame end, so Reposition lays out only the
		// new rows.
		Utils.cleanAllChildsImmediate(Grid.gameObject);
		for (int i = 0; i < data.Length; i++) {
			GameObject obj = NGUITools.AddChild(Grid.gameObject, RankingItemPrefab);
			obj.GetComponent<RankingItem>().SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
		}
		Grid.Reposition();
	}
}
