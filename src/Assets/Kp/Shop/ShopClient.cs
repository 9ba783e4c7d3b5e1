using Assets.Kp.Base;
using Photon.LoadBalancing.KpServer.Games;

namespace Assets.Kp.Shop
{
    /// <summary>
    /// The shop's requests, on tag 404.
    /// </summary>
    public class ShopClient : JsonServiceClient
    {
        private static ShopClient instance;

        public static ShopClient GetInstance()
        {
            if (instance == null)
                instance = new ShopClient();
            return instance;
        }

        protected override int getMessageTag()
        {
            return 404;
        }

        /// <summary>
        /// Asks the server to check the user's in-app subscription after logging in.
        /// </summary>
        public void CheckSubscription()
        {
            SendResquest(new RequestBase() { Data = { ["codeRun"] = "checkSubscription" } });
        }
    }
}
