/*
 * Routes server operation responses to client-side handlers. parse drops any response whose
 * operation code is not MessageTag.DORROTEC_OPERATION_CODE, reads an integer tag through getTag,
 * and walks one if/else chain comparing it with MessageTag constants, so at most one branch runs
 * per response. A branch either passes the whole response to a handler on GameController, the
 * current board, a popup or a singleton client, or reads positional parameters (keys 1, 2 and 3)
 * itself and passes the values on. Many branches also hide the loading popup after their handler
 * runs. Tags that match no branch are ignored without logging beyond the initial tag line.
 */
using Assets.Kp.Shop;
using ExitGames.Client.Photon;
using LitJson;
using UnityEngine;

public class MessageParser
{
	/// <summary>
	/// Unboxes the tag parameter with a direct (int) cast, so the value must be a boxed int; a
	/// missing or differently typed value makes this throw instead of returning a default.
	/// </summary>
	public static int getTag(OperationResponse opRespond)
	{
		return (int)opRespond[MessageTag.DORROTEC_OPERATION_TAG];
	}

	public static void parse(OperationResponse operation_response)
	{
		if (operation_response.OperationCode != MessageTag.DORROTEC_OPERATION_CODE)
		{
			return;
		}
		int tag = MessageParser.getTag(operation_response);
		// This log runs for every matched operation code, unlike the per-branch logs below that
		// only print when NetworkController.Instance.isDebug is set.
		Debug.Log("tag:   " + tag);
		if (tag == MessageTag.S_OPEN_POPUP_LOGIN)
		{
			// The loading popup is hidden before the screen switch to LOGIN, which is called with
			// a null second argument.
			PopupLoading.Hide();
			GameController.Instance.setScreen(ScreenCode.LOGIN, null);
		}
		else if (tag == MessageTag.S_DATA_CONFIGS)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_DATA_CONFIGS");
			}
			GameController.onLoadDataConfigs(operation_response);
		}
		else if (tag == MessageTag.S_LOGIN_SUCCESS)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_LOGIN_SUCCESS");
			}
			// This second log is not gated on isDebug, so with debugging on the name is printed
			// twice.
			Debug.Log("S_LOGIN_SUCCESS");
			GameController.Instance.onLoginResponse(operation_response);
		}
		else if (tag == MessageTag.S_GAME_LIST)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_GAME_LIST");
			}
			GameController.Instance.onGameListResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_NOTIFICATION)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_NOTIFICATION");
			}
			PopupNotification.GotResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_BOARD_LIST)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_BOARD_LIST");
			}
			GameController.Instance.onBoardListResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_BOARD_INFOS_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_BOARD_INFOS_RESPONSE");
			}
			GameController.Instance.onBoardInfosResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_ANOTHER_PLAYER_JOIN_BOARD)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_ANOTHER_PLAYER_JOIN_BOARD");
			}
			// This and the other board branches call through GameController.CurrentBoard without a
			// null check.
			GameController.CurrentBoard.onAnotherPlayerJoinBoard(operation_response);
		}
		else if (tag == MessageTag.S_READY)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_READY");
			}
			// Key 1 holds the player index and key 2 the ready flag; each cast requires exactly
			// that boxed type.
			int index = (int)operation_response[1];
			bool is_ready = (bool)operation_response[2];
			GameController.CurrentBoard.onPlayerReady(index, is_ready);
		}
		else if (tag == MessageTag.S_START_GAME)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_START_GAME");
			}
			GameController.CurrentBoard.onStartGame(operation_response);
		}
		else if (tag == MessageTag.S_TURN)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TURN");
			}
			GameController.CurrentBoard.onTurn(operation_response);
		}
		else if (tag == MessageTag.UpdateMoneyPoker)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("UpdateMoneyPoker");
			}
			// Writes Zen and Gold directly, unlike S_UPDATE_BALANCE, which goes through
			// Mine.setBalance with a reason code; both read keys 1 and 2 and need them boxed as
			// long, so a boxed int would throw.
			Mine.Zen = (long)operation_response[1];
			Mine.Gold = (long)operation_response[2];
		}
		else if (tag == MessageTag.S_END_GAME)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_END_GAME");
			}
			GameController.CurrentBoard.onBaseEndGame(operation_response);
		}
		else if (tag == MessageTag.S_TOAST)
		{
			// The text is read before the debug check so the log line can include it.
			string text = (string)operation_response[1];
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TOAST " + text);
			}
			PopupLoading.Hide();
			PopupToast.Show(text);
		}
		else if (tag == MessageTag.S_CONFIRM)
		{
			string content = (string)operation_response[1];
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_CONFIRM " + content);
			}
			PopupLoading.Hide();
			// No callbacks are passed and the last argument is true; the S_MESSAGE branch below
			// passes false with a click callback.
			PopupConfirm.Show(content, null, null, true);
		}
		else if (tag == MessageTag.S_MESSAGE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_MESSAGE");
			}
			string content = (string)operation_response[1];
			// link stays string.Empty unless key 2 is present; the closure below captures it, so
			// the callback opens whatever value was chosen here.
			string link = string.Empty;
			if (operation_response.Parameters.ContainsKey(2))
			{
				link = (string)operation_response[2];
			}
			PopupLoading.Hide();
			PopupConfirm.Show(content, delegate()
			{
				Application.OpenURL(link);
			}, null, false);
		}
		else if (tag == MessageTag.S_EXIT_BOARD_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_EXIT_BOARD_RESPONSE");
			}
			GameController.CurrentBoard.onExitBoardResponse(operation_response);
		}
		else if (tag == MessageTag.S_ANOTHER_PLAYER_EXIT_BOARD)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_ANOTHER_PLAYER_EXIT_BOARD");
			}
			GameController.CurrentBoard.onAnotherPlayerExitBoard(operation_response);
		}
		else if (tag == MessageTag.S_SET_BOARD_OWNER)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_SET_BOARD_OWNER");
			}
			int index = (int)operation_response[1];
			GameController.CurrentBoard.onSetOwner(index, true);
		}
		else if (tag == MessageTag.S_BILLING_CARD_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_BILLING_CARD_RESPONSE");
			}
		}
		else if (tag == MessageTag.S_UPDATE_ROOM_STATUS)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_UPDATE_ROOM_STATUS");
			}
			GameController.Instance.onUpdateRoomStatus(operation_response);
		}
		else if (tag == MessageTag.S_UPDATE_BOARD_STATUS)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_UPDATE_BOARD_STATUS");
			}
			GameController.Instance.onUpdateBoardStatus(operation_response);
		}
		else if (tag == MessageTag.S_GET_PLAYER_TO_INVITE_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_GET_PLAYER_TO_INVITE_RESPONSE");
			}
			GameController.Instance.onGetPlayerToInviteResponse(operation_response);
		}
		else if (tag == MessageTag.S_INVITE_TO_PLAY)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_INVITE_TO_PLAY");
			}
			GameController.Instance.onInviteToPlay(operation_response);
		}
		else if (tag == MessageTag.S_QUICK_PLAY_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_QUICK_PLAY_RESPONSE");
			}
			GameController.Instance.onQuickPlayResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_CHANGE_BOARD_SETTING_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_CHANGE_BOARD_SETTING_RESPONSE");
			}
			GameController.CurrentBoard.onChangeBoardSettingResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_CHAT_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_CHAT_RESPONSE");
			}
			// Both chat branches read the message from key 2, not key 1.
			string message = (string)operation_response[2];
			GameController.Instance.onChatAllResponse(message);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_CHAT_LOBBY_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_CHAT_LOBBY_RESPONSE");
			}
			string message = (string)operation_response[2];
			GameController.Instance.onChatLobbyResponse(message);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_LOGOUT_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_LOGOUT_RESPONSE");
			}
			// The logout reply only disconnects from Photon; no local user data is cleared here,
			// unlike S_ANOTHER_LOGGED.
			PhotonNetwork.Disconnect();
		}
		else if (tag == MessageTag.S_UPDATE_USER_INFOS_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_UPDATE_USER_INFOS_RESPONSE");
			}
			GameController.Instance.onUpdateUserInfosResponse(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_UPDATE_BALANCE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_UPDATE_BALANCE");
			}
			// Key 1 and key 2 must be boxed long values and key 3 a boxed int reason code; all
			// three go to Mine.setBalance together.
			long zen = (long)operation_response[1];
			long gold = (long)operation_response[2];
			int reason = (int)operation_response[3];
			Mine.setBalance(zen, gold, reason);
		}
		else if (tag == MessageTag.S_PROMOTION_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_PROMOTION_RESPONSE");
			}
			GameController.Instance.onPromotionResponse(operation_response);
		}
		else if (tag == MessageTag.S_TOP_MESSAGE)
		{
			string text = (string)operation_response[1];
			int value_type = (int)operation_response[2];
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TOP_MESSAGE: " + text);
			}
		}
		else if (tag == MessageTag.S_TOP_BALANCE_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TOP_BALANCE_RESPONSE");
			}
			GameController.Instance.onTopBalanceResponse(operation_response);
		}
		else if (tag == MessageTag.S_TOP_ACHIEVEMENT_RESPONSE)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_TOP_ACHIEVEMENT_RESPONSE");
			}
			GameController.Instance.onTopAchievementResponse(operation_response);
		}
		else if (tag == MessageTag.S_SET_NAME)
		{
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log("S_SET_NAME");
			}
			GameController.Instance.onSetNameComplete(operation_response);
		}
		else if (tag == MessageTag.S_GOT_RANKING)
		{
			// From here on, branches pass the response on without any debug logging, except the
			// few that log unconditionally.
			Ranking.GetInstance().GotResponse(operation_response);
		}
		else if (tag == MessageTag.S_SHOPPING)
		{
			ShopClient.GetInstance().GotResponse(operation_response);
		}
		else if (tag == MessageTag.S_GOT_GIFT_EVENT)
		{
			GiftEventClient.GetInstance().GotResponse(operation_response);
		}
		else if (tag == MessageTag.S_CREATE_BOARD_RESPONSE)
		{
			PopupCreateBoard.UpdateBoard(operation_response);
			PopupLoading.Hide();
		}
		else if (tag == MessageTag.S_RESPONSE_LIST_ADVERTISEMENT)
		{
			GameController.Instance.onReceiveAds(operation_response);
		}
		else if (tag == MessageTag.S_RESPONSE_VALIDATE_GIFT_CODE)
		{
			GameController.Instance.onValidationGiftCode(operation_response);
		}
		else if (tag == MessageTag.S_RESPONSE_ONLINE_BONUS)
		{
			GameController.Instance.onResponseOnlineBonus(operation_response);
		}
		else if (tag == MessageTag.S_RESPONSE_ONLINE_DAY_BONUS)
		{
			GameController.Instance.onResponseOnlineDayBonus(operation_response);
		}
		else if (tag == MessageTag.S_WIN_JACKPOT)
		{
			GameController.Instance.winJackPot(operation_response);
		}
		else if (tag == MessageTag.S_ZEN_HISTORY_RESPONSE)
		{
			GameController.Instance.makeZenHistory(operation_response);
		}
		else if (tag == MessageTag.S_GOLD_HISTORY_RESPONSE)
		{
			GameController.Instance.makeGoldHistory(operation_response);
		}
		else if (tag == MessageTag.S_PHONE_CARD_HISTORY_RESPONE)
		{
			GameController.Instance.makeChangeCardHistory(operation_response);
		}
		else if (tag == MessageTag.S_UPDATE_TIME_MINI_GAME)
		{
			GameController.Instance.onTimePhienResponse(operation_response);
		}
		else if (tag == MessageTag.S_JP_HISTORY)
		{
			GameController.Instance.showJPHistory(operation_response);
		}
		else if (tag == MessageTag.S_ALLOW_BONUS)
		{
			GameController.Instance.showEffectReceiveBonus();
		}
		else if (tag == MessageTag.S_ANOTHER_LOGGED)
		{
			Debug.Log("S_ANOTHER_LOGGED");
			// Order here is flag first, then clear the local user data, then disconnect, so the
			// flag is already set when the disconnect happens.
			NetworkController.isLoggedByAnother = true;
			Mine.clearUserInfor();
			PhotonNetwork.Disconnect();
		}
		else if (tag == MessageTag.S_RESPONSE_LIST_MAIL_BOX)
		{
			// These log calls ignore isDebug and always print.
			Debug.Log("S_RESPONSE_LIST_MAIL_BOX");
			GameController.Instance.loadMail(operation_response);
		}
		else if (tag == MessageTag.S_SEND_MAIL_BOX)
		{
			Debug.Log("S_SEND_MAIL_BOX");
			GameController.Instance.receiveMail(operation_response);
		}
		else if (tag == MessageTag.S_JACKPOT_INFO)
		{
			Debug.Log("S_JACKPOT_INFO");
			GameController.Instance.OnJackPotInfo(operation_response);
		}
		else if (tag == MessageTag.S_ROLL_WHEEL_RES)
		{
			Debug.Log("S_ROLL_WHEEL_RES");
			// Keys 1, 2 and 3 must each be boxed ints and are passed to rollWheel in that order.
			int time = (int)operation_response[1];
			int index = (int)operation_response[2];
			int value = (int)operation_response[3];
			PanelGeneral.Instance.rollWheel(time, index, value);
		}
	}
}
