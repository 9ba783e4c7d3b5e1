/// <summary>
/// A phone network operator.
/// </summary>
public class CTelCo
{
}
