/*
 * Acts as the central client controller: it receives decoded server responses, copies their
 * numbered parameters into static state and hands the results to the matching panels and popups.
 * It also switches between the login, game-list, board-list and in-board screens. The single
 * instance registers itself in Awake, then builds the game-code-to-board map and opens the login
 * screen. The static members (current game, room, board, config flags and mailbox) are shared with
 * the rest of the client through the class name. Most handlers assume Awake has already run,
 * because they reach panels through Instance and boards through ListBoards. The usual order is
 * config load, then login, then the game list, the board list and board info, and each step sets
 * the ids the next one reads.
 */
using AdminCMS.Common;
using Assets.Kp.References;
using Assets.Kp.Shop;
using ExitGames.Client.Photon;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last-woken controller; static helpers such as RunCoroutine, CreatePopup
    /// and the UnRead setter dereference it, so they need Awake to have run first.
    /// </summary>
    [HideInInspector]
    public static GameController Instance;
    /// <summary>
    /// Filled by GetCPid from the integer text in CP.txt; it keeps its previous value when the file
    /// can't be read or parsed.
    /// </summary>
    [HideInInspector]
    public int CPId;
    /// <summary>
    /// Parent of popups. Awake clears its children, CreatePopup places new popups here, and
    /// checkAllPopupClose and closeAllPopup scan its direct children.
    /// </summary>
    public GameObject popupsContainer;
    /// <summary>
    /// Every direct child of this object and of inBoardContainer is deactivated by HideAllScreen on
    /// each screen change.
    /// </summary>
    public GameObject outBoardContainer;
    public GameObject inBoardContainer;

    /// <summary>
    /// Label for the countdown drawn by updateTimePhien; it is only rewritten while its GameObject
    /// is active.
    /// </summary>
    public UILabel lbTimeCountMiniGame;
    public UILabel lblVersion;
    public PanelLogin PanelLogin;
    public PanelRegister PanelRegister;
    public PanelGeneral PanelGeneral;
    public PanelBoardControl PanelBoardControl;
    public PanelTop PanelTop;
    public PanelJackPotInfo PanelJackPotInfo;
    public GameObject PanelFloatingMiniGame;
    public GameObject Notification;
    public GeneralBoardController GeneralBoardController;
    public BaCayBoardController BaCayBoardController;
    public TlmnBoardController TlmnBoardController;
    public PhomBoardController PhomBoardController;
    public SamBoardController SamBoardController;
    public PokerBoardController PokerBoardController;
    public XocDiaController XocDiaController;
    public MauBinhBoardController MauBinhBoardController;
    /// <summary>
    /// Shown in lblVersion. On Android, Awake overwrites it with the package versionName, and
    /// CallApiGetPhone compares it with the server value.
    /// </summary>
    public string Version;
    [HideInInspector]
    public string VersionCode;
    public ConfigData DataConfig;
    /// <summary>
    /// Fallback number the Hotline getter formats when no "HotLine" preference has been saved.
    /// </summary>
    public string DefaulHotLine;

    public int TotalTimePhien;
    public int CurentTimePhien;

    private string _hotline;
    /// <summary>
    /// Replaced wholesale by OnJackPotInfo from the server JSON map before PanelJackPotInfo is
    /// re-initialised.
    /// </summary>
    public Dictionary<string, int> cacheListJackPot = new Dictionary<string, int>();
    public string Hotline
    {
        // The getter always reloads from PlayerPrefs, so a value set earlier (even in a previous
        // session) wins over DefaulHotLine. With no saved key and DefaulHotLine "123" it returns
        // "HotLine: 123".
        get
        {
            _hotline = PlayerPrefs.GetString("HotLine", string.Format("HotLine: {0}", DefaulHotLine));
            return _hotline;
        }
        // Persists the value and pushes it straight into the login label when that panel exists;
        // an empty string blanks the label.
        set
        {
            _hotline = value;
            if (Instance.PanelLogin != null)
                Instance.PanelLogin.lblHotline.text = _hotline;
            PlayerPrefs.SetString("HotLine", _hotline);
        }
    }

    private static int _TotalTimePhien { get; set; }
    private static int _CurentTimePhien { get; set; }

    /// <summary>
    /// Formats CurentTimePhien seconds as minutes:seconds with two-digit seconds. For example, 125
    /// gives 2 minutes and 5 seconds, shown as "2:05"; 59 gives "0:59".
    /// </summary>
    public void updateTimePhien()
    {
        if (lbTimeCountMiniGame.gameObject.activeSelf == true)
        {
            int minutes = CurentTimePhien / 60;
            int seconds = CurentTimePhien % 60;

            lbTimeCountMiniGame.text = minutes.ToString() + ":" + seconds.ToString("00");
        }
    }

    public static ScreenCode CurrentScreen { get; set; }
    public static bool DataConfigLoaded { get; set; }
    public static bool Resume { get; set; }
    public static List<CGame> ListGames { get; set; }
    public static GameCode CurrentGameId { get; set; }
    public static bool IsLogin { get; set; }
    /// <summary>
    /// Returns null before the game list arrives or while no game is selected. Otherwise it returns
    /// the first listed game whose Id equals CurrentGameId, or null if none matches.
    /// </summary>
    public static CGame CurrentGame
    {
        get
        {
            if (ListGames == null || CurrentGameId == GameCode.NONE)
                return null;
            return ListGames.FirstOrDefault(game => game.Id == CurrentGameId);
        }
    }

    public static List<CRoomData> ListRoomDatas { get; set; }

    /// <summary>
    /// Bound to PhotonNetwork.Disconnect in Awake so other code can drop the connection without
    /// referencing Photon directly.
    /// </summary>
    public static System.Action OnDisConnect;

    /// <summary>
    /// Built in Awake with one entry for each of the seven board games; CurrentBoard looks boards
    /// up here by CurrentGameId.
    /// </summary>
    private static Dictionary<GameCode, BaseBoardController> ListBoards;

    /// <summary>
    /// Only valid while CurrentGameId is one of the seven codes registered in Awake; any other
    /// code, including NONE, makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public static BaseBoardController CurrentBoard
    {
        get
        {
            return ListBoards[CurrentGameId];
        }
    }

    public static RoomType CurrentRoomId { get; set; }
    public static TypeMoney TypeMoneyBet { get; set; }
    public static List<CTelCo> ListTelcos { get; set; }
    public static List<CSMS> ListSMSs { get; set; }
    public static List<CPromotion> ListPromotions { get; set; }
    public static List<int> ListLuckyWheelValue { get; set; }
    public static bool IsLuckyWheelActive { get; set; }
    public static int DefaultBet { get; set; }
    public static int GiftInBoardPrice { get; set; }

    /// <summary>
    /// Applies the server config. Keys 1 to 4 are read unconditionally; every later key is optional
    /// and either falls back to a default or leaves the earlier value in place. The order matters:
    /// HiddenConfig.init runs before the per-version hidden flags (keys 20 to 28), and keys 41 and
    /// 42 are applied last, so they override the charge-card and cash-out flags from 27 and 28.
    /// </summary>
    public static void onLoadDataConfigs(OperationResponse operation_response)
    {
        // The loaded flag is raised before any parsing, so a parse failure further down still
        // leaves it true.
        DataConfigLoaded = true;
        GameController.DefaultBet = (int)operation_response[(byte)1];
        GameController.GiftInBoardPrice = (int)operation_response[(byte)2];
        var jsonConfig = operation_response[(byte)3].ToString();
        Config.DataConfig = JsonMapper.ToObject<ConfigData>(jsonConfig);
        var tableData = operation_response[(byte)4].ToString();
        Debug.Log(tableData);
        // Parsed as a map from string keys to integer lists; the raw JSON is logged first.
        BoardConfig.GameTableConfigs = JsonMapper.ToObject<Dictionary<string, List<int>>>(tableData);
        if (operation_response.Parameters.Keys.Contains((byte)5))
        {
            var chargeListJson = operation_response[(byte)5].ToString();
            Const.SmsList = JsonMapper.ToObject<List<CSMS>>(chargeListJson);
        }

        // Keys 8 and 7 use an integer 1 to mean blocked. Any other value, or a missing key, clears
        // the flag.
        if (operation_response.Parameters.ContainsKey((byte)8))
        {
            CANT_OPEN_CASH_OUT = (int)operation_response[(byte)8] == 1;
        }
        else
        {
            CANT_OPEN_CASH_OUT = false;
        }

        if (operation_response.Parameters.ContainsKey((byte)7))
        {
            CANT_GIFT = (int)operation_response[(byte)7] == 1;
        }
        else
        {
            CANT_GIFT = false;
        }

        if (operation_response.Parameters.ContainsKey((byte)6))
        {
            var iapJson = operation_response[(byte)6].ToString();
            var exchangeItems = JsonMapper.ToObject<ExchangeItem[]>(iapJson);
            Const.ListExchangeData = new List<ExchangeItem>(exchangeItems);
        }

        if (operation_response.Parameters.ContainsKey((byte)9))
        {
            var hotline = operation_response[(byte)9].ToString();
            // When the phone number is to be hidden, an empty hotline is stored and shown instead
            // of the formatted server number.
            Instance.Hotline = Instance.IsHidePhoneNumber ? string.Empty : string.Format("HotLine: {0}", hotline);
        }
        if (operation_response.Parameters.ContainsKey((byte)10))
        {
            var rateChargeCard = operation_response[(byte)10].ToString();
            Const.RATE_CHARGE_CARD = rateChargeCard;
        }
        if (operation_response.Parameters.ContainsKey((byte)11))
        {
            var rateSms = operation_response[(byte)11].ToString();
            Const.RATE_SMS = rateSms;
        }

        if (operation_response.Parameters.Keys.Contains((byte)12))
        {
            var chargeCardListJson = operation_response[(byte)12].ToString();
            Const.PhoneCardList = JsonMapper.ToObject<List<int>>(chargeCardListJson);
        }

        if (operation_response.Parameters.Keys.Contains((byte)13))
        {
            var cashoutListJson = operation_response[(byte)13].ToString();
            Const.ListCashOut = JsonMapper.ToObject<List<CashOutItem>>(cashoutListJson);
        }

        if (operation_response.Parameters.Keys.Contains((byte)14))
        {
            var vipContentsJson = operation_response[(byte)14].ToString();
            Const.VipContents = JsonMapper.ToObject<List<VipContent>>(vipContentsJson);
        }

        if (operation_response.Parameters.Keys.Contains((byte)15))
        {
            var iapContentsJson = operation_response[(byte)15].ToString();
            Const.IapContents = JsonMapper.ToObject<List<IapContent>>(iapContentsJson);
        }

        // Picks the entry whose VersionCode equals this build's code. If none matches, a model
        // with empty strings and every feature flag false is stored, so feature checks never meet
        // a null config.
        if (operation_response.Parameters.Keys.Contains((byte)16))
        {
            var listVersion = JsonMapper.ToObject<List<VersionModel>>(operation_response[(byte)16].ToString());
            Const.VersionConfig = listVersion.FirstOrDefault(x => x.VersionCode.Equals(Instance.VersionCode));
            if (Const.VersionConfig == null)
            {
                Const.VersionConfig = new VersionModel
                {
                    Os = string.Empty,
                    Version = string.Empty,
                    VersionCode = string.Empty,
                    NapThe = false,
                    DoiThuong = false,
                    NapSMS = false,
                    RuleCharge = false
                };
            }
        }
        // Same selection as key 16, for the second model type; when no code matches, the fallback
        // also has every flag off.
        if (operation_response.Parameters.Keys.Contains((byte)17))
        {
            var listVersion = JsonMapper.ToObject<List<SubVersionModel>>(operation_response[(byte)17].ToString());
            Const.SubVersionConfig = listVersion.FirstOrDefault(x => x.VersionCode.Equals(Instance.VersionCode));
            if (Const.SubVersionConfig == null)
            {
                Const.SubVersionConfig = new SubVersionModel
                {
                    Os = string.Empty,
                    Version = string.Empty,
                    VersionCode = string.Empty,
                    NapIap = false,
                    News = false,
                };
            }
        }

        // Mailbox capacity read by receiveMail; it defaults to 10 when the server omits it.
        if (operation_response.Parameters.Keys.Contains((byte)40))
        {
            MailboxLimit = (int)operation_response[(byte)40];
        }
        else
        {
            MailboxLimit = 10;
        }
        if (operation_response.Parameters.Keys.Contains((byte)43))
        {
            ListLuckyWheelValue = ((int[])operation_response[(byte)43]).ToList();
        }
        else
        {
            ListLuckyWheelValue = new List<int>();
        }
        // The lucky wheel defaults to active and automatic ads default to off when these keys are
        // absent; onGameListResponse can override the wheel flag later.
        if (operation_response.Parameters.Keys.Contains((byte)45))
        {
            GameController.IsLuckyWheelActive = (bool)operation_response[(byte)45];
        }
        else
        {
            GameController.IsLuckyWheelActive = true;
        }
        if (operation_response.Parameters.Keys.Contains((byte)46))
        {
            GameController.IsAutoShowAds = (bool)operation_response[(byte)46];
        }
        else
        {
            GameController.IsAutoShowAds = false;
        }
        HiddenConfig.init();

        // Key 20 is an array of version codes, and keys 21 and 23 to 28 are bool arrays aligned
        // with it by index. For example, with codes ["10","11"] and a VersionCode of "11" the
        // index is 1, so each flag takes data[1]. If this build's code isn't listed, none of these
        // flags change.
        if (operation_response.Parameters.Keys.Contains((byte)20))
        {
            List<string> listVersionCode = new List<string>((string[])operation_response[(byte)20]);
            if (listVersionCode != null && listVersionCode.Count > 0)
            {
                var versionCode = listVersionCode.Find(x => x == Instance.VersionCode);
                if (!string.IsNullOrEmpty(versionCode))
                {
                    var index = listVersionCode.IndexOf(versionCode);
                    if (operation_response.Parameters.Keys.Contains((byte)21))
                    {
                        bool[] data = (bool[])operation_response[(byte)21];
                        // Assumes each bool array is at least as long as the version-code array; a
                        // shorter array throws IndexOutOfRangeException here.
                        HiddenConfig.IsHiddenNapThe = data[index];
                    }
                    if (operation_response.Parameters.Keys.Contains((byte)23))
                    {
                        bool[] data = (bool[])operation_response[(byte)23];
                        HiddenConfig.IsHiddenNapSMS = data[index];
                    }
                    if (operation_response.Parameters.Keys.Contains((byte)24))
                    {
                        bool[] data = (bool[])operation_response[(byte)24];
                        HiddenConfig.IsHiddenRuleCharge = data[index];
                    }
                    if (operation_response.Parameters.Keys.Contains((byte)25))
                    {
                        bool[] data = (bool[])operation_response[(byte)25];
                        HiddenConfig.IsHiddenNews = data[index];
                    }
                    if (operation_response.Parameters.Keys.Contains((byte)26))
                    {
                        bool[] data = (bool[])operation_response[(byte)26];
                        HiddenConfig.IsHiddenNapIap = data[index];
                    }
                    if (operation_response.Parameters.Keys.Contains((byte)27))
                    {
                        bool[] data = (bool[])operation_response[(byte)27];
                        HiddenConfig.IsHiddenBtnChargeCard = data[index];
                    }
                    if (operation_response.Parameters.Keys.Contains((byte)28))
                    {
                        bool[] data = (bool[])operation_response[(byte)28];
                        HiddenConfig.IsHiddenBtnCashOut = data[index];
                    }
                }
            }
        }

        // Unlike keys 27 and 28, these apply to every version and run last, so they take
        // precedence.
        if (operation_response.Parameters.Keys.Contains((byte)41))
        {
            var hidden_btn_charge_card = (bool)operation_response[(byte)41];
            HiddenConfig.IsHiddenBtnChargeCard = hidden_btn_charge_card;
        }
        if (operation_response.Parameters.Keys.Contains((byte)42))
        {
            var hidden_btn_cash_out = (bool)operation_response[(byte)42];
            HiddenConfig.IsHiddenBtnCashOut = hidden_btn_cash_out;
        }
    }

    /// <summary>
    /// Only Tai Xiu phase updates are acted on; responses for any other game code are parsed and
    /// ignored.
    /// </summary>
    public void onTimePhienResponse(OperationResponse operation_response)
    {
        GameCode gameId = (GameCode)operation_response[(byte)1];
        long boardId = (long)operation_response[(byte)2];
        StatusWait statusWait = (StatusWait)operation_response[(byte)3];
        int time = (int)operation_response[(byte)4];
        bool statusResult = (bool)operation_response[(byte)5];
        if (gameId == GameCode.TAI_XIU)
        {
            // The info manager is created lazily as a component on this object the first time a
            // Tai Xiu phase arrives, then re-initialised with each update.
            if (TaixiuShortInfoManager.instance == null)
            {
                TaixiuShortInfoManager.instance = gameObject.AddComponent<TaixiuShortInfoManager>();
            }
            TaixiuShortInfoManager.instance.Init(statusWait, time, statusResult);
        }
    }
    /// <summary>
    /// Completes login. It stores the user identity through Mine.init, decides between resuming a
    /// game and showing the game list, then requests mail and resets the reconnect counter.
    /// </summary>
    public void onLoginResponse(OperationResponse operation_response)
    {
        int userId = (int)operation_response[(byte)1];
        string displayName = (string)operation_response[(byte)2];
        long gold = (long)operation_response[(byte)3];
        long zen = (long)operation_response[(byte)4];
        bool hadGift = (bool)operation_response[(byte)7];
        string password = (string)operation_response[(byte)8];
        string facebookId = (string)operation_response[(byte)10];
        string phone_number = (string)operation_response[(byte)11];
        int level = (int)operation_response[(byte)12];
        Debug.Log("Level ---" + (int)operation_response[(byte)12]);
        bool active_vip = (bool)operation_response[(byte)13];
        string pwd = (string)operation_response[(byte)14];
        IsLogout = false;
        IsLogin = true;
        Mine.init(userId, displayName, password, pwd, gold, zen, hadGift, facebookId, phone_number, level);
        ShopClient.GetInstance().CheckSubscription();

        // The server sends keys 5 and 6 only when the user is still seated in a game. Resume is
        // set true here and never cleared in this method, so without those keys it keeps any
        // earlier value.
        if (operation_response.Parameters.ContainsKey((byte)5) && operation_response.Parameters.ContainsKey((byte)6))
        {
            CurrentGameId = (GameCode)(operation_response[(byte)5]);
            CurrentRoomId = (RoomType)(operation_response[(byte)6]);
            Resume = true;
        }
        // Runs before the branch, so credentials are saved in both the resume and the fresh-login
        // path.
        saveUserLoginInfos();
        if (!Resume)
        {
            // A fresh login clears the current game and asks for the game list; its response then
            // switches to the list screen.
            CurrentGameId = GameCode.NONE;
            MessageSender.MGameListRequest();
        }
        else
        {
            // When resuming, automatic ads are disabled so the ad popup won't open on the way back
            // to a board.
            GameController.IsAutoShowAds = false;
        }
        PopupLoading.Show(false);
        MessageSender.MGetListMails();
        NetworkController.Instance.CountReconnect = 0;
    }

    /// <summary>
    /// Writes the saved-login preferences. The password is kept only when the "save password"
    /// checkbox is ticked, and the Facebook id only for Facebook logins. The final SavePassword
    /// value follows the checkbox.
    /// </summary>
    private void saveUserLoginInfos()
    {
        PlayerPrefs.SetString("Username", Mine.Name);
        PlayerPrefs.SetString("Password", this.PanelLogin.CheckBoxSavePassword.value ? Mine.Password : string.Empty);
        PlayerPrefs.SetString("FacebookId", LoginType == global::LoginType.FACEBOOK ? Mine.FacebookId : string.Empty);
        PlayerPrefs.SetString("LastLogin", LoginType.ToString());
        PlayerPrefs.SetString("SavePassword", "true");
        if (this.PanelLogin.CheckBoxSavePassword.value)
        {
            PlayerPrefs.SetString("SavePassword", "true");
        }
        else
        {
            PlayerPrefs.SetString("SavePassword", "false");
        }
    }

    /// <summary>
    /// Each game row is an object array in the fixed order id, name, max players, active, short
    /// name and sort; a row in another order or of another type fails the cast.
    /// </summary>
    public void onGameListResponse(OperationResponse operation_response)
    {
        ListGames = new List<CGame>();
        object[][] games = (object[][])operation_response[(byte)1];
        for (int i = 0; i < games.Length; i++)
        {
            CGame game = new CGame();
            game.Id = (GameCode)games[i][0];
            game.Name = (string)games[i][1];
            game.MaxPlayerInBoard = (int)games[i][2];
            game.Active = (bool)games[i][3];
            game.SortName = (string)games[i][4];
            game.Sort = (int)games[i][5];
            ListGames.Add(game);
        }

        // Mini-game rows are passed through unparsed for MiniGameManager to decode.
        object[][] miniGames = (object[][])operation_response[(byte)2];
        MiniGameManager.OnSMiniGameListResponse(miniGames);

        GameController.IsLuckyWheelActive = (bool)operation_response[(byte)3];

        // Switching to LIST_GAMES is also what triggers the one-time ad request when IsAutoShowAds
        // is set.
        Instance.setScreen(ScreenCode.LIST_GAMES);
        PopupLoading.Hide();
    }

    /// <summary>
    /// Sets the current game and room from the response before building the board list, because the
    /// panel title comes from CurrentGame. Each board row is ordered id, name, board type, money
    /// type, required money, max players, player count.
    /// </summary>
    public void onBoardListResponse(OperationResponse operation_response)
    {
        PopupLoading.Hide();
        GameController.CurrentGameId = (GameCode)operation_response[(byte)1];
        GameController.CurrentRoomId = (RoomType)operation_response[(byte)2];
        var type = (TypeMoney)operation_response[(byte)4];
        var listBoard = new List<CBoard>();
        object[][] objs = (object[][])operation_response[(byte)3];
        for (int i = 0; i < objs.Length; i++)
        {
            CBoard board = new CBoard();
            board.Id = (long)objs[i][0];
            board.Name = (string)objs[i][1];
            board.BoardType = (TypeBoard)objs[i][2];
            board.BetMoneyType = (TypeMoney)objs[i][3];
            board.MoneyRequire = (long)objs[i][4];
            board.MaxPlayer = (int)objs[i][5];
            board.NumPlayer = (int)objs[i][6];
            listBoard.Add(board);
        }

        // setScreen hides every screen and popup, so it is only called when coming from another
        // screen; a refresh while the list is shown leaves open popups alone.
        if (CurrentScreen != ScreenCode.LIST_BOARDS)
        {
            setScreen(ScreenCode.LIST_BOARDS);
        }
        PanelBoardControl.ShowListBoard(listBoard);
        PanelBoardControl.SetGameCode(CurrentGameId, CurrentGame.Name);

    }

    /// <summary>
    /// The screen switches first, which activates GeneralBoardController before the game-specific
    /// board (chosen by CurrentGameId) handles the data.
    /// </summary>
    public void onBoardInfosResponse(OperationResponse operation_response)
    {
        setScreen(ScreenCode.IN_BOARD);
        CurrentBoard.onBoardInfosResponse(operation_response);
    }

    public void onUpdateRoomStatus(OperationResponse operation_response)
    {

    }

    public void onUpdateBoardStatus(OperationResponse operation_response)
    {

    }

    /// <summary>
    /// Each player row holds id, name and two balances. The balance in column 2 is used when the
    /// bet currency is Zen, otherwise the one in column 3.
    /// </summary>
    public void onGetPlayerToInviteResponse(OperationResponse operation_response)
    {
        InviteToPlayType type = (InviteToPlayType)operation_response[(byte)1];
        object[][] objs = (object[][])operation_response[(byte)2];
        var players = new List<CPlayer>();
        for (int i = 0; i < objs.Length; i++)
        {
            CPlayer player = new CPlayer();
            player.Id = (int)objs[i][0];
            player.DisplayName = (string)objs[i][1];
            player.Balance = (TypeMoneyBet == TypeMoney.Zen ? (long)objs[i][2] : (long)objs[i][3]);
            players.Add(player);
        }
        PopupInviteToPlay.show(type, players);

    }

    /// <summary>
    /// A non-empty JSON string opens the ad popup. A null or empty string shows a fixed toast
    /// instead, and the loading popup is hidden either way.
    /// </summary>
    public void onReceiveAds(OperationResponse operation_response)
    {
        string data = (string)operation_response[(byte)1];
        if (!string.IsNullOrEmpty(data))
        {
            CAds[] ads = JsonMapper.ToObject<CAds[]>(data);
            PopupAds.show(ads);
            PopupLoading.Hide();
        }
        else
        {
            PopupLoading.Hide();
            PopupToast.Show("Chưa có tin tức mới!");
        }
    }

    /// <summary>
    /// On success, gold and zen default to 0 when their keys are absent and are credited (zen
    /// first) before the validation message is shown. The message from key 4 is shown on both
    /// success and failure.
    /// </summary>
    public void onValidationGiftCode(OperationResponse operation_response)
    {
        bool result = (bool)operation_response[(byte)1];
        string error_message = (string)operation_response[(byte)4];
        if (result == true)
        {
            long gold = 0;
            long zen = 0;
            if (operation_response.Parameters.ContainsKey((byte)2))
            {
                gold = (long)operation_response[(byte)2];
            }
            if (operation_response.Parameters.ContainsKey((byte)3))
            {
                zen = (long)operation_response[(byte)3];
            }
            PopupGift.instance.onReceiveGiftInGiftCodeSuccess((long)zen, (long)gold);
        }

        PopupGift.instance.showValidateGiftCode(error_message);


    }

    /// <summary>
    /// Rebuilds bonus records from six parallel arrays indexed by position; the length of the
    /// user-id array sets the count, so the other arrays must be at least as long. The assembled
    /// array is then passed to any OnResponseOnlineBonus subscribers.
    /// </summary>
    public void onResponseOnlineBonus(OperationResponse operationResponse)
    {
        int[] userId = operationResponse[(byte)1] as int[];
        long[] gold = operationResponse[(byte)2] as long[];
        int[] logCode = operationResponse[(byte)3] as int[];
        bool[] allow = operationResponse[(byte)4] as bool[];
        bool[] isUsed = operationResponse[(byte)5] as bool[];
        string[] content = operationResponse[(byte)6] as string[];

        OnlineBonus[] data = new OnlineBonus[userId.Length];
        for (int i = 0; i < userId.Length; i++)
        {
            data[i] = new OnlineBonus();
            data[i].UserId = userId[i];
            data[i].Gold = gold[i];
            data[i].LogCode = logCode[i];
            data[i].Allow = allow[i];
            data[i].Used = isUsed[i];
            data[i].Content = content[i];
        }

        if (OnResponseOnlineBonus != null)
        {
            OnResponseOnlineBonus(data);
        }
    }

    /// <summary>
    /// Same parallel-array decoding as onResponseOnlineBonus, but delivered to
    /// OnResponseOnlineDayBonus subscribers.
    /// </summary>
    public void onResponseOnlineDayBonus(OperationResponse operationResponse)
    {
        int[] userId = operationResponse[(byte)1] as int[];
        long[] gold = operationResponse[(byte)2] as long[];
        int[] logCode = operationResponse[(byte)3] as int[];
        bool[] allow = operationResponse[(byte)4] as bool[];
        bool[] isUsed = operationResponse[(byte)5] as bool[];
        string[] content = operationResponse[(byte)6] as string[];

        OnlineBonus[] data = new OnlineBonus[userId.Length];
        for (int i = 0; i < userId.Length; i++)
        {
            data[i] = new OnlineBonus();
            data[i].UserId = userId[i];
            data[i].Gold = gold[i];
            data[i].LogCode = logCode[i];
            data[i].Allow = allow[i];
            data[i].Used = isUsed[i];
            data[i].Content = content[i];
        }

        if (OnResponseOnlineDayBonus != null)
        {
            OnResponseOnlineDayBonus(data);
        }
    }

    /// <summary>
    /// A value of -1 marks a missing amount and yields an empty amount text. Otherwise the amount
    /// is followed by a currency word picked from TypeMoneyBet; for example, 5000 with Gold gives
    /// "5000 Xu" inside the localized "get_jack_pot" format. The win effect is shown with the raw
    /// value, including -1.
    /// </summary>
    public void winJackPot(OperationResponse operationResponse)
    {
        long numbers = -1;
        if (operationResponse.Parameters.ContainsKey((byte)1))
        {
            numbers = (long)operationResponse[(byte)1];
        }
        if (CurrentScreen == ScreenCode.IN_BOARD)
        {

            PopupToast.Show(string.Format(Localization.Get("get_jack_pot"), (numbers != -1 ? string.Format("{0} {1}", numbers, (TypeMoneyBet == TypeMoney.Gold ? "Xu" : "Gem")) : string.Empty)));
        }
        else
        {
            PopupToast.Show(string.Format(Localization.Get("get_jack_pot"), (numbers != -1 ? string.Format("{0} {1}", numbers, (TypeMoneyBet == TypeMoney.Gold ? "Xu" : "Gem")) : string.Empty)));
        }

        JackpotWinEffect.Show(numbers);

    }
    /// <summary>
    /// Keys 1 to 5 are parallel arrays with one entry per history row. Of the paging fields, only
    /// the page number is passed on to the charge popup.
    /// </summary>
    public void makeZenHistory(OperationResponse operation_response)
    {
        string[] datetimes = (string[])operation_response[(byte)1];
        long[] costs = (long[])operation_response[(byte)2];
        long[] balances = (long[])operation_response[(byte)3];
        long[] exchanges = (long[])operation_response[(byte)4];
        string[] contents = (string[])operation_response[(byte)5];
        TypeMoney typeMoney = (TypeMoney)(operation_response[(byte)6]);
        int total_record = (int)(operation_response[(byte)7]);
        int page = (int)(operation_response[(byte)8]);
        int page_size = (int)(operation_response[(byte)9]);
        PopupChargeCard.instance.onLoadChargeZen(null, datetimes, costs, balances, exchanges, contents, page);
    }

    public void makeGoldHistory(OperationResponse operation_response)
    {
        string[] datetimes = (string[])operation_response[(byte)1];
        long[] costs = (long[])operation_response[(byte)2];
        long[] balances = (long[])operation_response[(byte)3];
        long[] exchanges = (long[])operation_response[(byte)4];
        string[] contents = (string[])operation_response[(byte)5];
        TypeMoney typeMoney = (TypeMoney)(operation_response[(byte)6]);
        int total_record = (int)(operation_response[(byte)7]);
        int page = (int)(operation_response[(byte)8]);
        int page_size = (int)(operation_response[(byte)9]);
        PopupChargeCard.instance.onLoadChargeGold(null, datetimes, costs, balances, exchanges, contents, page);
    }

    /// <summary>
    /// Keys 1 to 6 are parallel per-row arrays for card exchanges. The page number from key 8 tells
    /// the cash-out popup which page it is showing.
    /// </summary>
    public void makeChangeCardHistory(OperationResponse operation_response)
    {
        string[] dates = (string[])operation_response[(byte)1];
        string[] providers = (string[])operation_response[(byte)2];
        int[] prices = (int[])operation_response[(byte)3];
        int[] amounts = (int[])operation_response[(byte)4];
        long[] zens = (long[])operation_response[(byte)5];
        string[] statuses = (string[])operation_response[(byte)6];
        int total_record = (int)(operation_response[(byte)7]);
        int page = (int)(operation_response[(byte)8]);

        PopupCashOut.instance.onLoadChageCard(dates, providers, prices, amounts, zens, statuses, page);
    }

    public void showJPHistory(OperationResponse operation_response)
    {
        string[] dates = (string[])operation_response[(byte)1];
        long[] amounts = (long[])operation_response[(byte)2];

        PopupJPHistory.showData(dates, amounts);
    }


    public void showEffectReceiveBonus()
    {
        GameController.Instance.PanelGeneral.showAllowBonus();
    }
    /// <summary>
    /// An invite that arrives while the confirm popup is already open is dropped, so a pending
    /// invite is never replaced.
    /// </summary>
    public void onInviteToPlay(OperationResponse operation_response)
    {
        if (PopupInviteConfirm.isActiveSelf)
        {
            return;
        }
        string boardName = (string)operation_response[(byte)1];
        GameCode game_id = (GameCode)operation_response[(byte)2];
        RoomType room_id = (RoomType)operation_response[(byte)3];
        long board_id = (long)operation_response[(byte)4];
        // The current game and room are only switched when the user accepts, just before the
        // accept request is sent.
        EndCallback cb = () =>
        {
            CurrentGameId = game_id;
            CurrentRoomId = room_id;
            MessageSender.MAcceptInviteToPlay(game_id, room_id, board_id);
        };
        PopupInviteConfirm.Show(true, boardName, cb, null);
    }

    /// <summary>
    /// The current room is updated for every game code, but the buy-in popup opens only for Poker,
    /// using the server's min bet, max bet and money.
    /// </summary>
    public void onQuickPlayResponse(OperationResponse operation_response)
    {
        CurrentRoomId = (RoomType)operation_response[(byte)1];
        long min_bet = (long)operation_response[(byte)2];
        long max_bet = (long)operation_response[(byte)3];
        GameCode game_code = (GameCode)operation_response[(byte)4];
        long money = (long)operation_response[(byte)5];
        if (game_code == GameCode.POKER)
        {
            PopupBuyIn.ShowPopupBuyIn(min_bet, max_bet, money, game_code, CurrentRoomId);
        }
    }

    /// <summary>
    /// The shared history keeps at most 100 lines: the 101st message pushes out the entry at index
    /// 0. New text goes to the lobby panel outside a board and to the board chat inside one.
    /// </summary>
    public void onChatAllResponse(string text)
    {
        messageChatAll.Add(text);
        if (messageChatAll.Count > 100)
        {
            messageChatAll.RemoveAt(0);
        }
        if (CurrentScreen != ScreenCode.IN_BOARD)
            Instance.PanelGeneral.ShowChatText(text);
        else
        {
            GeneralBoardController.ShowAllChat(text);
        }

    }

    public void onChatLobbyResponse(string text)
    {
        GeneralBoardController.ShowLobbyChat(text);
    }



    public void onPromotionResponse(OperationResponse operation_response)
    {
        object[][] objs = (object[][])operation_response[(byte)1];
        ListPromotions = new List<CPromotion>();
        for (int i = 0; i < objs.Length; i++)
        {
            CPromotion promotion = new CPromotion();
            promotion.Name = (string)objs[i][0];
            promotion.Description = (string)objs[i][1];
            promotion.Value = (string)objs[i][2];
            ListPromotions.Add(promotion);

        }
    }

    public void onTopBalanceResponse(OperationResponse operation_response)
    {
        object[][] objs = (object[][])operation_response[(byte)1];
        List<CPlayerData> datas = new List<CPlayerData>();
        for (int i = 0; i < objs.Length; i++)
        {
            CPlayerData data = new CPlayerData();
            data.Name = (string)objs[i][0];
            data.Balance = (int)objs[i][1];
            datas.Add(data);
        }

    }
    /// <summary>
    /// A CurrentGameId at or below NONE means the request came from outside a board. In that case
    /// the response is a three-level array with one block per active game, in ListGames order.
    /// </summary>
    public void onTopAchievementResponse(OperationResponse operation_response)
    {
        if (CurrentGameId <= GameCode.NONE)   // ShortTop - OutBoard
        {
            object[][][] objs = (object[][][])operation_response[(byte)1];
            Dictionary<GameCode, List<CPlayerData>> dataByGameId = new Dictionary<GameCode, List<CPlayerData>>();
            int index = 0;

            foreach (var game in ListGames)
            {
                // The index only advances for active games, so inactive games don't use up a
                // block. This keeps blocks aligned with active games only.
                if (!game.Active)
                {
                    continue;
                }
                List<CPlayerData> datas = new List<CPlayerData>();
                for (int i = 0; i < objs[index].Length; i++)
                {
                    CPlayerData data = new CPlayerData();
                    data.Name = (string)objs[index][i][0];
                    data.WinTime = (int)objs[index][i][1];
                    data.LoseTime = (int)objs[index][i][2];
                    datas.Add(data);
                }
                dataByGameId.Add(game.Id, datas);
                index++;
            }
        }
        else
        {
            // Inside a board the response is a single list for the current game; each row is name,
            // wins, losses.
            object[][] objs = (object[][])operation_response[(byte)1];
            List<CPlayerData> datas = new List<CPlayerData>();
            for (int i = 0; i < objs.Length; i++)
            {
                CPlayerData data = new CPlayerData();
                data.Name = (string)objs[i][0];
                data.WinTime = (int)objs[i][1];
                data.LoseTime = (int)objs[i][2];
                datas.Add(data);
            }
        }
    }
    /// <summary>
    /// Sends the logout request, clears the saved username and password, and leaves the loading
    /// popup up until the server answers.
    /// </summary>
    public void onLogout()
    {
        MessageSender.MLogout(true);
        PlayerPrefs.SetString("Username", string.Empty);
        PlayerPrefs.SetString("Password", string.Empty);
        PopupLoading.Show(true);
    }
    public void onSetNameComplete(OperationResponse operation_response)
    {
        Mine.DisplayName = (string)operation_response[(byte)1];
        PopupLoading.Hide();

    }
    /// <summary>
    /// The change type in key 1 selects which field key 2 carries. Whatever the type, including an
    /// unrecognised one, the user-info popup then returns to its first tab.
    /// </summary>
    public void onUpdateUserInfosResponse(OperationResponse operation_response)
    {
        string typeChange = (string)operation_response[(byte)1];
        if (typeChange == "PhoneNumber")
        {
            Mine.PhoneNumber = (string)operation_response[(byte)2];
            OnUpdatePhoneNumber();
            PopupToast.Show("Cập nhật thành công");
        }
        else if (typeChange == "Vip")
        {
            Mine.Level = (int)operation_response[(byte)2];
            PopupUserInfos.instance.OnUpdateVip();
        }
        PopupUserInfos.instance.onTabHeaderClick(0);

    }

    /// <summary>
    /// Passing true includes inactive children, so phone notices on hidden panels are refreshed
    /// too.
    /// </summary>
    public void OnUpdatePhoneNumber()
    {
        var notifications = this.GetComponentsInChildren<NotifyUpdatePhone>(true);
        foreach (var item in notifications)
            item.CheckUpdatePhone();
    }

    private void HideAllScreen()
    {
        foreach (Transform child in outBoardContainer.transform)
        {
            child.gameObject.SetActive(false);
        }
        foreach (Transform child in inBoardContainer.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// CurrentScreen is set before anything is shown, so code run by the panels' show methods
    /// already sees the new screen. Every container child and popup is hidden, then only the target
    /// screen's panels are enabled. The data argument is not read here.
    /// </summary>
    public void setScreen(ScreenCode screen_id, object data = null)
    {
        CurrentScreen = screen_id;
        HideAllScreen();
        PopupManager.instance.HideAllPopups();
        if (screen_id == ScreenCode.LOGIN)
        {
            // User info is cleared even when no login panel is assigned; the method returns early
            // in that case.
            Mine.clearUserInfor();
            if (this.PanelLogin == null)
                return;
            this.PanelLogin.show();
        }
        else if (screen_id == ScreenCode.REGISTER)
        {
            this.PanelRegister.show();
        }
        else if (screen_id == ScreenCode.LIST_GAMES)
        {
            // Automatic ads are requested at most once per arming, because the flag is cleared
            // before the request is sent.
            if (IsAutoShowAds)
            {
                IsAutoShowAds = false;
                MessageSender.MGetListAdvertisement();
            }
            PopupLoading.Hide();
            this.PanelGeneral.show();
            this.PanelTop.show();
            this.PanelJackPotInfo.show();
            this.PanelGeneral.showListGame();
            this.PanelTop.HideChat();
            if (PopupNotification.instance != null)
                PopupNotification.instance.ShowContent();
            PanelFloatingMiniGame.SetActive(true);
        }
        else if (screen_id == ScreenCode.LIST_BOARDS)
        {
            this.PanelBoardControl.gameObject.SetActive(true);
            this.PanelTop.show();
            this.PanelJackPotInfo.show();
            this.PanelTop.HideChat();
            // Reads CurrentGame.Name, so a game must already be selected from the loaded game list
            // before switching here.
            this.PanelBoardControl.SetGameCode(CurrentGameId, CurrentGame.Name);
            if (PopupNotification.instance != null)
                PopupNotification.instance.ShowContent();
            PanelFloatingMiniGame.SetActive(true);
        }
        else if (screen_id == ScreenCode.IN_BOARD)
        {
            this.GeneralBoardController.gameObject.SetActive(true);
            if (PopupNotification.instance != null)
                PopupNotification.instance.HideContent();
            PanelFloatingMiniGame.SetActive(true);
        }
    }


    /// <summary>
    /// Loads the prefab from Resources/Popups/&lt;popupName&gt; and hands it, with popupsContainer,
    /// to Utils.createGO. The load yields null if no prefab of that name exists.
    /// </summary>
    public static GameObject CreatePopup(string popupName)
    {
        GameObject res = Resources.Load(string.Format("Popups/{0}", popupName)) as GameObject;
        GameObject popup = Utils.createGO(res, Instance.popupsContainer);
        return popup;
    }

    /// <summary>
    /// Only direct children of the popup container are checked; one active child is enough to
    /// return false.
    /// </summary>
    public bool checkAllPopupClose()
    {
        foreach (Transform child in popupsContainer.transform)
        {
            if (child.gameObject.activeSelf)
                return false;
        }
        return true;
    }

    public void closeAllPopup()
    {
        foreach (Transform child in popupsContainer.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lets code without its own MonoBehaviour start coroutines on the controller instance; the
    /// coroutine stops if that object is destroyed or disabled.
    /// </summary>
    public static Coroutine RunCoroutine(IEnumerator action)
    {
        return Instance.StartCoroutine(action);
    }

    /// <summary>
    /// Returns the fixed "ANDROID" string; CallApiGetPhone compares it with the server's VersionOs
    /// field.
    /// </summary>
    public static string getDeviceOs()
    {
        string os = string.Empty;
        os = "ANDROID";
        return os;
    }

    public void OnOpenTaiXiu()
    {
        PopupMiniGame.Show();
    }

    public string[] ListBadWords { get; set; }
    /// <summary>
    /// Reads the "Text" resource as a JSON string array. If the asset is missing, the list keeps
    /// its previous value, which is null before the first successful load.
    /// </summary>
    public void ReadBadWordFile()
    {
        TextAsset res = Resources.Load("Text") as TextAsset;
        if (res == null)
            return;
        ListBadWords = JsonMapper.ToObject<string[]>(res.text);
    }

    public static bool IsTest = true;
    /// <summary>
    /// Static chat history capped at 100 entries by onChatAllResponse; it outlives screen changes.
    /// </summary>
    public static System.Collections.Generic.List<string> messageChatAll = new System.Collections.Generic.List<string>();
    public static System.Collections.Generic.List<Mailbox> ListMailbox = new System.Collections.Generic.List<Mailbox>();
    /// <summary>
    /// Set from config key 40, with a default of 10 when the key is absent.
    /// </summary>
    public static int MailboxLimit { get; set; }
    public static bool IsLogout = false;
    private static int _UnRead { get; set; }
    /// <summary>
    /// The setter pushes the count to the top panel every time, so it needs Instance and PanelTop
    /// to be set; Awake assigns it only after Instance.
    /// </summary>
    public static int UnRead
    {
        get
        {
            return _UnRead;
        }
        set
        {
            _UnRead = value;
            GameController.Instance.PanelTop.showNumberMailUnRead(value);
        }
    }

    /// <summary>
    /// Replaces the whole mailbox with the server JSON list and recounts unread mails from scratch.
    /// </summary>
    public void loadMail(OperationResponse operation_response)
    {
        string data = (string)operation_response[(byte)1];
        ListMailbox = JsonMapper.ToObject<List<Mailbox>>(data);
        UnRead = ListMailbox.Where(x => !x.IsRead).Count();
    }

    /// <summary>
    /// When the list already holds more than MailboxLimit entries, the item at index 0 is removed
    /// before the new mail is inserted at index 0. The unread counter goes up by one, and an open
    /// mailbox popup, found by a name containing "PopupMailbox", is re-initialised.
    /// </summary>
    public void receiveMail(OperationResponse operation_response)
    {
        string data = (string)operation_response[(byte)1];
        Mailbox mailbox = JsonMapper.ToObject<Mailbox>(data);
        if (ListMailbox.Count > MailboxLimit)
        {
            ListMailbox.RemoveAt(0);
        }
        UnRead += 1;

        ListMailbox.Insert(0, mailbox);
        PopupBase popup = PopupManager.instance.activePopups.FirstOrDefault(x => x.gameObject.name.Contains("PopupMailbox"));
        if (popup != null)
        {
            (popup as PopupMailbox).Init();
        }
    }

    public void OnJackPotInfo(OperationResponse operation_response)
    {
        cacheListJackPot = JsonMapper.ToObject<Dictionary<string, int>>(operation_response[(byte)1].ToString());
        PanelJackPotInfo.init();
    }

    /// <summary>
    /// Fetches JSON from getPhoneNumberUrl. The number is hidden only when the server's OS, version
    /// and version code all equal this build's values; otherwise the login label shows the hotline.
    /// A request error is only logged and leaves the flag unchanged.
    /// </summary>
    private IEnumerator CallApiGetPhone()
    {
        WWW www = new WWW(Instance.getPhoneNumberUrl);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            // Assumes the body is a JSON object with all four fields present; a missing field
            // throws on the lookup.
            var data = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
            var versionOs = data["VersionOs"].ToString();
            var version = data["Version"].ToString();
            var versionNum = data["VersionNumber"].ToString();
            var phonenum = data["PhoneNumber"].ToString();
            if (versionOs.Equals(GameController.getDeviceOs()) && version.Equals(Instance.Version) && versionNum.Equals(Instance.VersionCode))
            {
                IsHidePhoneNumber = true;
            }
            else
            {
                IsHidePhoneNumber = false;
                this.PanelLogin.lblHotline.text = Instance.Hotline;
            }
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    public string getPhoneNumberUrl;
    public int CountMail;
    [HideInInspector]
    public bool IsHidePhoneNumber;
    private static bool IsAutoShowAds = false;
    public static Action<OnlineBonus[]> OnResponseOnlineBonus;
    public static Action<OnlineBonus[]> OnResponseOnlineDayBonus;
    public static LoginType LoginType { get; set; }
    /// <summary>
    /// True when either card or SMS payment is open.
    /// </summary>
    public static bool OpenPayment { get { return OpenPaymentCard || OpenPaymentSMS; } }
    public static bool OpenPaymentCard { get; set; }
    public static bool OpenPaymentSMS { get; set; }
    public static bool AlowSendBalance { get; set; }

    public static bool CANT_OPEN_CASH_OUT = false;
    public static bool CANT_GIFT = false;
    public static bool StraitScreen { get; set; }

    /// <summary>
    /// Reads the package version through the Android Java bridge. Any failure there, such as
    /// outside Android, is swallowed and the inspector values stay. The steps that follow set up
    /// the instance, the board map, the defaults and the login screen.
    /// </summary>
    private void Awake()
    {
        try
        {
            AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packManager = jo.Call<AndroidJavaObject>("getPackageManager");
            string packageName = jo.Call<string>("getPackageName");
            AndroidJavaObject info = packManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
            Version = info.Get<string>("versionName").Trim();
            VersionCode = info.Get<int>("versionCode").ToString();
        }
        catch { }
        // Popups are cleared before Instance is assigned and before any screen is shown, so each
        // session starts with an empty popup container.
        Utils.cleanAllChilds(popupsContainer);
        Application.targetFrameRate = 30;
        Instance = this;
        PopupLoading.Show(true);
        OnDisConnect = PhotonNetwork.Disconnect;
        // Only these seven game codes can be resolved by CurrentBoard; a game code without an
        // entry here has no in-board controller.
        ListBoards = new Dictionary<GameCode, BaseBoardController>(){
            {GameCode.BA_CAY,BaCayBoardController},
            {GameCode.TIEN_LEN_MIEN_NAM,TlmnBoardController},
            {GameCode.PHOM,PhomBoardController},
            {GameCode.SAM,SamBoardController},
            {GameCode.POKER,PokerBoardController},
            {GameCode.XOC_DIA,XocDiaController},
            {GameCode.MAU_BINH,MauBinhBoardController},

        };
        LoginType = LoginType.NORMAL;
        CurrentRoomId = RoomType.BINH_DAN;
        TypeMoneyBet = TypeMoney.Zen;
        CountMail = 0;
        outBoardContainer.SetActive(true);

        ReadBadWordFile();

        IsLogin = false;
        IsHidePhoneNumber = false;
        // Opening the login screen also clears any user info through Mine.clearUserInfor.
        setScreen(ScreenCode.LOGIN, false);
        // Assigned after Instance so the setter can reach PanelTop and show zero unread mails.
        UnRead = 0;

        if (lblVersion != null)
        {
            lblVersion.text = Version;
        }
        StartCoroutine(GetCPid());
    }

    public string GetStreamingAssetsPath()
    {
        string path = "jar:file://" + Application.dataPath + "!/assets";
        return path;
    }

    /// <summary>
    /// Reads CP.txt from streaming assets. A read error is logged and ends the coroutine; text that
    /// isn't an integer is ignored, leaving CPId unchanged.
    /// </summary>
    IEnumerator GetCPid()
    {
        string path = GetStreamingAssetsPath() + "/CP.txt";
        WWW www = new WWW(path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Can't read");
            yield break;
        }
        string json = www.text.Trim();
        try
        {
            CPId = int.Parse(json);
        }
        catch
        {

        }
    }
}
