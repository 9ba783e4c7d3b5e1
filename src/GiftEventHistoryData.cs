/// <summary>
/// One gift opened in the gift event, and how many gifts are left.
/// </summary>
public class GiftEventHistoryData
{
    public int GiftCount { get; set; }
    public string DateTime { get; set; }
    public TypeMoney MoneyType { get; set; }
    public long Value { get; set; }
}
