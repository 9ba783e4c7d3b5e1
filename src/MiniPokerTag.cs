/// <summary>
/// Integer message codes for mini poker. M_HISTORY and M_RANKING are sent under key 103 in
/// requests, and history, ranking and jackpot each share one number between their S_ and M_ names.
/// </summary>
public class MiniPokerTag
{
    public const int S_PLAYER_JOIN_MINI_POKER = 450;
    public const int S_RESULT_QUAY_MINI_POKER = 451;
    public const int S_UPDATE_QUY_THUONG = 452;
    public const int S_CHANGE_TYPE_MONEY = 453;
    public const int S_RESULT_FAILE = 454;

    public const int M_QUAY_MINI_POKER = 460;
    public const int M_TYPE_MONEY = 461;
    public const int M_HISTORY = 462;
	public const int S_HISTORY = 462;
    public const int M_RANKING = 463;
	public const int S_RANKING = 463;
	public const int S_JACKPOT = 464;
	public const int M_JACKPOT = 464;

}
