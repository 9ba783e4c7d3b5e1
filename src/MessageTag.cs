/// <summary>
/// Constants that number the messages exchanged with the server. Five byte constants hold codes
/// from 100 to 200. The rest are ints grouped by prefix: M_ values span 100–144 and 300–432, S_
/// values 200–254 and 300–503, two A_ values sit at 145 and 146, and unprefixed ones at 600–601 and
/// 700–702. Several values repeat between groups, so a tag's meaning depends on which group it is
/// read against.
/// </summary>
public static class MessageTag
{
    /// <summary>
    /// These are bytes, unlike the int tags, yet their values 200 and 100 coincide with S_REPORT
    /// and M_REGISTER, which a comparison on value alone would not tell apart.
    /// </summary>
    public const byte DORROTEC_OPERATION_CODE = 200;
    public const byte DORROTEC_OPERATION_TAG = 100;

    /// <summary>
    /// The first M_ block runs from 100 to 144 and skips 136 and 140.
    /// </summary>
    public const int M_REGISTER = 100;
    public const int M_LOGIN = 101;
    public const int M_GET_SERVER_LIST = 102;
    public const int M_ROOM_LIST_REQ = 103;
    public const int M_BOARD_LIST_REQUEST = 104;
    public const int M_GAME_LIST_REQ = 105;
    public const int M_CREATE_BOARD_REQUEST = 106;
    public const int M_JOIN_BOARD_REQUEST = 107;
    public const int M_PLAYER_READY = 108;
    public const int M_PING_REQ = 109;
    public const int M_TURN = 110;
    public const int M_EXIT_BOARD_REQUEST = 111;
    public const int M_CHAT = 112;
    public const int M_BILLING_CARD = 113;
    public const int M_AVATAR = 114;
    public const int M_RECONNECT = 115;
    public const int M_LOGOUT = 116;
    public const int M_PAUSE = 117;
    public const int M_RESUME = 118;
    public const int M_KICK_PLAYER_OUT_BOARD = 119;
    public const int M_GET_PLAYERS_TO_INVITE = 120;
    public const int M_INVITE_TO_PLAY = 121;
    public const int M_ACCEPT_INVITE_TO_PLAY = 122;
    public const int M_QUICK_PLAY = 123;
    public const int M_CHANGE_BOARD_SETTING = 124;
    public const int M_THANH_TICH = 125;
    public const int M_SEND_GIFT = 126;
    public const int M_CAP_NHAT_THONG_TIN = 127;
    public const int M_REQ_THONG_TIN_NGUOI_CHOI = 128;
    public const int M_XEM_THONG_TIN_NGUOI_CHOI = 129;
    public const int M_LIST_SU_KIEN = 130;
    public const int M_RES_LIST_TOP_DAI_GIA = 131;
    public const int M_SEND_EMAIL = 132;
    public const int M_TOP_BALANCE_REQUEST = 133;
    public const int M_TOP_ACHIEVEMENT_REQUEST = 134;
    public const int M_UPDATE_USER_INFOS = 135;
    public const int M_BUY_CHIP_POKER = 137;
    public const int M_UPDATE_ALOW_INVITE_PLAY = 138;
    public const int M_CHAT_LOBBY = 139;
    public const int M_SEND_BALANCE = 141;
    public const int M_NOTIFICATION_REGISTER = 142;
    public const int M_PLAYER_EXIT = 143;
    public const int M_SET_NAME = 144;
    /// <summary>
    /// Values from here on exceed 255 and would not fit a byte. From 404 on they also equal S_
    /// values: M_ADD_FRIEND 404 is S_SHOPPING and M_ACCEPT_OR_DENY_FRIEND 405 is S_CONFIRM. C#
    /// rejects two such constants as case labels of one switch.
    /// </summary>
    public const int M_GET_RANKING = 401;
    public const int M_SHOPPING = 403;
    public const int M_ADD_FRIEND = 404;
    public const int M_ACCEPT_OR_DENY_FRIEND = 405;
    public const int M_SEND_MAIL_BOX = 406;
    public const int M_GET_LIST_FRIEND = 407;
    public const int M_GET_LIST_MAIL_BOX = 408;
    public const int M_READ_MAIL = 409;
    public const int M_DELETE_MAIL = 410;
    public const int M_GET_LIST_ADVERTISEMENT = 411;
    public const int M_SEND_GIFT_CODE = 412;
    public const int M_SET_DEAL_CARD = 413;
    public const int M_GET_ONLINE_BONUS = 414;
    public const int M_USE_ONLINE_BONUS = 415;
    public const int M_GET_ONLINE_DAY_BONUS = 416;
    public const int M_USE_ONLINE_DAY_BONUS = 417;
    public const int M_JP_HISTORY = 418;
    public const int M_PLAY = 419;
    public const int M_CHECK_LOGIN = 420;
    public const int M_GIFT_EVENT = 421;
    public const int M_CASH_OUT = 422;
    public const int M_TRANFER_ZEN = 423;
    public const int M_CASH_OUT_HISTORY_REQUEST = 424;
    /// <summary>
    /// 425 is skipped between M_CASH_OUT_HISTORY_REQUEST and M_PAYMENT_HISTORY_REQUEST.
    /// </summary>
    public const int M_PAYMENT_HISTORY_REQUEST = 426;
    public const int M_SORT_BOARD_LIST_REQUEST = 427;
    public const int M_CHARGE_CARD = 428;
    public const int M_CHANGE_PASS = 429;
    public const int M_IAP_VALIDATION = 430;
    public const int M_ROLL_WHEEL_REQ = 431;
    public const int M_TIME_WHEEL_REQ = 432;

