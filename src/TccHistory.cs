using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's Tom Cua Ca rounds (GET_HISTORY) by currency: rows of [turn, bet, won], one line each.
/// </summary>
public class TccHistory : MonoBehaviour
{
	public UITextList lstHistory;

	public void onTabZenClick()
	{
		request(TypeMoney.Zen);
	}


	void request(TypeMoney type)
	{
		PopupLoading.Show(false);
		MiniGameManager.SendMessage(new Dictionary<byte, object>() {
			{ PropertyCode.ParamGameCode, (int)GameCode.TOM_CUA_CA },
			{ PropertyCode.ParamOperation, OperationCode.GET_HISTORY },
			{ PropertyCode.ParamMoneyType, type }
		});
	}

	public void show(object[][] data)
	{
		lstHistory.Clear();
		foreach (object[] row in data)
			lstHistory.Add(string.Format("#{0}  {1}  {2}", row[0], AppUtils.FormatMoney((long)row[1]), AppUtils.FormatMoney((long)row[2])));
	}
}
