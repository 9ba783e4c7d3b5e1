namespace AdminCMS.Common
{
    /// <summary>
    /// One online or daily bonus of the user's; LogCode is what claiming it sends back.
    /// </summary>
    public class OnlineBonus
    {
        public int UserId { get; set; }
        public long Gold { get; set; }
        public int LogCode { get; set; }
        public bool Allow { get; set; }
        public bool Used { get; set; }
        public string Content { get; set; }
    }
}
