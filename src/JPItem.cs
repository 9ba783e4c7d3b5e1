/// <summary>
/// One row of the jackpot history: the order, the winner and the amount won, laid out as a
/// ranking row.
/// </summary>
public class JPItem : RankingItem
{
}
