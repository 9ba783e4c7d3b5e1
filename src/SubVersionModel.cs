/// <summary>
/// The in-app purchase and news features that the server turns on for one client version.
/// </summary>
public class SubVersionModel
{
    public string Os { get; set; }
    public string Version { get; set; }
    public string VersionCode { get; set; }
    public bool NapIap { get; set; }
    public bool News { get; set; }
}
