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
        Status = 1,
        SubStatus,
        TimeRemaining,
        ListCardValue,
        ListChoosingNames,
        ListCardIndexChoosen,
        ListPlayerCards,
        ListNumCard,
        CurrentTurn,
        TurnTo,
        Last_player,
        Who,
        Dealer,
        IsLocked,
        IsCheckFinished,
        CardRegister,
        CardValueRegister,
        CardValueOnBoard,
        ListCardRegister,
        ListCardValueRegister,
        ListCardValueGamble,
        PlayerNameRegister,
        ListPlayerNameRegister,
        RegisterKnock,
        PlayerRegKnock,
        ListRegisterKnock,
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
    /// The slots of a game's end (reply 216).
    /// </summary>
    public enum EGameKey : byte
    {
        RankInBoards = 50,
        Balances,
        ResultBalances,
        Chips,
    }
}
