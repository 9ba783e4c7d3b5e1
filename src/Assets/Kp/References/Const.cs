using System.Collections.Generic;

namespace Assets.Kp.References
{
    /// <summary>
    /// The shop and payment settings that the server sends with its data configs (reply 209).
    /// </summary>
    public class Const
    {
        public static List<CSMS> SmsList { get; set; }
        public static List<ExchangeItem> ListExchangeData { get; set; }
        public static string RATE_CHARGE_CARD { get; set; }
        public static string RATE_SMS { get; set; }
        public static List<int> PhoneCardList { get; set; }
        public static List<CashOutItem> ListCashOut { get; set; }
        public static List<VipContent> VipContents { get; set; }
        public static List<IapContent> IapContents { get; set; }
        public static VersionModel VersionConfig { get; set; }
        public static SubVersionModel SubVersionConfig { get; set; }
    }
}
