using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game server's part in the tests: the scene built by the example's builder, what the client
/// sent through the Photon stand-in, and the replies given back through it.
/// </summary>
static class Server
{
    public static void Start()
    {
        Reset();
        Scene.Load();
        Engine.Frame();
    }

    /// <summary>The engine and the program's static state as a new process starts with them.</summary>
    public static void Reset()
    {
        Engine.Reset();
        GameController.IsLogout = false;
        GameController.IsLogin = false;
    }

    public static List<OperationRequest> Sent { get { return PhotonNetwork.networkingPeer.SentOperations; } }

    /// <summary>The last request sent with the tag (operation 200, slot 100).</summary>
    public static OperationRequest Last(int tag)
    {
        return Sent.LastOrDefault(o => o.OperationCode == 200 && (int)o[100] == tag);
    }

    /// <summary>The last mini-game request with the sub-operation (operation 101, slot 103).</summary>
    public static OperationRequest LastMini(int sub)
    {
        return Sent.LastOrDefault(o => o.OperationCode == 101 && Convert.ToInt32(o[103]) == sub);
    }

    /// <summary>A tagged reply (operation 200) with slots given as key, value pairs; one frame runs.</summary>
    public static void Reply(int tag, params object[] slots)
    {
        var r = Response(200, slots);
        r[100] = tag;
        PhotonNetwork.networkingPeer.Deliver(r);
        Engine.Frame();
    }

    /// <summary>A mini-game reply (operation 101) for the game and sub-operation; one frame runs.</summary>
    public static void ReplyMini(GameCode game, int sub, params object[] slots)
    {
        var r = Response(101, slots);
        r[102] = (int)game;
        r[103] = sub;
        PhotonNetwork.networkingPeer.Deliver(r);
        Engine.Frame();
    }

    static OperationResponse Response(byte code, object[] slots)
    {
        var r = new OperationResponse { OperationCode = code };
        for (int i = 0; i < slots.Length; i += 2)
            r[Convert.ToByte(slots[i])] = slots[i + 1];
        return r;
    }

    public static readonly object[][] Games =
    {
        new object[] { (int)GameCode.BA_CAY, "Ba Cây", 6, true, "bacay", 1 },
        new object[] { (int)GameCode.TIEN_LEN_MIEN_NAM, "Tiến Lên", 4, true, "tlmn", 2 },
        new object[] { (int)GameCode.PHOM, "Phỏm", 4, true, "phom", 3 },
        new object[] { (int)GameCode.SAM, "Sâm", 5, true, "sam", 4 },
        new object[] { (int)GameCode.POKER, "Poker", 9, true, "poker", 5 },
        new object[] { (int)GameCode.XOC_DIA, "Xóc Đĩa", 9, true, "xocdia", 6 },
        new object[] { (int)GameCode.MAU_BINH, "Mậu Binh", 4, true, "maubinh", 7 },
    };

    public static readonly object[][] MiniGames =
    {
        new object[] { (int)GameCode.SLOT_MACHINE, "Slot", "true", "1" },
        new object[] { (int)GameCode.TAI_XIU, "Tài Xỉu", "true", "2" },
        new object[] { (int)GameCode.MINI_POKER, "Mini Poker", "true", "3" },
        new object[] { (int)GameCode.TOM_CUA_CA, "Tôm Cua Cá", "true", "4" },
        new object[] { (int)GameCode.UP_DOWN, "Trên Dưới", "true", "5" },
    };

    /// <summary>The server's answer to a log-in: configs (209), the user (201), the game lists (204).</summary>
    public static void AcceptLogin(int id = 7, string name = "player1", long gold = 50000, long zen = 20000)
    {
        Reply(209, 1, 1000, 2, 500, 3, "{}", 4, "{\"Zen\":[1000,5000,10000],\"Gold\":[100,500,1000]}");
        Reply(201, 1, id, 2, name, 3, gold, 4, zen, 7, false, 8, "secret1", 10, "", 11, "0912345678", 12, 3, 13, false, 14, "pwd");
        Reply(204, 1, Games, 2, MiniGames, 3, true);
    }

    /// <summary>Logs in with name and password from the login screen, up to the lobby.</summary>
    public static void LogIn(int id = 7, long gold = 50000, long zen = 20000)
    {
        Start();
        var login = GameController.Instance.PanelLogin;
        login.inputUsername.value = "player1";
        login.inputPassword.value = "secret1";
        login.onLoginClick();
        Engine.Frame();
        AcceptLogin(id, "player1", gold, zen);
    }
}
