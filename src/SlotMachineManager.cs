/*
 * Runs the client side of a slot machine screen. A spin click asks SlotMachineController to send a
 * request, and the server's reply arrives in DoSpin, which stores the result fields and starts
 * each Slot_Column rotating. Each column reports back through OnColumnSpinSuccess, and when all
 * have stopped EndSpin either plays winning-line effects in a coroutine or goes straight to
 * OnEndSpin, which applies balance, free turns and minigame counts. CheckSpecialReward then picks
 * the next step. isCanSpin blocks new spins between a sent request and its applied result, and
 * coBefore lets a deferred reward sequence resume in InitBoard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotMachineManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other code can reach the manager; the last instance to awake overwrites it.
    /// </summary>
    public static SlotMachineManager instance;

    public List<Slot_Column> columns = new List<Slot_Column>();
    public UIPanel PanelCenter;
    public PanelSlotLine PanelLine;
    public PanelSlotMiniGame PanelMiniGame;
    public PanelSlotHistory PanelHistory;
    public PanelSlotGameRole PanelGameRole;
    public Transform FxCamera;
    public GameObject LineEffectPref;
    public ItemPlusMoney EffectRewardText;
    public UILabel BalanceText;
    public UIInput BetText;
    public UILabel TotalBetText;
    public UILabel TotalWinText;
    public UILabel FreeTurnText;
    public UILabel JackportValueText;
    public UILabel PhienIdText;
    public UIToggle AutomacticCheckbox;
    public List<UIButton> ButtonsList;

    public AudioClip SpinClip;
    public AudioClip WinClip;

    AudioSource audioSource;
    /// <summary>
    /// Hex colours without a leading '#'; CreateLineEffect picks one at random for each winning
    /// line.
    /// </summary>
    static List<string> lineColors = new List<string>{ "ff0000", "ff00f0", "6600ff", "0042ff", "00d8ff", "00ff24", "ffd800", "ff5a00" };

    /// <summary>
    /// Counts columns that have finished rotating in the current spin; reset in DoSpin and after
    /// the last column reports.
    /// </summary>
    int columnSpinSuccess = 0;
    bool isAutomatic = false; //Quay tu dong
    /// <summary>
    /// False from a sent spin request until OnEndSpin; OnSpinBtnClick refuses to spin while false,
    /// and OnDisable uses it to snap columns to their result.
    /// </summary>
    bool isCanSpin = true;

    bool isFreeSpin = false; //dang danh the mien phi

    //Value callback after spin
    int[] linesReward;
    /// <summary>
    /// Parallel to linesReward: OnHasReward reads itemReward[i] with linesReward[i], so it must be
    /// at least as long.
    /// </summary>
    int[] itemReward;
    long rewardMoney;
    long newMoney;
    int freeTurn;
    int timesPlayMinigame;
    bool isJackpot;
    long jackpotFund;
    /// <summary>
    /// Holds an unstarted OnHasReward enumerator when EndSpin runs while the object is inactive, so
    /// InitBoard can start it later.
    /// </summary>
    IEnumerator coBefore;

    void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable so the balance label follows Mine.Zen only while
        // the screen is enabled.
        Mine.OnZenChange += SetMineBalance;
        if (audioSource != null)
            audioSource.Stop();
    }

    private void OnDisable()
    {
        if (columns == null)
            return;

        // If the screen is disabled mid-spin, every column is told to show its final result at
        // once.
        if (!CheckCanSpin())
        {
            foreach (Slot_Column column in columns)
            {
                column.ShowResult();
            }
        }

        Mine.OnZenChange -= SetMineBalance;
    }

    void SetMineBalance()
    {
        BalanceText.text = Utils.convertInt2String(Mine.Zen);
    }

    public void OnSpinBtnClick()
    {
        if (!CheckCanSpin())
        {
            PopupToast.Show(Localization.Get("notRollNow"));
            return;
        }

        // Buttons are locked and spinning blocked only when the controller reports the request
        // went out; otherwise the UI stays usable.
        var isSend = SlotMachineController.instance.RequestSpin();
        if (isSend)
        {
            EnableButtons(false);
            isCanSpin = false;
        }
    }

    public void OnSelectLineClick()
    {
        PanelLine.Show(true);
    }

    public void OnMiniGameBtnClick()
    {
        PanelMiniGame.Show(true);
    }

    public void OnCloseClick()
    {
        SlotMachineController.instance.RequestCloseGame();
        MiniGameManager.Instance.HideGameBoard((GameCode)SlotMachineController.instance.Code);
    }

    bool CheckCanSpin()
    {
        return isCanSpin;
    }

    public void DoSpin(Dictionary<byte, object> data)
    {
        audioSource = SoundController.playSound(SpinClip, true);
        columnSpinSuccess = 0;
        // Reply keys: 1 to 5 hold symbol columns, 6 and 7 the winning lines and their items, 8 to
        // 14 reward, new balance, free turns, minigame count, jackpot flag, session id and jackpot
        // fund.
        int[] col0 = (int[])data[1];
        int[] col1 = (int[])data[2];
        int[] col2 = (int[])data[3];
        int[] col3 = (int[])data[4];
        int[] col4 = (int[])data[5];
        linesReward = (int[])data[6];
        Debug.Log("rrr " + LitJson.JsonMapper.ToJson(linesReward));
        itemReward = (int[])data[7];
        rewardMoney = Convert.ToInt64(data[8]);
        newMoney = Convert.ToInt64(data[9]);
        freeTurn = Convert.ToInt32(data[10]);
        timesPlayMinigame = Convert.ToInt32(data[11]);
        isJackpot = Convert.ToBoolean(data[12]);
        var phienId = Convert.ToInt64(data[13]);
        jackpotFund = Convert.ToInt64(data[14]);

        // results[i] drives columns[i], so the loop needs no more columns than these five arrays.
        List<int[]> results = new List<int[]> { col0, col1, col2, col3, col4 };
        for (int i = 0; i < columns.Count; i++)
        {
            columns[i].StartRotate(results[i]);
        }

        SetPhienText(phienId);
    }

	public void OnColumnSpinSuccess()
    {
        // Reports beyond the column count are ignored.
        if (columnSpinSuccess > columns.Count)
            return;

        columnSpinSuccess++;
        // With five columns, the fifth report makes the count 5, stops the looping spin sound,
        // runs EndSpin and resets the counter for the next spin.
        if (columnSpinSuccess >= columns.Count)
        {
            if (audioSource != null) audioSource.Stop();
            EndSpin();
            columnSpinSuccess = 0;
        }
    }

    void EndSpin()
    {
        if (linesReward.Length > 0)
        {
            // When the object is active a fresh OnHasReward is started and the stored one dropped;
            // otherwise the stored one waits for InitBoard.
            coBefore = OnHasReward();
            if (gameObject.activeSelf)
            {
                StartCoroutine(OnHasReward());
                coBefore = null;
            }
        }
        else
        {
            OnEndSpin();
        }
    }

    void OnEndSpin()
    {
        if (EffectRewardText.JackpotObj != null)
        {
            EffectRewardText.JackpotObj.SetActive(isJackpot);
        }
        if (rewardMoney > 0)
        {
            EffectRewardText.Show("+"+rewardMoney);
        }

        TotalWinText.text = Utils.convertInt2String(rewardMoney);

        // Spinning reopens here, and the server's balance, minigame and free-turn counts overwrite
        // the local ones.
        isCanSpin = true;
        Mine.Zen = newMoney;
        SlotMachineController.instance.timesPlayMiniGame = timesPlayMinigame;
        SlotMachineController.instance.freeTurn = freeTurn;
        JackportValueText.text = Utils.convertInt2String(jackpotFund);
        
        coBefore = null;
        if (gameObject.activeSelf)
        {
            // Waits half a second before choosing the next step; when inactive this is skipped and
            // InitBoard calls CheckSpecialReward instead.
            StartCoroutine(NextAction(0.5f, () =>
            {
                CheckSpecialReward();
            }));
        }
    }

    /// <summary>
    /// Order: a pending minigame comes first, then a free turn; only when neither remains does
    /// free-spin mode end and auto spin fire. Buttons are enabled first, and StartFreeSpin switches
    /// them off again.
    /// </summary>
    public void CheckSpecialReward()
    {
        EnableButtons(true);
        if (SlotMachineController.instance.timesPlayMiniGame > 0)
        {
            StarMinigame();
        }
        else if (SlotMachineController.instance.freeTurn > 0)
        {
            StartFreeSpin();
        }
        else
        {
            if (isFreeSpin)
            {
                //xac nhan endfree
                EndFreeSpin();
            }
            if (isAutomatic)
            {
                OnSpinBtnClick();
            }
        }
    }

    IEnumerator OnHasReward()
    {
        // Lines are shown 0.2 s apart; with three winning lines OnEndSpin runs after about 0.8 s.
        for (int i = 0; i < linesReward.Length; i++)
        {
            CreateEffect(linesReward[i], itemReward[i]);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.2f);
        OnEndSpin();
    }

    void CreateEffect(int lineIndex, int item)
    {
        // lines[i] is the row index in column i for this payline; a cell is highlighted only if
        // its value equals the winning item.
        List<int> lines = SlotMachineController.linesConfig[lineIndex].lines;
        List<Vector3> positions = new List<Vector3>();

        for (int i = 0; i < lines.Count; i++)
        {
            //Cột i
            int rowRef = lines[i];
            Slot_Cell cell = columns[i].childs[rowRef];

            // Positions go into FxCamera's local space because the effect object is parented
            // there.
            Vector3 pos = FxCamera.InverseTransformPoint(cell.transform.position);
            positions.Add(pos);

            if (cell.value == item)
            {
                cell.StartEffect(true);
            }
        }

        CreateLineEffect(lineIndex, positions);
    }

    void CreateLineEffect(int line, List<Vector3> positions)
    {
        SoundController.play(WinClip, 1f, 1f);

        // The template is switched on only while cloning and switched off again afterwards, so the
        // template itself stays hidden.
        LineEffectPref.SetActive(true);

        GameObject obj = Instantiate(LineEffectPref) as GameObject;
        obj.transform.parent = FxCamera;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);

        Slot_LineEffect effect = obj.GetComponent<Slot_LineEffect>();

        string color = lineColors[Utils.getRandom(0, lineColors.Count)];
        // Sorting order one above PanelCenter so the line draws over the reels.
        effect.Init(line, positions, PanelCenter.sortingOrder + 1, NGUIText.ParseColor(color));

        LineEffectPref.SetActive(false);
    }

    public void SetTotalBetText(long totalBet)
    {
        TotalBetText.text = AppUtils.FormatMoney(totalBet);
    }

    public void OnBetSubmit()
    {
        int inputBet = 0;
        // A failed parse leaves inputBet at 0, which is then checked against minBet like any other
        // low value.
        int.TryParse(BetText.value, out inputBet);
        if (inputBet < SlotMachineController.minBet)
        {
            PopupToast.Show(string.Format(Localization.Get("youMustBetOverMin"), SlotMachineController.minBet));
            BetText.value = SlotMachineController.minBet.ToString();
            return;
        }

        // Total bet is selected lines times the per-line bet, e.g. 20 lines at 100 shows 2000; the
        // long cast keeps the product from overflowing int.
        SetTotalBetText((long)SlotMachineController.instance.linesBet.Count * inputBet);
        SlotMachineController.instance.bet = inputBet;
    }
    
    //Callback khi vao mini game
    public void InitBoard(long phienId, long jackpotFund, long newMoney)
    {
        // Stops coroutines left from a previous visit before resetting the panels and labels.
        StopAllCoroutines();

        FxCamera.gameObject.SetActive(true);

        LineEffectPref.SetActive(false);
        PanelLine.Show(false);
        PanelMiniGame.Show(false);
        PanelHistory.Show(false, null);
        PanelGameRole.Show(false);

        SetMineBalance();
        AutomacticCheckbox.value = false;
        EffectRewardText.gameObject.SetActive(false);
        FreeTurnText.gameObject.SetActive(false);
        TotalWinText.text = "0";
        SetPhienText(phienId);
        BetText.value = SlotMachineController.instance.bet.ToString();
        // Re-runs bet validation and the total-bet display for the stored bet.
        OnBetSubmit();
        JackportValueText.text = Utils.convertInt2String(jackpotFund);
        this.newMoney = newMoney;

        // Resumes a reward sequence deferred by EndSpin; otherwise checks at once for pending
        // minigames or free turns.
        if (coBefore != null)
        {
            StartCoroutine(coBefore);
        }
        else
        {
            CheckSpecialReward();
        }
    }

    public void OnAutoCheckboxChange()
    {
        // Ticking the box starts a spin at once; later spins come from CheckSpecialReward.
        isAutomatic = AutomacticCheckbox.value;
        if (isAutomatic)
            OnSpinBtnClick();
    }

    public void EnableButtons(bool enable)
    {
        foreach (UIButton button in ButtonsList)
        {
            button.isEnabled = enable;
        }
    }

    void StarMinigame()
    {
        PanelMiniGame.Show(true);
    }

    public void EndPlayMinigame()
    {
        PanelMiniGame.Show(false);
        if (gameObject.activeSelf)
        {
            // Re-checks afterwards so remaining minigame plays or free turns continue.
            StartCoroutine(NextAction(0.5f, CheckSpecialReward));
        }
    }

    public void StartFreeSpin()
    {
        isFreeSpin = true;
        FreeTurnText.gameObject.SetActive(true);
        FreeTurnText.text = string.Format(Localization.Get("freeTurnSlot"), SlotMachineController.instance.freeTurn);
        // Buttons stay off here; the next pass through CheckSpecialReward re-enables them.
        SlotMachineController.instance.RequestFreeSpin();
        EnableButtons(false);
    }

    void EndFreeSpin()
    {
        isFreeSpin = false;
        FreeTurnText.gameObject.SetActive(false);
        EnableButtons(true);
    }

    public void OnChangeRewardMinigameSuccess(Dictionary<byte, object> data)
    {
        // Reply keys: 1 remaining minigame plays, 2 remaining minigame money, 3 new balance.
        int timesPlayMiniGame = Convert.ToInt32(data[1]);
        long totalRemainMoney = Convert.ToInt64(data[2]);
        long newMoney = Convert.ToInt64(data[3]);

        SlotMachineController.instance.timesPlayMiniGame = timesPlayMiniGame;

        Mine.Zen = newMoney;
        PanelMiniGame.OnChangeSuccess(totalRemainMoney);
    }

    public void OnSpinMinigameSuccess(Dictionary<byte, object> data)
    {
        // Reply keys: 1 remaining plays, 2 category, 3 remaining money, 4 reward; only the play
        // count is stored here, the rest go to the panel.
        int timesPlayMiniGame = Convert.ToInt32(data[1]);
        int category = Convert.ToInt32(data[2]);
        long totalRemainMoney = Convert.ToInt64(data[3]);
        long rewardMoney = Convert.ToInt64(data[4]);

        SlotMachineController.instance.timesPlayMiniGame = timesPlayMiniGame;
        
        PanelMiniGame.OnSpinSuccess(category, rewardMoney, totalRemainMoney);
    }

    IEnumerator NextAction(float afterTime, System.Action action)
    {
        yield return new WaitForSeconds(afterTime);

        // A null action just ends the wait.
        if (action != null)
            action();
    }

    public void OnJackpotHistoryBtnClick()
    {
        Debug.Log("jjjjjjj");
        MessageSender.MJPHistory(TypeMoney.Zen, GameCode.SLOT_MACHINE);
    }

    public void SetPhienText(long phienId)
    {
        // Localized prefix followed by the raw session number.
        PhienIdText.text = Localization.Get("phien_") + phienId;
    }

    public void OnHistoryBtnClick()
    {
        SlotMachineController.instance.RequestHistory();
    }

    public void ShowHistory(object[] data)
    {
        PanelHistory.Show(true, data);
    }

    public void OnShowRoleBtnClick()
    {
        SlotMachineController.instance.RequestGameRole();
    }

    public void ShowGameRole()
    {
        PanelGameRole.Show(true);
    }
}
