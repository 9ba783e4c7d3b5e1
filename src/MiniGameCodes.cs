/// <summary>
/// The parameter slots of the mini games' requests: game code and sub-operation as
/// MiniGameManager routes them, then the currency, the amount and the player in slots 1 to 3 as
/// the Mini Poker ranking and history requests send them.
/// </summary>
public enum ParameterCode : byte
{
    MONEY_TYPE = 1,
    MONEY = 2,
    USER_ID = 3,
    GAME_CODE = 102,
    SUB_OPERATION_CODE = 103,
}

/// <summary>
/// The Mini Poker sub-operations, on the numbers of MiniPokerTag.
/// </summary>
public enum MiniGameSubOperationCode
{
    ConnectMiniPokerServer = MiniPokerTag.S_PLAYER_JOIN_MINI_POKER,
    UpdateGoldMinipoker = MiniPokerTag.S_UPDATE_QUY_THUONG,
    ChangeMoneyTypeMinipoker = MiniPokerTag.S_CHANGE_TYPE_MONEY,
    CHECK_INFOR = 455,
    RollMoupan = MiniPokerTag.M_QUAY_MINI_POKER,
    ChangeMoneyType = MiniPokerTag.M_TYPE_MONEY,
    GetHistory = MiniPokerTag.M_HISTORY,
    GetHistoryMinipoker = MiniPokerTag.S_HISTORY,
    GetRankMinipoker = MiniPokerTag.S_RANKING,
    GetJpHistoryMinipoker = MiniPokerTag.S_JACKPOT,
}

/// <summary>
/// The Mini Poker spin result and the failed spin, which resets the machine.
/// </summary>
public enum SubOperationCode
{
    ROLL_MINIPOKER = MiniPokerTag.S_RESULT_QUAY_MINI_POKER,
    UPDATE_GAME_CODE_MINIPOKER = MiniPokerTag.S_RESULT_FAILE,
}

/// <summary>
/// The reply slot of the Mini Poker lists (history, ranking, jackpot history).
/// </summary>
public enum GameParamaterCode : byte
{
    HISTORY = 2,
}
