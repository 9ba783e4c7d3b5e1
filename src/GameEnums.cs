/*
 * Game-wide enums for card ranks and suits, hand strengths, table and round states, money, screens
 * and more, numbered from 0 in declaration order wherever no value is given. In those enums the
 * first member is also the default of a new field, so NONE, READY, EMPTY or UNKNOW is what an
 * unset value reads as. Only TelcoCode sets explicit values, starting at 1, and stateBattle alone
 * uses a byte base type.
 */
using System;

/// <summary>
/// Has no members, so every value, including the default 0, is unnamed and ToString gives the bare
/// number.
/// </summary>
public enum BacayType
{
}

public enum BetType
{
    TAI,
    XIU,
}

public enum BoardSettingCode
{
    BET,
    MAX_PLAYER,
}

/// <summary>
/// READY is 0: a board that is waiting for its players to be ready.
/// </summary>
public enum BoardStatus
{
    READY,
    PLAYING,
    FINISHED,
}

public enum CardColor
{
    RED,
    BLACK,
}

/// <summary>
/// ACE is 0 and KING is 12, as CCard computes a rank from a server value.
/// </summary>
public enum CardRank
{
    ACE,
    TWO,
    THREE,
    FOUR,
    FIVE,
    SIX,
    SEVEN,
    EIGHT,
    NINE,
    TEN,
    JACK,
    QUEEN,
    KING,
}

/// <summary>
/// Same numbering as CardRank, as CardMiniPoker computes it.
/// </summary>
public enum CardRankMiniPoker
{
    ACE,
    TWO,
    THREE,
    FOUR,
    FIVE,
    SIX,
    SEVEN,
    EIGHT,
    NINE,
    TEN,
    JACK,
    QUEEN,
    KING,
}

/// <summary>
/// SPADE is 0, CLUB 1, DIAMOND 2 and HEART 3; CardSuitMiniPoker repeats the same order, so casting
/// the int of one to the other keeps the suit.
/// </summary>
public enum CardSuit
{
    SPADE,
    CLUB,
    DIAMOND,
    HEART,
}

public enum CardSuitMiniPoker
{
    SPADE,
    CLUB,
    DIAMOND,
    HEART,
}

/// <summary>
/// The states below SPECIAL compare the hands row by row.
/// </summary>
public enum CompareState
{
    COMPARE,
    SPECIAL,
    KNOCK,
}

public enum CurrentStateChat
{
    LOBBY,
}

/// <summary>
/// The main games first, in the order of the lobby tiles; TOM_CUA_CA is 11 and UP_DOWN 13, as
/// their controllers send them.
/// </summary>
public enum GameCode
{
    NONE,
    BA_CAY,
    TIEN_LEN_MIEN_NAM,
    SAM,
    PHOM,
    POKER,
    XOC_DIA,
    MAU_BINH,
    SLOT_MACHINE,
    TAI_XIU,
    MINI_POKER,
    TOM_CUA_CA,
    LO_DE,
    UP_DOWN,
    /// <summary>
    /// MENU_GAME is 14, the highest value.
    /// </summary>
    MENU_GAME,
}

public enum GiftInBoardCode
{
    BEER,
    BEAR,
    CANDY,
    COFFEE,
    CIGARETTE,
    GRENADE,
    ROSE,
}

/// <summary>
/// Also empty; default(InviteToPlayType) is 0 with no name.
/// </summary>
public enum InviteToPlayType
{
}

public enum LoginType
{
    NORMAL,
    FACEBOOK,
    QUICK,
}

/// <summary>
/// The values rise with the strength of a row, so rows compare by value.
/// </summary>
public enum MauBinhCardType
{
    /// <summary>
    /// NONE is 0, below HIGH_CARD at 1, so it compares below every hand type; STRAIGHT_FLUSH is 9.
    /// </summary>
    NONE,
    HIGH_CARD,
    PAIR,
    TWO_PAIRS,
    THREE_OF_A_KIND,
    STRAIGHT,
    FLUSH,
    FULL_HOUSE,
    FOUR_OF_A_KIND,
    STRAIGHT_FLUSH,
}

public enum MauBinhKnockType
{
    NONE,
    SIX_PAIRS,
    THREE_STRAIGHT,
    THREE_FLUSH,
    SAME_COLOR,
    DRAGON_STRAIGHT,
    KING_DRAGON,
}

