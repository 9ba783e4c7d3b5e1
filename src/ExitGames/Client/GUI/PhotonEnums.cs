/*
 * Enums for networking choices, serialization options and server roles. Most take implicit values
 * from 0, while a few set a byte base type or explicit values.
 */
using System;

internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom,
}

public enum LobbyType : byte
{
    /// <summary>
    /// Values jump from 0 to 2, so casting 1 to LobbyType yields a value with no name.
    /// </summary>
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3,
}

public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2,
}

public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All,
}

public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All,
}

public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request,
}

public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full,
}

/// <summary>
/// GameAndActor is 0x01 | 0x02, that is 3, so a HasFlag test for Game or for Actor is true on it.
/// </summary>
[Flags]
public enum PropertyTypeFlag : byte
{
    None = 0x00,
    Game = 0x01,
    Actor = 0x02,
    GameAndActor = Game | Actor,
}

public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2,
}

public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer,
}

public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange,
}

namespace ExitGames.Client.GUI
{
    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube,
    }
}
