/// <summary>
/// One VIP rule shown in the cash-out popup.
/// </summary>
public class VipContent
{
    public string title;
    public string content;
}
