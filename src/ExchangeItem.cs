/// <summary>
/// One exchange rate of the shop: a card amount and the Gem it costs.
/// </summary>
public class ExchangeItem
{
    public int amount;
    public int zen;
}