    /// <summary>
    /// A_ tags continue the first M_ range at 145 and 146, so a new tag in that range must start at
    /// 147 to stay unique.
    /// </summary>
    public const int A_BILLING_SMS_SUCCESS = 145;
    public const int A_SET_MAINTAINACE = 146;

    /// <summary>
    /// S_ tags run from 200 to 254 without a gap, each one above the last.
    /// </summary>
    public const int S_REPORT = 200;
    public const int S_LOGIN_SUCCESS = 201;
    public const int S_ROOM_LIST = 202;
    public const int S_BOARD_LIST = 203;
    public const int S_GAME_LIST = 204;
    public const int S_CREATE_BOARD_RESPONSE = 205;
    public const int S_BOARD_INFOS_RESPONSE = 206;
    public const int S_ANOTHER_PLAYER_JOIN_BOARD = 207;
    public const int S_READY = 208;
    public const int S_DATA_CONFIGS = 209;
    public const int S_TURN = 210;
    public const int S_PLAYER_EXIT = 211;
    public const int S_CHAT = 212;
    public const int S_MESSAGE = 213;
    public const int S_UPDATE_BALANCE = 214;
    public const int S_START_GAME = 215;
    public const int S_END_GAME = 216;
    public const int S_TOP_BALANCE_RESPONSE = 217;
    public const int S_TOP_ACHIEVEMENT_RESPONSE = 218;
    public const int S_HOT_UPDATE_BALANCE = 219;
    public const int S_BILLING_CARD_RESPONSE = 220;
    public const int S_EXIT_BOARD_RESPONSE = 221;
    public const int S_TOAST = 222;
    public const int S_ANOTHER_PLAYER_EXIT_BOARD = 223;
    public const int S_KICK_OUT = 224;
    public const int S_SET_BOARD_OWNER = 225;
    public const int S_GET_PLAYER_TO_INVITE_RESPONSE = 226;
    public const int S_INVITE_TO_PLAY = 227;
    public const int S_JOIN_BOARD_RESPONSE = 228;
    public const int S_QUICK_PLAY_RESPONSE = 229;
    public const int S_CHANGE_BOARD_SETTING_RESPONSE = 230;
    public const int S_APPLICATION_INFO = 231;
    public const int S_OUT_OF_MONEY = 232;
    public const int S_LOGOUT_RESPONSE = 233;
    public const int S_PROMOTION_RESPONSE = 234;
    public const int S_UPDATE_BOARD_STATUS = 235;
    public const int S_UPDATE_ROOM_STATUS = 236;
    public const int S_SEND_GIFT_RESPONSE = 237;
    public const int S_TOP_MESSAGE = 238;
    public const int S_SEND_BALANCE_RESPONSE = 239;
    public const int S_REQ_THONG_TIN_NGUOI_CHOI = 240;
    public const int S_XEM_THONG_TIN_NGUOI_CHOI = 241;
    public const int S_CHAT_LOBBY_RESPONSE = 242;
    public const int S_CHAT_RESPONSE = 243;
    public const int S_UPDATE_USER_INFOS_RESPONSE = 244;
    public const int S_LIST_RECV_MAIL = 245;
    public const int S_LIST_SEND_MAIL = 246;
    public const int S_LIST_TOP_CAO_THU = 247;
    public const int S_INFO_REWARD = 248;
    public const int S_BUY_CHIP_POKER = 249;
    public const int S_REQ_VIEW_BOARD = 250;
    public const int S_REQ_VIEW_COTUONG_PLAYING = 251;
    public const int S_LIST_PROMOTION = 252;
    public const int S_LIST_CARD_RATE = 253;
    public const int S_SET_NAME = 254;
    /// <summary>
    /// The second S_ block runs from 402 to 435 with gaps at 403 and 407–409, then jumps to
    /// 500–503.
    /// </summary>
    public const int S_GOT_RANKING = 402;
    public const int S_SHOPPING = 404;
    public const int S_CONFIRM = 405;
    public const int S_GOT_GIFT_EVENT = 406;
    public const int S_NOTIFICATION = 410;
    public const int S_ADD_FRIEND = 411;
    public const int S_ACCEPT_OR_DENY_FRIEND = 412;
    public const int S_SEND_MAIL_BOX = 413;
    public const int S_RESPONSE_LIST_FRIEND = 414;
    public const int S_RESPONSE_LIST_MAIL_BOX = 415;
    public const int S_READ_MAIL = 416;
    public const int S_RESPONSE_LIST_ADVERTISEMENT = 417;
    public const int S_RESPONSE_VALIDATE_GIFT_CODE = 418;
    public const int S_RESPONSE_SET_DEAL_CARD = 419;
    public const int S_RESPONSE_ONLINE_BONUS = 420;
    public const int S_RESPONSE_USE_ONLINE_BONUS = 421;
    public const int S_RESPONSE_ONLINE_DAY_BONUS = 422;
    public const int S_RESPONSE_USE_ONLINE_DAY_BONUS = 423;
    public const int S_WIN_JACKPOT = 424;
    public const int S_UPDATE_TIME_MINI_GAME = 425;
    public const int S_JP_HISTORY = 426;
    public const int S_OPEN_POPUP_LOGIN = 427;
    public const int S_PLAY = 428;
    public const int S_ALLOW_BONUS = 429;
    public const int S_TRANFER_ZEN = 430;
    public const int S_ANOTHER_LOGGED = 431;
    public const int S_BOARD_NOT_EXIST = 432;
    public const int S_CHANGE_PASS = 433;
    public const int S_DELETE_MAIL = 434;
    public const int S_SEEN_MAIL = 435;
    public const int S_UPDATE_VIP = 500;
    public const int S_JACKPOT_INFO = 501;
    public const int S_ROLL_WHEEL_RES = 502;
    public const int S_TIME_WHEEL_RES = 503;