public enum MauBinhLine
{
    FIRST,
    SECOND,
    THIRD,
}

public enum MauBinhPlayerStatus
{
    NONE,
    ARRANGEMENT,
    ARRANGEMENT_DONE,
    MAU_BINH_KNOCK,
}

/// <summary>
/// Shares member names with MauBinhPlayerStatus but not their values: ARRANGEMENT is 2 here and 1
/// there, so a cast between the two enums changes the meaning.
/// </summary>
public enum MauBinhStatus
{
    NONE,
    DEAL_CARDS,
    ARRANGEMENT,
    ARRANGEMENT_DONE,
    END_ARRANGEMENT,
    COMPARE,
    SPECIAL_TURN,
    FINISHED,
}

public enum MeldType
{
    STRAIGHT,
    SAME_RANK,
}

public enum PhomKnockType
{
    NONE,
    NORMAL,
    EMPTY,
    FULL,
    ALL_NOT_HAS_MELD,
}

/// <summary>
/// Runs from DEAL_CARDS at 1 to FINISHED at 11, and each SET_ member sits one below the member it
/// names, such as SET_SHOW_MELD 7 and SHOW_MELD 8.
/// </summary>
public enum PhomStatus
{
    NONE,
    DEAL_CARDS,
    NEW_TURN,
    SET_GAMBLE_CARD,
    GAMBLE_CARD,
    KILL_CARD,
    GET_NEW_CARD,
    SET_SHOW_MELD,
    SHOW_MELD,
    SET_SEND_CARD,
    SEND_CARD,
    FINISHED,
}

public enum PlatformCode
{
    ANDROID,
    IOS,
}

public enum PlayerStatus
{
    NONE,
    PLAYING,
    FINISHED,
    VIEWING,
}

public enum PokerBetType
{
    NONE,
    CHECK,
    CALL,
    ALLIN,
    RAISE,
    FOLD,
}

public enum PokerCardType
{
    NONE,
    HIGH_CARD,
    ONE_PAIR,
    TWO_PAIR,
    THREE_OF_KIND,
    STRAIGHT,
    /// <summary>
    /// STRAIGHT_2 is 6, between STRAIGHT at 5 and FLUSH at 7, so every later member is one higher
    /// than its namesake in MauBinhCardType and the two enums do not match by cast.
    /// </summary>
    STRAIGHT_2,
    FLUSH,
    FULL_HOUSE,
    FOUR_OF_KIND,
    STRAIGHT_FLUSH,
}

public enum PokerStatus
{
    NONE,
    BUY_CHIP,
    DEAL_CARDS,
    DEAL_BOARD_CARDS,
    SET_SHOW_PLAYER_CARD,
    SHOW_PLAYER_CARD,
    BETTING,
    NEW_ROUND,
    CONTINUE_ROUND,
    END_ROUND,
    SET_BET,
    FINISHED,
}

public enum QuickChatType
{
    Emotion,
    Text,
}

public enum RemainCardType
{
    NONE,
    TWO,
    STRAIGHT_PAIR,
    FOUR_OF_KIND,
}

public enum ResponseType
{
    FAIL,
    SUCCESS,
}

public enum RoomStatus
{
    EMPTY,
    LOW,
    MEDIUM,
    FULL,
}

[Serializable]
public enum RoomType
{
    BINH_DAN,
    DAI_GIA,
    TRIEU_PHU,
    VIP,
}

/// <summary>
/// LOCALHOST is 0 and so is the default value; LIVE_GLOBAL_SERVER is 5.
/// </summary>
public enum SRVADD
{
    LOCALHOST,
    DEV_GLOBAL_SERVER,
    WELREVIK,
    SYNEDEX,
    SELNEVIO,
    LIVE_GLOBAL_SERVER,
    ABT_GLOBAL_SERVER,
}

public enum SamCardType
{
    NONE,
    ONE_CARD,
    PAIR,
    THREE_OF_KIND,
    FOUR_OF_KIND,
    STRAIGHT,
    STRAIGHT_2,
    DOUBLE_FOUR_OF_KIND,
}

public enum SamKnockType
{
    NONE,
    DRAGON_STRAIGHT,
    FOUR_OF_TWO,
    ALL_SAME_COLOR,
    FIVE_PAIR,
}

