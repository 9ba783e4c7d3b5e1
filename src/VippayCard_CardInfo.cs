/// <summary>
/// The phone card payment's card types; the type is sent to the server as is.
/// </summary>
public class VippayCard_CardInfo
{
    public enum CardType
    {
        Viettel,
        Vinaphone,
        Mobiphone,
    }
}
