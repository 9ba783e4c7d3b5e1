/// <summary>
/// The configuration that the server sends with its data configs (reply 209, slot 3).
/// </summary>
public class ConfigData
{
}
