/// <summary>
/// The features that the server turns on for one client version.
/// </summary>
public class VersionModel
{
    public string Os { get; set; }
    public string Version { get; set; }
    public string VersionCode { get; set; }
    public bool NapThe { get; set; }
    public bool DoiThuong { get; set; }
    public bool NapSMS { get; set; }
    public bool RuleCharge { get; set; }
}
