/// <summary>
/// The name of a money type as the screens show it.
/// </summary>
public class NameTypeMoney
{
    public static string Get(TypeMoney type)
    {
        return type == TypeMoney.Gold ? "Xu" : "Gem";
    }
}
