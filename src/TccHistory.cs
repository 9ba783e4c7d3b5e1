using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's Tom Cua Ca rounds in Gem (GET_HISTORY): rows of [turn, bet, won], one line each.
/// </summary>
public class TccHistory : MonoBehaviour
{
	public UITextList lstHistory;

	public void onTabZenClick() {
		PopupLoading.Show(false);
		MiniGameManager.SendMessage(new Dictionary<byte, object>() {
			{ PropertyCode.ParamGameCode, (int)GameCode.TOM_CUA_CA },
			{ PropertyCode.ParamOperation, OperationCode.GET_HISTORY },
			{ PropertyCode.ParamMoneyType, TypeMoney.Zen }
		});
	}

	public void show(object[][] data) {
		lstHistory.Clear();
		foreach (object[] row in data)
			lstHistory.Add(string.Format("#{0}  {1}  {2}", row[0], AppUtils.FormatMoney((long)row[1]), AppUtils.FormatMoney((long)row[2])));
	}
}
