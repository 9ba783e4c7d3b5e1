using Assets.Kp.Shop;
using ExitGames.Client.Photon;
using LitJson;
using UnityEngine;

public class MessageParser
{
	/// <summary>
	/// Parameter 100 holds the tag; the cast throws if it is missing or not an int.
	/// </summary>
	public static int getTag(OperationResponse opRespond)
	{
		return (int)opRespond[100];
	}

	public static void parse(OperationResponse operation_response)
	{
		// Only operation code 200 carries tagged replies; everything else is ignored here.
		if (operation_response.OperationCode != 200)
		{
			return;
		}
		int tag = MessageParser.getTag(operation_response);
		Debug.Log("tag:   " + tag);
		// This drops back to the login screen with no disconnect.
		if (tag == 427)
		{
			PopupLoading.Hide();
			GameController.Instance.setScreen(ScreenCode.LOGIN, null);
		}
		else if (tag == 209)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_DATA_CONFIGS");
			}
			GameController.onLoadDataConfigs(operation_response);
		}
		else if (tag == 201)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_LOGIN_SUCCESS");
			}
			Debug.Log("S_LOGIN_SUCCESS");
			GameController.Instance.onLoginResponse(operation_response);
		}
		else if (tag == 204)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_GAME_LIST");
			}
			GameController.Instance.onGameListResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == 410)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_NOTIFICATION");
			}
			PopupNotification.GotResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == 203)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_BOARD_LIST");
			}
			GameController.Instance.onBoardListResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == 206)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_BOARD_INFOS_RESPONSE");
			}
			GameController.Instance.onBoardInfosResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == 207)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_ANOTHER_PLAYER_JOIN_BOARD");
			}
			GameController.CurrentBoard.onAnotherPlayerJoinBoard(operation_response);
		}
		else if (tag == 208)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_READY");
			}
			// Parameter 1 is the seat index and 2 the ready flag; the casts throw if the types
			// differ.
			int index = (int)operation_response[1];
			bool is_ready = (bool)operation_response[2];
			GameController.CurrentBoard.onPlayerReady(index, is_ready);
		}
		else if (tag == 215)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_START_GAME");
			}
			GameController.CurrentBoard.onStartGame(operation_response);
		}
		else if (tag == 210)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TURN");
			}
			GameController.CurrentBoard.onTurn(operation_response);
		}
		else if (tag == 600)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("UpdateMoneyPoker");
			}
			// Both balances are set directly, unlike tag 214 which goes through Mine.setBalance
			// with a reason.
			Mine.Zen = (long)operation_response[1];
			Mine.Gold = (long)operation_response[2];
		}
		else if (tag == 216)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_END_GAME");
			}
			GameController.CurrentBoard.onBaseEndGame(operation_response);
		}
		else if (tag == 222)
		{
			string text = (string)operation_response[1];
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TOAST " + text);
			}
			PopupLoading.Hide();
			PopupToast.Show(text);
		}
		else if (tag == 405)
		{
			string content = (string)operation_response[1];
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_CONFIRM " + content);
			}
			PopupLoading.Hide();
			PopupConfirm.Show(content, null, null, true);
		}
		else if (tag == 213)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_MESSAGE");
			}
			string content2 = (string)operation_response[1];
			string link = string.Empty;
			// The link is optional; without it an empty string is passed to OpenURL when the
			// dialog is confirmed.
			if (operation_response.Parameters.ContainsKey(2))
			{
				link = (string)operation_response[2];
			}
			PopupLoading.Hide();
			// The lambda captures link, so the value at confirm time is what this reply set.
			PopupConfirm.Show(content2, delegate()
			{
				Application.OpenURL(link);
			}, null, false);
		}
		else if (tag == 221)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_EXIT_BOARD_RESPONSE");
			}
			GameController.CurrentBoard.onExitBoardResponse(operation_response);
		}
		else if (tag == 223)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_ANOTHER_PLAYER_EXIT_BOARD");
			}
			GameController.CurrentBoard.onAnotherPlayerExitBoard(operation_response);
		}
		else if (tag == 225)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_SET_BOARD_OWNER");
			}
			int index2 = (int)operation_response[1];
			GameController.CurrentBoard.onSetOwner(index2, true);
		}
		else if (tag == 220)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_BILLING_CARD_RESPONSE");
			}
		}
		else if (tag == 236)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_UPDATE_ROOM_STATUS");
			}
			GameController.Instance.onUpdateRoomStatus(operation_response);
		}
		else if (tag == 235)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_UPDATE_BOARD_STATUS");
			}
			GameController.Instance.onUpdateBoardStatus(operation_response);
		}
		else if (tag == 226)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_GET_PLAYER_TO_INVITE_RESPONSE");
			}
			GameController.Instance.onGetPlayerToInviteResponse(operation_response);
		}
		else if (tag == 227)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_INVITE_TO_PLAY");
			}
			GameController.Instance.onInviteToPlay(operation_response);
		}
		else if (tag == 229)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_QUICK_PLAY_RESPONSE");
			}
			GameController.Instance.onQuickPlayResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == 230)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_CHANGE_BOARD_SETTING_RESPONSE");
			}
			GameController.CurrentBoard.onChangeBoardSettingResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == 243)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_CHAT_RESPONSE");
			}
			string message = (string)operation_response[2];
			GameController.Instance.onChatAllResponse(message);
			PopupLoading.Hide();
		}
		else if (tag == 242)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_CHAT_LOBBY_RESPONSE");
			}
			string message2 = (string)operation_response[2];
			GameController.Instance.onChatLobbyResponse(message2);
			PopupLoading.Hide();
		}
		else if (tag == 233)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_LOGOUT_RESPONSE");
			}
			// A logout reply only disconnects; any later screen change is left to the disconnect
			// handling.
			PhotonNetwork.Disconnect();
		}
		else if (tag == 244)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_UPDATE_USER_INFOS_RESPONSE");
			}
			GameController.Instance.onUpdateUserInfosResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == 214)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_UPDATE_BALANCE");
			}
			long zen = (long)operation_response[1];
			long gold = (long)operation_response[2];
			int reason = (int)operation_response[3];
			Mine.setBalance(zen, gold, reason);
		}
		else if (tag == 234)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_PROMOTION_RESPONSE");
			}
			GameController.Instance.onPromotionResponse(operation_response);
		}
		else if (tag == 238)
		{
			string text2 = (string)operation_response[1];
			int value_type = (int)operation_response[2];
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TOP_MESSAGE: " + text2);
			}
		}
		else if (tag == 217)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TOP_BALANCE_RESPONSE");
			}
			GameController.Instance.onTopBalanceResponse(operation_response);
		}
		else if (tag == 218)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TOP_ACHIEVEMENT_RESPONSE");
			}
			GameController.Instance.onTopAchievementResponse(operation_response);
		}
		else if (tag == 254)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_SET_NAME");
			}
			GameController.Instance.onSetNameComplete(operation_response);
		}
		else if (tag == 402)
		{
			Ranking.GetInstance().GotResponse(operation_response);
		}
		else if (tag == 404)
		{
			ShopClient.GetInstance().GotResponse(operation_response);
		}
		else if (tag == 406)
		{
			GiftEventClient.GetInstance().GotResponse(operation_response);
		}
		else if (tag == 205)
		{
			PopupCreateBoard.UpdateBoard(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == 417)
		{
			GameController.Instance.onReceiveAds(operation_response);
		}
		else if (tag == 418)
		{
			GameController.Instance.onValidationGiftCode(operation_response);
		}
		else if (tag == 420)
		{
			GameController.Instance.onResponseOnlineBonus(operation_response);
		}
		else if (tag == 422)
		{
			GameController.Instance.onResponseOnlineDayBonus(operation_response);
		}
		else if (tag == 424)
		{
			GameController.Instance.winJackPot(operation_response);
		}
		else if (tag == 700)
		{
			GameController.Instance.makeZenHistory(operation_response);
		}
		else if (tag == 701)
		{
			GameController.Instance.makeGoldHistory(operation_response);
		}
		else if (tag == 702)
		{
			GameController.Instance.makeChangeCardHistory(operation_response);
		}
		else if (tag == 425)
		{
			GameController.Instance.onTimePhienResponse(operation_response);
		}
		else if (tag == 426)
		{
			GameController.Instance.showJPHistory(operation_response);
		}
		else if (tag == 429)
		{
			GameController.Instance.showEffectReceiveBonus();
		}
		else if (tag == 431)
		{
			Debug.Log("S_ANOTHER_LOGGED");
			// The flag is set before disconnecting so the disconnect handling can tell this case
			// from an ordinary drop.
			NetworkController.isLoggedByAnother = true;
			// User data is cleared before disconnecting, so nothing from this session survives the
			// drop.
			Mine.clearUserInfor();
			PhotonNetwork.Disconnect();
		}
		else if (tag == 415)
		{
			Debug.Log("S_RESPONSE_LIST_MAIL_BOX");
			GameController.Instance.loadMail(operation_response);
		}
		else if (tag == 413)
		{
			Debug.Log("S_SEND_MAIL_BOX");
			GameController.Instance.receiveMail(operation_response);
		}
		else if (tag == 501)
		{
			Debug.Log("S_JACKPOT_INFO");
			GameController.Instance.OnJackPotInfo(operation_response);
		}
		else if (tag == 502)
		{
			Debug.Log("S_ROLL_WHEEL_RES");
			// The three ints are passed in the order the server sent them; swapping parameter keys
			// would mix up the wheel values.
			int ZRollWheel = (int)operation_response[1];
			int ZRando = (int)operation_response[2];
			int ZNoHu = (int)operation_response[3];
			PanelGeneral.Instance.rollWheel(ZRollWheel, ZRando, ZNoHu);
		}
	}
}
