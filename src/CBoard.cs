/*
 * Holds a board listing; board type and bet money type start as DEFAULT and Zen unless set.
 */
using UnityEngine;

public class CBoard
{
    public long Id { get; set; }
    public string Name { get; set; }
    public long MoneyRequire { get; set; }
    public int MaxPlayer { get; set; }
    public int NumPlayer { get; set; }
    public TypeBoard BoardType = TypeBoard.DEFAULT;
    public TypeMoney BetMoneyType = TypeMoney.Zen;
}
