using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.KpServer.Games;
using SimpleJSON;

/// <summary>
/// The JSON requests of the in-board games (Xoc Dia): sent as a turn (tag 110) with the UTF-8 JSON
/// in slot 1, and read back from the same slot of the turn reply (210).
/// </summary>
public static class NetworkSender
{
    private static int nextReqId = 1;

    public static void SendResquest(RequestBase request)
    {
        request.Data["reqId"] = new JSONData(nextReqId++);
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op[(byte)1] = RequestBase.DoSeriallize(request);
        MessageSender.MTurn(op);
    }

    public static bool IsJsonMessage(OperationResponse operation_response)
    {
        return operation_response[(byte)1] is byte[];
    }

    public static ResponseBase GetResponse(OperationResponse operation_response)
    {
        return ResponseBase.DoDeseriallize((byte[])operation_response[(byte)1]);
    }
}
