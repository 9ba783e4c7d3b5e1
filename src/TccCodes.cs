/// <summary>
/// The sub-operations of Tom Cua Ca (slot 103 of operation 101); IN is the join (301) that
/// MiniGameManager sends, and the server answers each with the same code.
/// </summary>
public static class OperationCode
{
	public const int IN = 301;
	public const int BET = 302;
	public const int BOARD_BET = 303;
	public const int SET_BOARD = 304;
	public const int BTN_CONTINUE = 305;
	public const int OPEN_DICE = 306;
	public const int END_SESSION = 307;
	public const int GET_RANKING = 308;
	public const int GET_HISTORY = 309;
	public const int OUT_TABLE = 310;
}

/// <summary>
/// The parameter slots of Tom Cua Ca: game code and sub-operation as MiniGameManager reads them,
/// board number and currency as TccBoardController reads them (27 and 21).
/// </summary>
public static class PropertyCode
{
	public const byte ParamGameCode = 102;
	public const byte ParamOperation = 103;
	public const byte ParamBoardNumber = 27;
	public const byte ParamMoneyType = 21;
}

/// <summary>
/// The round states of Tom Cua Ca that colour the timer (2 white, 5 yellow, 6 red).
/// </summary>
public static class SATE_GAME
{
	public const int STARTED = 2;
	public const int OPEN_DICE = 5;
	public const int DISPLAY = 6;
}

/// <summary>
/// The chip amounts of the three Tom Cua Ca boards in each currency, and the sprite of each of
/// the six symbols (a die face or a cell).
/// </summary>
public static class TccConst
{
	public static readonly long[] TYPE_AMOUNT_ZEN_1 = { 100, 500, 1000, 5000 };
	public static readonly long[] TYPE_AMOUNT_ZEN_2 = { 1000, 5000, 10000, 50000 };
	public static readonly long[] TYPE_AMOUNT_ZEN_3 = { 10000, 50000, 100000, 500000 };
	public static readonly long[] TYPE_AMOUNT_COIN_1 = { 1000, 5000, 10000, 50000 };
	public static readonly long[] TYPE_AMOUNT_COIN_2 = { 10000, 50000, 100000, 500000 };
	public static readonly long[] TYPE_AMOUNT_COIN_3 = { 100000, 500000, 1000000, 5000000 };
	public static readonly string[] CellSprites = { "tcc_nai", "tcc_bau", "tcc_ga", "tcc_ca", "tcc_cua", "tcc_tom" };
}
