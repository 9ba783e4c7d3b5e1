/// <summary>
/// The parameter slots of the Sam game's messages, and the slots of the end of a game.
/// </summary>
public class Define
{
    /// <summary>
    /// The slots that the server's Sam replies carry.
    /// </summary>
    public enum SAM_GAME_KEY : byte
    {
        // A turn (210) names its action in slot 1, as in the other games.
        Status = 1,
        // The board's infos (206) carry the game's own slots from 21, past the common ones.
        SubStatus = 21,
        TimeRemaining,
        ListCardValue,
        ListChoosingNames,
        ListCardIndexChoosen,
        ListNumCard,
        CurrentTurn,
        ListRegisterKnock,
        Last_player,
        CardValueOnBoard,
        // The rest travel in turns only, past the common slots of the board's infos (40 to 45).
        ListPlayerCards = 46,
        TurnTo,
        Who,
        Dealer,
        IsLocked,
        IsCheckFinished,
        CardRegister,
        CardValueRegister,
        ListCardRegister,
        ListCardValueRegister,
        ListCardValueGamble,
        PlayerNameRegister,
        ListPlayerNameRegister,
        RegisterKnock,
        PlayerRegKnock,
        ListRemainCardType,
        ListPlayerRank,
        RemainCardsPoint,
        ChipLeft,
        ChipRight,
        Player1,
        Player2,
        Win3,
        Win4,
        WhoWinId,
        WinAllCardsId,
    }

    /// <summary>
    /// The slots of the Sam requests that the client sends.
    /// </summary>
    public enum SAM_GAME_PARAM_KEY : byte
    {
        Status = 1,
        CardRegister,
        ListCardValue,
        GambleCard,
        RegisterKnock,
    }

    /// <summary>
    /// The slots of a game's end (reply 216), as in the other games.
    /// </summary>
    public enum EGameKey : byte
    {
        RankInBoards = 1,
        Balances,
        ResultBalances,
        Chips,
    }
}
