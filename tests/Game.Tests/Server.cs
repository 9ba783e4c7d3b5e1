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

    /// <summary>A JSON reply (slot 1, UTF-8) with the tag; one frame runs.</summary>
    public static void ReplyJson(int tag, string json)
    {
        Reply(tag, 1, System.Text.Encoding.UTF8.GetBytes(json));
    }

    /// <summary>The JSON of the last JSON request sent with the tag.</summary>
    public static SimpleJSON.JSONNode LastJson(int tag)
    {
        return SimpleJSON.JSON.Parse(System.Text.Encoding.UTF8.GetString((byte[])Last(tag)[1]));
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

    /// <summary>
    /// The slots of a board's infos (206) with the players seated in the order given, each with
    /// 100000 of balance; extra slots of the game follow.
    /// </summary>
    public static object[] BoardInfo(long board_id, int owner_id, BoardStatus status, long bet, int[] ids, params object[] extra)
    {
        int n = ids.Length;
        var positions = Enumerable.Range(0, n).ToArray();
        var slots = new List<object>
        {
            1, board_id, 2, owner_id, 3, (int)status, 4, bet, 17, 4, 5, ids,
            6, ids.Select(i => "player" + i).ToArray(), 42, ids.Select(i => "Người " + i).ToArray(),
            7, Enumerable.Repeat(100000L, n).ToArray(), 8, positions,
            9, Enumerable.Repeat((int)PlayerStatus.PLAYING, n).ToArray(), 10, new int[n], 11, new bool[n],
            13, new int[n], 14, new int[n], 15, Enumerable.Repeat("2026-01-01", n).ToArray(),
            16, Enumerable.Repeat("", n).ToArray(), 19, Enumerable.Repeat("HN", n).ToArray(), 20, new int[n],
            40, new long[n], 43, Enumerable.Repeat(100000L, n).ToArray(), 44, Enumerable.Repeat(100000L, n).ToArray(),
            41, (int)TypeMoney.Zen, 12, (int)PlayerStatus.PLAYING,
        };
        slots.AddRange(extra);
        return slots.ToArray();
    }

    /// <summary>Logs in, opens the game's board list (203) and joins a board (206) with the slots given.</summary>
    public static void JoinBoard(GameCode game, object[] board_info)
    {
        LogIn();
        Reply(203, 1, (int)game, 2, (int)RoomType.BINH_DAN, 4, (int)TypeMoney.Zen,
            3, new[] { new object[] { 11L, "Bàn 11", (int)TypeBoard.DEFAULT, (int)TypeMoney.Zen, 1000L, 4, 1 } });
        Reply(206, board_info);
    }
}
