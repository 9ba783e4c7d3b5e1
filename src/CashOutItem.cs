/// <summary>
/// A phone card to cash out. It travels to the server as JSON, so the field names are the
/// server's.
/// </summary>
public class CashOutItem
{
    public int CardCode { get; set; }
    public int CardValue { get; set; }
    public int NumberOfCard { get; set; }
}
