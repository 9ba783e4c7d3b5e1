// Stand-in for Photon PUN and the Photon client library, and for the game server itself. It opens
// no socket: Connect succeeds on the next frame, every OpCustom is kept in SentOperations, and
// Deliver queues what the server would send, which reaches the listener on the next frame, as
// PUN's per-frame service does.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0 }
    public enum DebugLevel : byte { }
    public enum StatusCode { Connect = 1024, Disconnect = 1025 }

    public class Hashtable : Dictionary<object, object> { }

    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
        public object this[byte key] { get { object v; Parameters.TryGetValue(key, out v); return v; } }
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
        public object this[byte parameterCode]
        {
            get { object v; Parameters.TryGetValue(parameterCode, out v); return v; }
            set { Parameters[parameterCode] = value; }
        }
    }

    public class EventData { }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }
}

public enum CustomAuthenticationType : byte { None = byte.MaxValue }

public class AuthenticationValues
{
    public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
}

public class PhotonPlayer
{
}

public class NetworkingPeer
{
    /// <summary>What the client sent, in order: the game server's stand-in reads it.</summary>
    public readonly List<OperationRequest> SentOperations = new List<OperationRequest>();
    readonly Queue<Action> incoming = new Queue<Action>();
    public IPhotonPeerListener Listener { get; set; }
    public ConnectionProtocol TransportProtocol { get; set; }
    public string ServerAddress { get; private set; }
    internal bool connected;

    public bool Connect(string serverAddress, ServerConnection type)
    {
        ServerAddress = serverAddress;
        Debug.Log("Photon stand-in: connecting to " + serverAddress);
        incoming.Enqueue(() => { connected = true; Tell(StatusCode.Connect); });
        return true;
    }

    public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
    {
        // This records the request and sends nothing. The result stays false until the connect
        // that Connect queued has run on a later frame, even though Connect itself returned true.
        SentOperations.Add(new OperationRequest { OperationCode = customOpCode, Parameters = new Dictionary<byte, object>(customOpParameters) });
        return connected;
    }

    /// <summary>Queues a reply of the server's; it reaches the listener on the next frame.</summary>
    public void Deliver(OperationResponse response) { incoming.Enqueue(() => { if (Listener != null) Listener.OnOperationResponse(response); }); }
    public void Deliver(EventData eventData) { incoming.Enqueue(() => { if (Listener != null) Listener.OnEvent(eventData); }); }

    internal void Disconnect()
    {
        incoming.Enqueue(() => { if (!connected) return; connected = false; Tell(StatusCode.Disconnect); });
    }

    void Tell(StatusCode code) { if (Listener != null) Listener.OnStatusChanged(code); }

    internal void Service()
    {
        int count = incoming.Count;
        for (int i = 0; i < count && incoming.Count > 0; i++) Engine.Guard(incoming.Dequeue());
    }
}

public static class PhotonNetwork
{
    public static NetworkingPeer networkingPeer { get; private set; }
    public static AuthenticationValues AuthValues { get; set; }
    public static bool automaticallySyncScene { get; set; }
    public static bool connected { get { return networkingPeer.connected; } }

    static PhotonNetwork()
    {
        networkingPeer = new NetworkingPeer();
        Engine.services.Add(() => networkingPeer.Service());
        Engine.resets.Add(() => networkingPeer = new NetworkingPeer());
    }

    public static void Disconnect() { networkingPeer.Disconnect(); }
    /// <summary>
    /// This is always 0 here; PUN's GetPing gives the measured round-trip time to the server in
    /// milliseconds.
    /// </summary>
    public static int GetPing() { return 0; }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }

    public class PunBehaviour : MonoBehaviour { }
}
