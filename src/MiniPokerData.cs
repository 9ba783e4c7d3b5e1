/*
 * Plain data holders: one history entry with its round, bet, results and win value, and one
 * ranking row.
 */
using System;
using System.Collections.Generic;

public class MiniPokerData
{
    public long PhienID;
    public int UserID;
    public string DateTime;
    public TypeMoney MoneyType;
    public long BetValue;
    public List<int> Results;
    public long WinValue;
}

public class MiniPoKerDataRanking
{
    public int Rank;
    public string DisplayName;
    public long WinValue;
}
