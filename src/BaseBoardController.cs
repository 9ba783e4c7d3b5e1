/*
 * Drives a multiplayer card-table screen from server OperationResponse messages, which it reads by
 * fixed numeric parameter keys. onBoardInfosResponse builds or reuses one player UI per seat
 * through init, records the local player's server position, and then fills each seat.
 * calcClientPosition rotates server positions so that the local player is always seat 0. Two lists
 * are shared: ListPlayers holds the seat UIs by client seat index, and ListPlayerIds holds ids in
 * server order, which the per-player loops walk through getPlayerByIndex. End-of-game handling is
 * passed to a game-specific subclass chosen by GameId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class BaseBoardController : MonoBehaviour
{
    /// <summary>
    /// Seconds that kickIdleUser waits after a game finishes before checking whether the local
    /// player is still not ready.
    /// </summary>
    public const int MAX_IDLE_TIME_READY = 10;

    public GameObject ListPlayerArea;
    public GameObject ListCardsArea;
    /// <summary>
    /// Indexed by client seat (0 is the local player), with one entry per Game.MaxPlayerInBoard
    /// once init has run.
    /// </summary>
    public List<BasePlayerController> ListPlayers;

    private int screenOrientation;

    protected Vector3[] localPos;
    protected Vector3[] chatPos;
    protected string[] chatSprite;
    protected int numPlaying;

    protected List<Vector3> desMoveCard;

    //=======================================================

    public GeneralBoardController GeneralBoardController { get { return GameController.Instance.GeneralBoardController; } }
    public static CBoard CBoard { get; set; }
    public GameCode GameId { get; set; }

    /// <summary>
    /// Null when GameController.ListGames is null or has no entry for GameId; init and
    /// calcClientPosition read Game without checking.
    /// </summary>
    protected CGame Game { get { return GameController.ListGames == null ? null : GameController.ListGames.FirstOrDefault(game => game.Id == GameId); } }

    protected long Id { get; set; }
    protected BasePlayerController Owner { get; set; }
    public long Bet { get; set; }
    public BoardStatus Status { get; set; }
    protected bool Inited { get; set; }
    public int MaxPlayer { get; set; }
    protected int[] ClientPositions { get { return GameConfigs.ClientPositions[GameId]; } }
    /// <summary>
    /// Ids in the order the server sent them, so an index here is not a seat index;
    /// getPlayerByIndex maps it to a seat UI by id.
    /// </summary>
    protected List<int> ListPlayerIds { get; set; }
    protected BasePlayerController MinePlayer { get { return getPlayerById(Mine.Id); } }

    /// <summary>
    /// On the first call it clears ListPlayerArea and creates MaxPlayerInBoard player UIs. When
    /// Inited is true it reuses ListPlayers[i], so that list must already hold that many entries.
    /// Either way every seat is re-initialised with its index.
    /// </summary>
    protected virtual void init()
    {
        if (!Inited)
        {
            ListPlayers = new List<BasePlayerController>();
            Utils.cleanAllChilds(ListPlayerArea);
        }

        for (var i = 0; i < Game.MaxPlayerInBoard; i++)
        {
            BasePlayerController player = null;
            if (Inited)
            {
                player = ListPlayers[i];
            }
            else
            {
                var playerUI = Utils.createGO(GameConfigs.PlayerUIs[GameId], ListPlayerArea, new Vector3(), new Vector3());
                player = playerUI.GetComponent<BasePlayerController>();
                ListPlayers.Add(player);
            }
            player.init(GameId, i);
        }
    }

    public BasePlayerController getPlayerById(int id)
    {
        // Returns null when no seat currently has this id; onPlayerReady checks for that case.
        return ListPlayers.FirstOrDefault(player => player.Id == id);
    }

    public BasePlayerController getPlayerByIndex(int index)
    {
        // Looks up the id at this position in ListPlayerIds and then finds the matching seat; an
        // index past ListPlayerIds.Count throws.
        return getPlayerById(ListPlayerIds[index]);
    }

    #region base events

    /// <summary>
    /// Rotates server positions so the local player lands on client seat 0. For example, with
    /// MaxPlayerInBoard 4 and my_pos 2, server 3 maps to 1, server 2 maps to 0 and server 0 maps to
    /// 0+4-2=2. When my_pos is outside the board range, positions are used unchanged.
    /// </summary>
    protected int calcClientPosition(int server_pos)
    {
        var my_pos = Mine.ServerPosition;

        if (my_pos >= Game.MaxPlayerInBoard)
        {
            return server_pos;
        }

        if (server_pos >= my_pos)
        {
            return server_pos - my_pos;
        }
        return server_pos + Game.MaxPlayerInBoard - my_pos;
    }

    public void setPlayerData(int server_position, int id, string name, string display_name, long balance, long bet,
        PlayerStatus status, int win_time, int lose_time, string register_time, string status_text, bool ready,
        string device_os, string location, int level, long chip, long zen, long gold)
    {
        // The seat is chosen from the rotated position, so Mine.ServerPosition must be set and
        // ListPlayers built before this is called.
        var clientPos = calcClientPosition(server_position);
        var player = ListPlayers[clientPos];
        player.setData(id, name, display_name, balance, bet, status, ready, win_time, lose_time, register_time,
            status_text, device_os, location, level, chip);
        // Zen and gold are assigned here because setData does not take them.
        player.Zen = zen;
        player.Gold = gold;
    }

    /// <summary>
    /// Ignores ids that are not seated; in that case no sound plays.
    /// </summary>
    public void onPlayerReady(int ready_id, bool ready)
    {
        var player = getPlayerById(ready_id);
        if (player == null)
        {
            return;
        }

        player.Ready = ready;
        player.onReady(ready);

        SoundController.play(SoundController.Instance.Ready);
    }

    /// <summary>
    /// Marks resume off, shows the board and builds the seats, then reads the board fields and the
    /// per-player arrays. Only key 45 (jackpot) is checked for presence; every other key is cast
    /// directly.
    /// </summary>
    public virtual void onBoardInfosResponse(OperationResponse operation_response)
    {
        GameController.Resume = false;
        gameObject.SetActive(true);
        init();

        Id = (long) operation_response[1];
        var owner_id = (int) operation_response[2];
        Status = (BoardStatus) operation_response[3];
        Bet = (long) operation_response[4];
        MaxPlayer = (int) operation_response[17];

        // These arrays run parallel to list_id and are read at the same index, so each must be at
        // least as long as list_id.
        var list_id = (int[]) operation_response[5];
        var list_name = (string[]) operation_response[6];
        var list_display_name = (string[]) operation_response[42];
        var list_balance = (long[]) operation_response[7];
        var list_position = (int[]) operation_response[8];
        var list_player_status = (PlayerStatus[]) operation_response[9];
        var list_idle_time = (int[]) operation_response[10];
        var list_ready = (bool[]) operation_response[11];
        var list_win_time = (int[]) operation_response[13];
        var list_lose_time = (int[]) operation_response[14];
        var list_register_time = (string[]) operation_response[15];
        var list_status_text = (string[]) operation_response[16];
        var list_location = (string[]) operation_response[19];
        var list_level = (int[]) operation_response[20];
        var list_chip = (long[]) operation_response[40];
        var list_zen = (long[]) operation_response[43];
        var list_gold = (long[]) operation_response[44];

        Debug.Log("onBoardInfosResponse ids =" + list_id.Length);
        var jackpot = 0L;
        if (operation_response.Parameters.ContainsKey(45))
        {
            jackpot = (long) operation_response[45];
        }
        GameController.TypeMoneyBet = (TypeMoney)operation_response[41];
        // Find Mine in list
        Mine.Status = (PlayerStatus) operation_response[12];
        // Reset before the search. If the local id is not in list_id, position 0 and the status
        // from key 12 are kept.
        Mine.ServerPosition = 0;

        // This loop must finish before the seats are filled, because calcClientPosition reads the
        // Mine.ServerPosition found here.
        ListPlayerIds = new List<int>();
        for (int i = 0; i < list_id.Length; i++)
        {
            ListPlayerIds.Add(list_id[i]);
            if (Mine.Id == list_id[i])
            {
                Mine.Status = list_player_status[i];
                Mine.ServerPosition = list_position[i];
            }
        }
        Debug.Log("onBoardInfosResponse this.ListPlayerIds =" + ListPlayerIds.Count);

        // Show players
        for (int i = 0; i < list_id.Length; i++)
        {
            // The table bet is passed for every player, along with a fixed device_os string rather
            // than a value from the response.
            setPlayerData(list_position[i], list_id[i], list_name[i], list_display_name[i], list_balance[i],
                Bet, list_player_status[i],
                list_win_time[i], list_lose_time[i], list_register_time[i], list_status_text[i], list_ready[i],
                "0123456", list_location[i], list_level[i], list_chip[i], list_zen[i], list_gold[i]);
        }
        // Runs after all seats are filled so that getPlayerById can find the owner; false skips
        // the owner-icon tween.
        onSetOwner(owner_id, false);

        // Init general board
        GeneralBoardController.init();
        GeneralBoardController.setBoardInfos(Game, GameController.CurrentRoomId, Id, Bet);

        // A board that has already finished goes straight into waiting mode, which shows the ready
        // button and starts the idle check.
        if (Status == BoardStatus.FINISHED)
        {
            onWait();
        }

        GeneralBoardController.lblViewing.SetActive(Mine.Status == PlayerStatus.VIEWING);
        GeneralBoardController.btnChat.gameObject.SetActive(true);
        // Restores the back button to white and clears waitToQuit, undoing what
        // onExitBoardResponse may have set.
        GeneralBoardController.btnBackBg.color = new Color32(255, 255, 255, 255);
        GeneralBoardController.waitToQuit = false;
        // The jackpot label is updated only while the jackpot widget is active.
        if (GeneralBoardController.Jackpot.activeSelf)
        {
            var lblJackpot = GeneralBoardController.Jackpot.transform.Find("txtJackPot").GetComponent<UILabel>();
            lblJackpot.text = AppUtils.FormatMoney(jackpot);
        }

        SoundController.play(SoundController.Instance.JoinBoard);
    }

    /// <summary>
    /// Checks the status both before and after the wait, so a game that starts in between cancels
    /// the kick. POKER and XOC_DIA tables are exempt. Each onWait call starts its own instance.
    /// </summary>
    private IEnumerator kickIdleUser()
    {
        if (Status == BoardStatus.FINISHED)
        {
            yield return new WaitForSeconds(MAX_IDLE_TIME_READY);
            if (Status == BoardStatus.FINISHED)
            {
                var player = getPlayerById(Mine.Id);
                if (player != null && !player.Ready && GameId != GameCode.POKER && GameId != GameCode.XOC_DIA)
                {
                    MessageSender.MExitBoardRequest(true, true);
                }
            }
        }
    }

    /// <summary>
    /// Sets the owner flag on every seat, true only for the matching id. Owner is null when no seat
    /// holds owner_id.
    /// </summary>
    public virtual void onSetOwner(int owner_id, bool effect)
    {
        Owner = getPlayerById(owner_id);
        foreach (var player in ListPlayers)
        {
            player.setOwner(player.Id == owner_id);
        }

        if (effect)
        {
            var tweenScale = Owner.iconOwner.GetComponent<TweenScale>();
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }
        Mine.IsBoardOwner = (owner_id == Mine.Id);
    }

    public BasePlayerController getOwner()
    {
        return Owner;
    }

    /// <summary>
    /// Rebuilds ListPlayerIds from the full id list in key 42 instead of appending, so later
    /// per-player loops follow the server's order.
    /// </summary>
    public void onAnotherPlayerJoinBoard(OperationResponse operation_response)
    {
        var id = (int) operation_response[1];
        var name = (string) operation_response[2];
        var display_name = (string) operation_response[15];
        var balance = (long) operation_response[3];
        var position = (int) operation_response[4];
        var status = (PlayerStatus) operation_response[5];
        var win_time = (int) operation_response[6];
        var lose_time = (int) operation_response[7];
        var register_time = (string) operation_response[8];
        var status_text = (string) operation_response[9];
        var device_os = (string) operation_response[10];
        var location = (string) operation_response[11];
        var level = (int) operation_response[12];
        var chip = (long) operation_response[13];
        var zen = (long) operation_response[40];
        var gold = (long) operation_response[41];

        var list_id = (int[]) operation_response[42];
        ListPlayerIds = new List<int>();
        for (int i = 0; i < list_id.Length; i++)
        {
            ListPlayerIds.Add(list_id[i]);
        }

        // A newly joined player always starts not ready.
        setPlayerData(position, id, name, display_name, balance, Bet, status, win_time, lose_time, register_time,
            status_text, false, device_os, location, level, chip, zen, gold);

        SoundController.play(SoundController.Instance.JoinBoard);
    }

    /// <summary>
    /// Puts every listed player into FINISHED and, for a non-viewer, shows the ready button (except
    /// in POKER) if they have not readied yet.
    /// </summary>
    protected void onWait()
    {
        Status = BoardStatus.FINISHED;

        for (int i = 0; i < ListPlayerIds.Count; i++)
        {
            var player = getPlayerByIndex(i);
            player.setStatus(PlayerStatus.FINISHED);
        }

        if (Mine.Status != PlayerStatus.VIEWING)
        {
            var myPlayerController = getPlayerById(Mine.Id);

            if (GameId != GameCode.POKER)
            {
                GeneralBoardController.btnReady.SetActive(!myPlayerController.Ready);
            }

            var playerController = getPlayerById(Mine.Id);
            // Moves the local player's UI to the configured seat-0 spot, where calcClientPosition
            // places them.
            playerController.gameObject.transform.localPosition = GameConfigs.PlayerUIPositions[GameId][0];
        }
        // Starts the countdown that sends an exit request if the local player stays unready.
        StartCoroutine(kickIdleUser());
    }

    /// <summary>
    /// Switches the board and every listed player to PLAYING and clears all ready states. It then
    /// hides the ready button, any open invite popup and the slider popup.
    /// </summary>
    public virtual void onStartGame(OperationResponse operation_response)
    {
        Status = BoardStatus.PLAYING;

        for (int i = 0; i < ListPlayerIds.Count; i++)
        {
            var player = getPlayerByIndex(i);
            player.Status = PlayerStatus.PLAYING;
            player.setStatus(PlayerStatus.PLAYING);

            player.Ready = false;
            player.onReady(false);
        }
        GeneralBoardController.btnReady.gameObject.SetActive(false);

        if (PopupInviteToPlay.instance != null)
        {
            PopupInviteToPlay.instance.gameObject.SetActive(false);
        }

        if (GeneralBoardController.instance.popupSlider.gameObject.activeSelf)
        {
            GeneralBoardController.instance.popupSlider.gameObject.SetActive(false);
        }

        SoundController.play(SoundController.Instance.StartGame);
    }

    /// <summary>
    /// Does nothing here; subclasses override it to handle turns.
    /// </summary>
    public virtual void onTurn(OperationResponse operation_response)
    {
    }

    /// <summary>
    /// Does nothing here; subclasses override it to apply money updates.
    /// </summary>
    public virtual void updateMoney(OperationResponse operation_response)
    {
    }

    /// <summary>
    /// Casts this board to the subclass that matches GameId and runs its onEndGame coroutine; a
    /// GameId not listed runs none. The cast throws if the actual component type does not match
    /// GameId.
    /// </summary>
    public void onBaseEndGame(OperationResponse operation_response)
    {
        if (GameId == GameCode.BA_CAY)
        {
            var board = (BaCayBoardController) this;
            StartCoroutine(board.onEndGame(operation_response));
        }
        else if (GameId == GameCode.TIEN_LEN_MIEN_NAM)
        {
            var board = (TlmnBoardController) this;
            StartCoroutine(board.onEndGame(operation_response));
        }
        else if (GameId == GameCode.PHOM)
        {
            var board = (PhomBoardController) this;
            StartCoroutine(board.onEndGame(operation_response));
        }
        else if (GameId == GameCode.SAM)
        {
            var board = (SamBoardController) this;
            StartCoroutine(board.onEndGame(operation_response));
        }
        else if (GameId == GameCode.POKER)
        {
            var board = (PokerBoardController) this;
            StartCoroutine(board.onEndGame(operation_response));
        }
        else if (GameId == GameCode.XOC_DIA)
        {
            var board = (XocDiaController) this;
            StartCoroutine(board.onEndGame(operation_response));
        }
        else if (GameId == GameCode.MAU_BINH)
        {
            var board = (MauBinhBoardController)this;
            StartCoroutine(board.onEndGame(operation_response));
        }

        var jackpot = 0L;
        // Key 5 is optional; when it is missing the jackpot target is 0.
        if (operation_response.Parameters.ContainsKey(5))
        {
            jackpot = (long)operation_response[5];
        }

        if (GeneralBoardController.Jackpot.activeSelf && GameId != GameCode.POKER)
        {
            var lblJackpot = GeneralBoardController.Jackpot.transform.Find("txtJackPot").GetComponent<UILabel>();

            // Animates the label from the value it currently shows, parsed from its text, to the
            // new jackpot. POKER skips this.
            Utils.effectChangeNumber(Utils.getCurrentValueMoney(lblJackpot.text), jackpot, lblJackpot, null);
        }
    }

    /// <summary>
    /// balances[i] and chips[i] follow ListPlayerIds order, not seat order. The local player's
    /// account balance is also updated in the current bet currency.
    /// </summary>
    protected void setPlayerBalances(long[] balances, long[] chips = null)
    {
        for (int i = 0; i < ListPlayerIds.Count; i++)
        {
            var player = getPlayerByIndex(i);
            player.setBalance(balances[i]);
            if (chips != null)
            {
                player.setChip(chips[i]);
            }
            if (player.Id == Mine.Id)
            {
                Mine.setBalance(balances[i], GameController.TypeMoneyBet);
            }
        }
    }

    public void onExitBoardResponse(OperationResponse operation_response)
    {
        // True means the exit is deferred, for example until the game ends; the back button turns
        // red and waitToQuit is set. False restores both.
        var wait_to_quit = (bool) operation_response[1];
        if (wait_to_quit)
        {
            GeneralBoardController.btnBackBg.color = new Color32(255, 0, 0, 255);
            GeneralBoardController.waitToQuit = true;
        }
        else
        {
            GeneralBoardController.btnBackBg.color = new Color32(255, 255, 255, 255);
            GeneralBoardController.waitToQuit = false;
        }

        if (GameId == GameCode.BA_CAY)
        {
            ((BaCayBoardController)this).clearAuto(string.Empty);
        }
    }

    /// <summary>
    /// Blanks the leaving player's seat and drops their id, so later loops over ListPlayerIds skip
    /// them.
    /// </summary>
    public void onAnotherPlayerExitBoard(OperationResponse operation_response)
    {
        var id = (int) operation_response[1];

        var player = getPlayerById(id);
        player.setStatus(PlayerStatus.NONE);
        ListPlayerIds.Remove(id);

        if (Status == BoardStatus.PLAYING)
        {
            return;
        }
    }

    /// <summary>
    /// Always stops every listed player's timer first; a time of 0 only stops them. A null
    /// turn_player starts the full time for all listed players through onStartTurn; otherwise only
    /// that player's timer starts.
    /// </summary>
    protected void doStartTurnTimer(BasePlayerController turn_player = null, int time = 0)
    {
        for (int i = 0; i < ListPlayerIds.Count; i++)
        {
            var player = getPlayerByIndex(i);
            player.stopTimer();
        }

        if (time == 0)
        {
            return;
        }

        if (turn_player == null)
        {
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                var player = getPlayerByIndex(i);
                player.onStartTurn(time, time, false);
            }
        }
        else
        {
            turn_player.startTimer(time, time, false);
        }
    }

    public void onChangeBoardSettingResponse(OperationResponse operation_response)
    {
        // Key 1 selects the setting and key 2 holds its new value; a new bet also refreshes the
        // board info display.
        var setting_op = (BoardSettingCode) operation_response[1];
        if (setting_op == BoardSettingCode.BET)
        {
            var bet = (long) operation_response[2];
            Bet = bet;
            GeneralBoardController.setBoardInfos(Game, GameController.CurrentRoomId, Id, Bet);
        }
        else if (setting_op == BoardSettingCode.MAX_PLAYER)
        {
            var max_player = (int) operation_response[2];
            MaxPlayer = max_player;
        }

        // Any setting change clears the ready display with onReady(false), but the Ready property
        // itself is left unchanged.
        for (int i = 0; i < ListPlayerIds.Count; i++)
        {
            var player = getPlayerByIndex(i);
            player.onReady(false);
        }

        // Viewers and POKER tables do not get the ready button back.
        if (Mine.Status != PlayerStatus.VIEWING && GameId != GameCode.POKER)
        {
            GeneralBoardController.btnReady.SetActive(true);
        }
    }

    /// <summary>
    /// Reads the sender id from key 1 and the text from key 2, then runs that player's chat bubble
    /// coroutine on this board.
    /// </summary>
    public void onPlayerChat(OperationResponse operation_response)
    {
        var id = (int)operation_response[1];
        var text = (string)operation_response[2];

        var player = getPlayerById(id);
        StartCoroutine(player.onChat(text));
    }

    /// <summary>
    /// Same as the response overload, but takes the id and message directly.
    /// </summary>
    public void onPlayerChat(int chat_id, string message)
    {
        var player = getPlayerById(chat_id);
        StartCoroutine(player.onChat(message));
    }

    #endregion
}
