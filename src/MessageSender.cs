/*
 * Builds client-to-server requests. Each static method packs its arguments into a dictionary keyed
 * by small byte numbers, then gives it and a MessageTag to NetworkController.sendMessage, which
 * adds the tag entry and sends it as one Photon custom operation. The byte keys are positions the
 * server reads, so their numbers and the value types stored under them must match what the server
 * expects. Methods return at once; replies arrive separately through
 * NetworkManager.OnOperationResponse. A few calls first change local state, such as the login
 * flags or a loading popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MessageSender : MonoBehaviour {
	/// <summary>
	/// The card type enum is stored as is at key 1, with the code at 2 and the serial at 3.
	/// </summary>
	public static void MChargeCard (VippayCard_CardInfo.CardType type, string code, string serial) {
		Debug.Log ("M_CHARGE_CARD");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		msg [1] = type;
		msg [2] = code;
		msg [3] = serial;
		NetworkController.sendMessage (MessageTag.M_CHARGE_CARD, msg);
	}

	public static void MTranferZen(TransferZenItem item){
		Debug.Log("M_TRANFER_ZEN");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		// The item is serialized to one JSON string with LitJson, not sent as separate keys.
		msg [1] = JsonMapper.ToJson (item);
		NetworkController.sendMessage(MessageTag.M_TRANFER_ZEN, msg );
	}

	public static void MCashOut(CashOutItem item){
		Debug.Log("M_CASH_OUT");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg [1] = JsonMapper.ToJson (item);
		// Like the transfer, the item goes as JSON; the device OS from GameController is added at
		// key 2.
		msg [2] = GameController.getDeviceOs ();
		NetworkController.sendMessage(MessageTag.M_CASH_OUT, msg );
	}

	public static void MAvatar(byte[] pngData){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		// The image bytes are sent unchanged at key 1.
		msg [1] = pngData;
		NetworkController.sendMessage(MessageTag.M_AVATAR, msg );
	}

	public static void MChat(String chatText){
		// chatText must not be null, because Trim is called on it.
		chatText = chatText.Trim ();
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg [1] = chatText;
		NetworkController.sendMessage(MessageTag.M_CHAT, msg );
	}

	public static void MChatLobby(CurrentStateChat status, String chatText){
		chatText = chatText.Trim ();
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		// Key 1 carries the chat state and key 2 the trimmed text.
		msg [1] = status;
		msg [2] = chatText;
		NetworkController.sendMessage(MessageTag.M_CHAT_LOBBY, msg );
	}

	public static void MLogin(LoginType login_type, String username, String display_name, String facebook_id, String password, String version, String os, 
		string device_id, string device_model, int cp_id){
		Debug.Log("M_LOGIN");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = login_type;
		msg[2] = username;
		// For NORMAL logins the Utils.Md5 result of password followed by username is sent, so
		// password "abc" and user "u1" hash "abcu1"; other login types pass the password through
		// unchanged.
		msg[3] =  (login_type == LoginType.NORMAL) ? Utils.Md5(password + username) : password;
		msg[4] = version;
		msg[5] = os;
		msg[6] = device_id;
		msg[7] = device_model;
		msg[8] = cp_id;
		msg[9] = GameController.DataConfigLoaded;
		msg[10] = display_name;
		msg[11] = facebook_id;
		// Key 79 carries GameController.Instance.CPId beside the cp_id argument at key 8;
		// MRegister fills the same key.
		msg[79] = GameController.Instance.CPId;
		NetworkController.sendMessage(MessageTag.M_LOGIN, msg );
	}

	public static void MLogout(bool is_logout_sdk = true){
		// Setting IsLogout before sending makes a later status change in
		// NetworkManager.OnStatusChanged show the login screen instead of reconnecting.
		GameController.IsLogout = true;
		GameController.IsLogin = false;
		Mine.clearUserInfor ();
		GameController.IsLogin = false;
		// Stored as the string "false", not as a bool.
		PlayerPrefs.SetString("SavePassword","false");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		NetworkController.sendMessage(MessageTag.M_LOGOUT, msg );
	}

	public static void MRegister(Dictionary<byte, object> msgData){
		// Callers build the whole register payload; only key 79 is filled here, overwriting any
		// value already at that key.
		msgData [79] = GameController.Instance.CPId;
		NetworkController.sendMessage(MessageTag.M_REGISTER, msgData );
	}

	public static void MGameListRequest(){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		NetworkController.sendMessage(MessageTag.M_GAME_LIST_REQ, msg );
	}

	public static void MBoardListRequest(GameCode game_id, RoomType roomId, TypeMoney moneyCode, string IdOrName = "", int board_value = -1){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = game_id;
		msg[2] = roomId;
		msg[3] = moneyCode;
		msg[4] = IdOrName;
		// By default an empty IdOrName and -1 for board_value are sent.
		msg [5] = board_value;
		NetworkController.sendMessage(MessageTag.M_BOARD_LIST_REQUEST, msg );
	}

	public static void MCreateBoard(String name, TypeMoney moneyCode, long value, TypeBoard type){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = name;
		msg[2] = moneyCode;
		// The bet value is a long at key 3, so it is not narrowed to int.
		msg[3] = value;
		msg[4] = type;
		NetworkController.sendMessage(MessageTag.M_CREATE_BOARD_REQUEST, msg );
	}

	public static void MJoinBoard(long tableId, string passBoard = ""){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = tableId;
		// An empty string goes at key 2 when no password is given.
		msg[2] = passBoard;
		NetworkController.sendMessage(MessageTag.M_JOIN_BOARD_REQUEST, msg );
	}

	public static void MReady(bool ready){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = ready;
		NetworkController.sendMessage(MessageTag.M_PLAYER_READY, msg );
	}

	public static void MExitBoardRequest(bool show_loading = true, bool is_idle = false){
		// Passing false for show_loading skips the popup; is_idle goes at key 1.
		if (show_loading) {
			PopupLoading.Show (true);
		}
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = is_idle;
		NetworkController.sendMessage(MessageTag.M_EXIT_BOARD_REQUEST, msg );
	}

	public static void MTurn(System.Collections.Generic.Dictionary<byte, object> msgData){
		// The caller's dictionary is sent as is, and sendMessage writes the tag key into that same
		// object.
		NetworkController.sendMessage(MessageTag.M_TURN, msgData );
	}

	/********** INVITE TO PLAY ************/
	public static void MGetPlayerToInvite(InviteToPlayType invite_type){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = invite_type;
		NetworkController.sendMessage(MessageTag.M_GET_PLAYERS_TO_INVITE, msg );
	}

	public static void MInviteToPlay(object invite_ids){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		// invite_ids is typed object and sent without conversion, so it must be a type Photon can
		// serialize.
		msg[1] = invite_ids;
		NetworkController.sendMessage(MessageTag.M_INVITE_TO_PLAY, msg );
	}

	public static void MAcceptInviteToPlay(GameCode game_id, RoomType room_id, long board_id){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = game_id;
		msg[2] = room_id;
		msg[3] = board_id;
		NetworkController.sendMessage(MessageTag.M_ACCEPT_INVITE_TO_PLAY, msg );
	}

	public static void MQuickPlay(){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		NetworkController.sendMessage(MessageTag.M_QUICK_PLAY, msg );
	}

	public static void MKickPlayerOutBoard(int player_id){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = player_id;
		NetworkController.sendMessage(MessageTag.M_KICK_PLAYER_OUT_BOARD, msg );
	}

	public static void MUpdateAlowInvitePlay(bool alow){
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = alow;
		NetworkController.sendMessage(MessageTag.M_UPDATE_ALOW_INVITE_PLAY, msg );
	}

	/******** NOTIFICATION *********/
	public static void MNotificationRegister(PlatformCode platform, string reg_Id)
	{
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		// The platform is cast to int here, while other enums in this class are stored as enum
		// values.
		msg[1] = (int)platform;
		msg[2] = reg_Id;
		NetworkController.sendMessage(MessageTag.M_NOTIFICATION_REGISTER, msg );
	}

	//friend

	public static void MAddFriend(int user_id){
		Debug.Log("M_ADD_FRIEND");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = user_id;
		NetworkController.sendMessage(MessageTag.M_ADD_FRIEND, msg );
	}

	public static void MAcceptOrDenyFriend(int friend_id, bool status){
		Debug.Log("M_ACCEPT_OR_DENY_FRIEND");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		// Status is at key 1 and friend_id at key 2, the reverse of the parameter order.
		msg[1] = status;
		msg[2] = friend_id;
		NetworkController.sendMessage(MessageTag.M_ACCEPT_OR_DENY_FRIEND, msg );
	}

	//mail box

	public static void MSendMailBox(int friend_id, string content){
		Debug.Log("M_SEND_MAIL_BOX");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		msg[1] = friend_id;
		msg[2] = content;
		NetworkController.sendMessage(MessageTag.M_SEND_MAIL_BOX, msg );
	}

	public static void MGetListMails()
	{
		Debug.Log ("M_GET_LIST_MAIL_BOX");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		NetworkController.sendMessage (MessageTag.M_GET_LIST_MAIL_BOX, msg);
	}

	public static void MReadMail(int maildId)
	{
		Debug.Log ("M_READ_MAIL");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		msg[1] = maildId;
		NetworkController.sendMessage (MessageTag.M_READ_MAIL, msg);
	}

	public static void MDeleteMail(int maildId)
	{
		Debug.Log ("M_DELETE_MAIL");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		msg[1] = maildId;
		NetworkController.sendMessage (MessageTag.M_DELETE_MAIL, msg);
	}

	//advertisement
	public static void MGetListAdvertisement()
	{
		Debug.Log ("M_GET_LIST_ADVERTISEMENT");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		NetworkController.sendMessage (MessageTag.M_GET_LIST_ADVERTISEMENT, msg);
	}
	//gift code

	public static void MSendGiftCode(string code)
	{
		Debug.Log ("M_SEND_GIFT_CODE");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		msg [1] = code;
		NetworkController.sendMessage (MessageTag.M_SEND_GIFT_CODE, msg);
	}

	//online reward

	public static void MGetOnlineBonus()
	{
		Debug.Log ("M_GET_ONLINE_BONUS");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		NetworkController.sendMessage (MessageTag.M_GET_ONLINE_BONUS, msg);
	}

	public static void MUseOnlineBonus(int logCode)
	{
		Debug.Log ("M_USE_ONLINE_BONUS");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		msg [1] = logCode;
		NetworkController.sendMessage (MessageTag.M_USE_ONLINE_BONUS, msg);
	}

	//day reward

	public static void MGetOnlineDayBonus(){
		Debug.Log("M_GET_ONLINE_DAY_BONUS");
		// An empty dictionary is passed; sendMessage still adds the tag key.
		NetworkController.sendMessage(MessageTag.M_GET_ONLINE_DAY_BONUS, new Dictionary<byte, object> { });
	}

	public static void MUseOnlineDayBonus(int logCode){
		Debug.Log("M_USE_ONLINE_DAY_BONUS");
		NetworkController.sendMessage(MessageTag.M_USE_ONLINE_DAY_BONUS, new Dictionary<byte,object>{{1,logCode}});
	}

	//history payment

	public static void MPaymentHistoryRequest(int index_tab, int page = 1, int limit = 10){
		Debug.Log("M_PAYMENT_HISTORY_REQUEST");
		// Key 1 is page, 2 is limit and 3 is index_tab, not the parameter order; the defaults ask
		// for page 1 with 10 entries.
		NetworkController.sendMessage(MessageTag.M_PAYMENT_HISTORY_REQUEST, new Dictionary<byte, object>{{1,page},{2,limit},{3, index_tab}});
	}
	public static void MJPHistory(TypeMoney type_money)
	{
		Debug.Log ("M_JP_HISTORY");
		NetworkController.sendMessage (MessageTag.M_JP_HISTORY, new Dictionary<byte,object>
			{ 
				{1, type_money}
			});
	}

	/// <summary>
	/// Same jackpot history request as above, with the game added at key 2.
	/// </summary>
	public static void MJPHistory(TypeMoney type_money, GameCode game)
	{
		Debug.Log ("M_JP_HISTORY");
		NetworkController.sendMessage (MessageTag.M_JP_HISTORY, new Dictionary<byte,object>
			{ 
				{1, type_money}, 
				{2, game},
			});
	}

	public static void MChangePass(string oldPass, string newPass, string rePass)
	{
		Debug.Log ("M_CHANGE_PASS");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		// The three strings are sent unchanged at keys 1 to 3.
		msg [1] = oldPass;
		msg [2] = newPass;
		msg [3] = rePass;
		NetworkController.sendMessage (MessageTag.M_CHANGE_PASS, msg);
	}

	public static void MUpdatePhone(string number){
		Debug.Log ("M_UPDATE_PHONE");
		Dictionary<byte, object> msg = new Dictionary<byte, object> ();
		// Uses the general user-info update tag: key 1 names the field and key 2 holds its new
		// value.
		msg [1] = "PhoneNumber";
		msg [2] = number;
		NetworkController.sendMessage (MessageTag.M_UPDATE_USER_INFOS, msg);
	}

	// Iap Validation
	public static void MIapValidation(string type, string receipt, string price, string orderId) {
		Debug.Log("M_IAP_VALIDATION");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();

		// All four purchase fields, price included, are sent as strings.
		msg [1] = type;
		msg [2] = receipt;
		msg [3] = price;
		msg [4] = orderId;
		NetworkController.sendMessage (MessageTag.M_IAP_VALIDATION, msg);
	}

	// Roll Wheel Request 
	public static void MRollWheel(){
		Debug.Log("M_ROLL_WHEEL_REQ");
		Dictionary<byte, object> msg = new Dictionary<byte, object>();
		NetworkController.sendMessage(MessageTag.M_ROLL_WHEEL_REQ, msg);
	}
}
