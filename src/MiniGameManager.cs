/*
 * Registers and shows the mini games and routes their messages. For each known game code in a list
 * response from the server, InitMiniGameObject instantiates that game's prefab once under this
 * object, keeps it in gamesPanel and registers its IGame component in Games by code.
 * OnOperationResponse forwards server replies to the game named by parameter 102, along with the
 * sub-operation code from parameter 103. ShowGameBoard lifts a game's panels above the mark panel,
 * whose depth Awake records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;


public class MiniGameManager : MonoBehaviour
{
    public GameObject markObject;
    private int markDepth;
    #region Game Objects

    [HideInInspector]
    public GameObject SlotMachineObject;

    public GameObject SlotMachinePrefab;

    [HideInInspector]
    public GameObject TomCuaCaObject;

    public GameObject TomCuaCaPrefabs;

    [HideInInspector]
    public GameObject TaiXiuObject;

    public GameObject TaiXiuPrefab;

    [HideInInspector]
    public GameObject MiniPokerObject;

    public GameObject MiniPokerPrefab;


    [HideInInspector]
    public GameObject UpDownObject;

    public GameObject UpDownPrefab;
    #endregion

    protected static object syncObj = new object();

    private static MiniGameManager _instance;

    public static MiniGameManager Instance
    {
        get { return _instance; }
    }

    public void OnEnable()
    {
        lock (syncObj)
        {
            // Keeps the first enabled instance; later ones leave it unchanged.
            _instance = (_instance == null) ? this : _instance;
        }
    }

    //bấm nút tựa game
    public void onMiniGameClick()
    {
        GameController.Instance.setScreen(ScreenCode.LIST_MINI_GAMES);
    }

    /// <summary>
    /// Registered games keyed by their numeric game code; filled only by AddGame.
    /// </summary>
    private readonly Dictionary<int, IGame> _games = new Dictionary<int, IGame>();

    public Dictionary<int, IGame> Games
    {
        get { return _games; }
    }

    /// <summary>
    /// One instantiated panel per game code, reused when the same code is initialised again.
    /// </summary>
    private readonly Dictionary<GameCode, GameObject> gamesPanel = new Dictionary<GameCode, GameObject>();

    private void AddGame(IGame game)
    {
        try
        {
            // A duplicate code is ignored, so the first registration of a code wins.
            if (!_games.ContainsKey(game.Code))
            {
                _games.Add(game.Code, game);
            }
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("Game register failed {0} {1}", e.Message, e.StackTrace);
        }
    }

    /// <summary>
    /// Get a registered game
    /// </summary>
    /// <param name="code"></param>
    /// <returns>IGame</returns>
    public static IGame GetGame(int code)
    {
        IGame game;
        if (Instance.Games.TryGetValue(code, out game))
            return game;
        return null;
    }

    /// <summary>
    /// Send a request to a game
    /// </summary>
    /// <param name="data"></param>
    public static void SendMessage(Dictionary<byte, object> data)
    {
        // Every mini game request goes out on the single MINI_OPERATION_CODE operation and is sent
        // reliably; parameter 102 carries the game code and 103 the sub-operation.
        PhotonNetwork.networkingPeer.OpCustom(MessageTag.MINI_OPERATION_CODE, data, true);
    }

    public static void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        try
        {
            var gameID = 0;
            object gameIDRaw;
            if (operationResponse.Parameters.TryGetValue((byte)102, out gameIDRaw))
            {
                gameID = (int)gameIDRaw;
            }

            var subOperationCode = 0;
            if (operationResponse.Parameters.TryGetValue((byte)103, out gameIDRaw))
            {
                subOperationCode = (int)gameIDRaw;
            }

            // A missing sub-operation stays 0, so the reply is logged and dropped; a missing game
            // id also stays 0, and that reply reaches no game.
            if (subOperationCode <= 0)
            {
                Debug.LogWarningFormat("Don't understand subOperationCode {0}", subOperationCode);
                return;
            }

            if (gameID > 0)
            {
                IGame selectedGame;
                // A game id with no registered game throws into the catch below, which logs the
                // error and hides the loading popup, as it also does when a parameter cast fails.
                if (_instance.Games.TryGetValue(gameID, out selectedGame))
                {
                    selectedGame.OnOperationResponse(subOperationCode, operationResponse);
                }
                else
                    throw new Exception(string.Format("Game {0} not registered or not enable", gameID));

            }
        }
        catch (Exception ex)
        {
            Debug.LogFormat("OnOperationResponse: {0} {1}", ex.Message, ex.StackTrace);
            PopupLoading.Hide();
        }
    }

    private void Awake()
    {
        // The mark panel's depth is recorded once as the base that ShowGameBoard stacks game
        // panels above; all children start hidden.
        markDepth = markObject.GetComponent<UIPanel>().depth;
        foreach (Transform obj in transform)
        {
            obj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// S_MINIGAME_LIST_RES handler
    /// </summary>
    /// <param name="data">Array of array [gamecode, name, enable]</param>
    public static void OnSMiniGameListResponse(object[][] data)
    {
        foreach (var row in data)
        {
            var gameCode = (GameCode)row[0];
            var name = row[1].ToString();
            // Each row needs four entries: the code, a name, an enable flag parsed from its text
            // (e.g. "True") and a sort number parsed from its text. Codes that have no prefab
            // field are logged and skipped.
            var enable = bool.Parse(row[2].ToString());
            var sort = int.Parse(row[3].ToString());
            switch (gameCode)
            {
                case GameCode.SLOT_MACHINE:
                    Instance.InitMiniGameObject(Instance.SlotMachinePrefab, gameCode, name, enable, ref Instance.SlotMachineObject, sort);
                    break;
                case GameCode.TOM_CUA_CA:
                    Instance.InitMiniGameObject(Instance.TomCuaCaPrefabs, gameCode, name, enable, ref Instance.TomCuaCaObject, sort);
                    break;
                case GameCode.TAI_XIU:
                    Instance.InitMiniGameObject(Instance.TaiXiuPrefab, gameCode, name, enable, ref Instance.TaiXiuObject, sort);
                    break;
                case GameCode.MINI_POKER:
                    Instance.InitMiniGameObject(Instance.MiniPokerPrefab, gameCode, name, enable, ref Instance.MiniPokerObject,
                        sort);
                    break;
                case GameCode.UP_DOWN:
                    Instance.InitMiniGameObject(Instance.UpDownPrefab, gameCode, name, enable, ref Instance.UpDownObject, sort);
                    break;
                default:
                    Debug.Log("Unknown game " + name);
                    break;
            }
        }
    }

    public void InitMiniGameObject(GameObject prefab, GameCode code, string name, bool enable, ref GameObject obj, int sort)
    {
        //Cach su dung khi prefab load tu bundle se null
        if (prefab == null)
            return;

        // Does nothing when obj is already set, so a later list response with a new name or enable
        // value does not update an existing game.
        if (obj == null)
        {
            // obj is a ref to one of the public fields, so after this call that field points at
            // the panel kept in gamesPanel.
            if (gamesPanel.ContainsKey(code))
            {
                obj = gamesPanel[code];
            }
            if (obj == null)
            {
                // New panels are parented to this manager at its origin with unit scale, and stay
                // inactive until ShowGameBoard.
                obj = Instantiate(prefab);
                obj.transform.parent = transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);
                gamesPanel.Add(code, obj);
            }

            // The prefab must carry an IGame component; its code, enable flag, name and sort order
            // come from the server row.
            var game = obj.GetComponent<IGame>();
            game.Code = (int)code;
            game.Enable = enable;
            game.Name = name;
            game.Sort = sort;
            Instance.AddGame(game);
        }
    }

    public void ShowGameBoard(GameCode code)
    {
        // Hides every game panel first, so at most one is visible afterwards.
        foreach (var gameObj in gamesPanel.Values)
        {
            gameObj.SetActive(false);
        }
        if (!gamesPanel.ContainsKey(code))
            return;
        var panel = gamesPanel[code];
        var rootPanel = panel.GetComponent<UIPanel>();
        int rootDepth = rootPanel.depth;
        foreach (var p in rootPanel.GetComponentsInChildren<UIPanel>(true))
        {
            // Rebases the depths so the root sits just above the mark and the children keep their
            // offsets: with a mark depth of 10, a root at 0 becomes 11 and a child at 3 becomes
            // 14. sortingOrder follows the depth.
            p.depth = markDepth + (p.depth - rootDepth) + 1;
            p.sortingOrder = p.depth ;
        }

        markObject.SetActive(true);
            
        panel.SetActive(true);
    }

    public void HideGameBoard(GameCode code)
    {
        // An unknown code returns without hiding the mark.
        if (!gamesPanel.ContainsKey(code))
            return;

            var panel = gamesPanel[code];
            panel.SetActive(false);
        markObject.SetActive(false);
    }

    /// <summary>
    /// Override trong MiniGameManager thay vì trong IGame.
    /// </summary>
    /// <param name="gameCode"></param>
    public static void JoinGameRequest(GameCode gameCode)
    {
        // If mini poker is already open, no request is sent: every other registered game is
        // closed, and MiniPokerManager's object is moved back to the origin.
        if(gameCode == GameCode.MINI_POKER 
            && Instance.MiniPokerObject != null 
            && Instance.MiniPokerObject.activeSelf)
        {
            GameController.Instance.GeneralBoardController.onClosePnMG();
            foreach (IGame game in Instance.Games.Values)
            {
                if (game.Code != (int)gameCode)
                    game.OnCloseGame();
            }
            MiniPokerManager.Instance.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            // Shows the loading popup before the join request; an unregistered code hides it again
            // and sends nothing.
            PopupLoading.Show(false);
            var game = GetGame((int) gameCode);
            if (game == null)
            {
                Debug.LogErrorFormat("Invalid minigame with code {0}", gameCode);
                PopupLoading.Hide();
                return;
            }
            GameController.Instance.GeneralBoardController.onClosePnMG();
            if(NetworkController.Instance.isDebug)
                Debug.LogWarning("M_MINIGAME_JOIN_GAME_REQ");
            // Join request: game code in 102 and sub-operation 301.
            SendMessage(new Dictionary<byte, object>
                {
                    {(byte) 102, game.Code},
                    {(byte) 103, 301}
                });
        }
    }

    public static void GetMiniGameListRequest()
    {
        if(NetworkController.Instance.isDebug)
            Debug.LogWarning("M_MINIGAME_LIST_REQ");
        // The list request carries only sub-operation 300, with no game code.
        SendMessage(new Dictionary<byte, object>
                {
                    {(byte) 103, 300}
                });
    }
}
