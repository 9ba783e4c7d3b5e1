/// <summary>
/// The parameter slots of the Poker messages: DataN is slot N.
/// </summary>
public class PokerClient
{
    public const byte Data1 = 1;
    public const byte Data2 = 2;
    public const byte Data3 = 3;
    public const byte Data4 = 4;
    public const byte Data5 = 5;
    public const byte Data6 = 6;
    public const byte Data20 = 20;
    public const byte Data21 = 21;
    public const byte Data22 = 22;
    public const byte Data23 = 23;
    public const byte Data24 = 24;
    public const byte Data25 = 25;
    public const byte Data26 = 26;
    public const byte Data27 = 27;
    public const byte Data28 = 28;
    public const byte Data29 = 29;
    public const byte Data30 = 30;
}