public enum SamStatus
{
    NONE,
    START_RAFFLE,
    CHOOSE_RAFFLE,
    END_RAFFLE,
    DEAL_CARDS,
    START_REGISTER_KNOCK,
    END_REGISTER_KNOCK,
    NEW_ROUND,
    CONTINUE_ROUND,
    GAMBLE_CARD,
    NOT_GAMBLE_CARD,
    SKIP_TURN,
    SPECIAL_TURN,
    FINISHED,
}

public enum SapType
{
    NONE,
    THUA_SAP_3_CHI,
    THANG_SAP_3_CHI,
    THANG_SAP_LANG,
}

public enum ScreenCode
{
    UNKNOW,
    LOGIN,
    REGISTER,
    BILLING,
    EMAIL,
    EVENT,
    LIST_MINI_GAMES,
    LIST_GAMES,
    LIST_ROOMS,
    LIST_BOARDS,
    IN_BOARD,
}

public enum StatusResult
{
    CHIEU_TUONG,
    THANG,
    HOA,
    THUA,
}

public enum StatusWait
{
    None,
    WaitToBet,
    WaitToCanKeo,
    WaitToOpen,
    WaitToReturnResult,
}

public enum TelcoCode
{
    /// <summary>
    /// Numbering starts at 1, so default(TelcoCode) is 0 and matches no carrier.
    /// </summary>
    VIETTEL = 1,
    MOBIFONE = 2,
    VINAPHONE = 3,
}

public enum TlmnCardType
{
    NONE,
    ONE_CARD,
    PAIR,
    THREE_OF_KIND,
    FOUR_OF_KIND,
    STRAIGHT,
    THREE_STRAIGHT_PAIR,
    FOUR_STRAIGHT_PAIR,
    DOUBLE_FOUR_OF_KIND,
}

public enum TlmnStatus
{
    NONE,
    DEAL_CARDS,
    NEW_ROUND,
    CONTINUE_ROUND,
    GAMBLE_CARD,
    NOT_GAMBLE_CARD,
    SKIP_TURN,
    EMPTY_CARD,
    SPECIAL_TURN,
    FINISHED,
}

public enum TypeBoard
{
    SOLO,
    DEFAULT,
}

public enum TypeCell
{
    TOM,
    CUA,
    CA,
    BAU,
    GA,
    HUOU,
}

public enum TypeMiniPoker
{
    NONE,
    HIGH_CARD,
    ONE_PAIR,
    TWO_PAIR,
    THREE_OF_KIND,
    STRAIGHT,
    FLUSH,
    FULL_HOUSE,
    FOUR_OF_KIND,
    STRAIGHT_FLUSH,
    /// <summary>
    /// STRAIGHT_FLUSH_ACE is 10, one above STRAIGHT_FLUSH and the highest value here.
    /// </summary>
    STRAIGHT_FLUSH_ACE,
}

/// <summary>
/// None is 0, Gold 1 and Zen 2.
/// </summary>
public enum TypeMoney
{
    None,
    Gold,
    Zen,
}

public enum TypePiece
{
    GENERAL,
    BISHOP,
    ELEPHANT,
    KNIGHT,
    ROOK,
    CANON,
    PAWN,
}

public enum UserInfoCode
{
    DISPLAY_NAME,
    STATUS_TEXT,
    ADDRESS,
    PHONE_NUMBER,
}

/// <summary>
/// Byte-based; NONE is 0 and END_GAME 3.
/// </summary>
public enum stateBattle : byte
{
    NONE,
    START_GAME,
    PLAYING_GAME,
    END_GAME,
}

public enum status_run
{
    BtAutoPlayCard,
    BtPlayCard,
    PlayerCard,
    BoardCard,
    InvitePlayer,
}

/// <summary>
/// The phases of a Xoc Dia round, in the order they run.
/// </summary>
public enum XocDiaState
{
    /// <summary>
    /// Empty is 0 and EndMatch 16, and each of the five core phases is flanked by its Pre and Post
    /// members, so for ShakeDish at 2 the Pre value is 1 and the Post value 3.
    /// </summary>
    Empty,
    PreShakeDish,
    ShakeDish,
    PostShakeDish,
    PreBet,
    Bet,
    PostBet,
    PreDealerSellSlot,
    DealerSellSlot,
    PostDealerSellSlot,
    PreOpenDish,
    OpenDish,
    PostOpenDish,
    PreMatchResult,
    MatchResult,
    PostMatchResult,
    EndMatch,
}
