using System.Text;
using SimpleJSON;

namespace Photon.LoadBalancing.KpServer.Games
{
    /// <summary>
    /// A JSON reply of the server's games, read from the UTF-8 bytes it travels as.
    /// </summary>
    public class ResponseBase
    {
        public JSONNode Data;

        public static ResponseBase DoDeseriallize(byte[] data)
        {
            return new ResponseBase { Data = JSON.Parse(Encoding.UTF8.GetString(data)) };
        }
    }
}