    /// <summary>
    /// Byte codes 101 to 103 follow DORROTEC_OPERATION_TAG's 100, so all five byte constants stay
    /// distinct.
    /// </summary>
    public const byte MINI_OPERATION_CODE = 101;
    public const byte MINI_GAME_CODE = 102;
    public const byte MINI_SUB_CODE = 103;

    /// <summary>
    /// Each mini-game request shares its value with its response, 300 and 301. C# allows equal
    /// const values but not as two case labels in one switch, so one switch can handle either the
    /// request or the response of a pair, not both.
    /// </summary>
    public const int M_MINIGAME_LIST_REQ = 300;
    public const int S_MINIGAME_LIST_RES = 300;
    public const int M_MINIGAME_JOIN_GAME_REQ = 301;
    public const int S_MINIGAME_JOIN_GAME_RES = 301;

    /// <summary>
    /// UpdateMoneyPoker and MAINGAME_MINIGAME_FAIL take 600 and 601, clear of both the M_ and S_
    /// ranges.
    /// </summary>
    public const int UpdateMoneyPoker = 600;
    public const int MAINGAME_MINIGAME_FAIL = 601;

    /// <summary>
    /// History responses take 700 to 702, the highest tags here.
    /// </summary>
    public const int S_ZEN_HISTORY_RESPONSE = 700;
    public const int S_GOLD_HISTORY_RESPONSE = 701;
    public const int S_PHONE_CARD_HISTORY_RESPONE = 702;
}
