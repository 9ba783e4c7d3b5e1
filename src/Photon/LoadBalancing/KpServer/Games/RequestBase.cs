using System.Text;
using SimpleJSON;

namespace Photon.LoadBalancing.KpServer.Games
{
    /// <summary>
    /// A JSON request of the server's games; it travels as the UTF-8 bytes of its Data.
    /// </summary>
    public class RequestBase
    {
        public JSONClass Data = new JSONClass();

        public static byte[] DoSeriallize(RequestBase request)
        {
            return Encoding.UTF8.GetBytes(request.Data.ToString());
        }
    }
}
