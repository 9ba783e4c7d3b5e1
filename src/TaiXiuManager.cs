/*
 * Drives the Tai Xiu board UI. ShowBoardInfo takes a board snapshot and updates the labels, then
 * acts on the StatusWait phase: a countdown, a status banner or the dice roll. statusBoard
 * remembers the previous phase so that the one-time effects run only on a phase change. Bet entry
 * goes through onChangeValueBet, which formats the text and caps it at the balance, then Bet and
 * btClick, which check the input and call TaiXiuBoardController.betTaiXiuRequest. Plus-money
 * labels and bet buttons are kept in pools and reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*Control GameObject*/
public class TaiXiuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other components such as itemResultPhien reach chiTietPhien through it.
    /// </summary>
    public static TaiXiuManager Instance;

    public UILabel txPhien;
    public UILabel txNumUserTai;
    public UILabel txNumUserXiu;
    public UILabel txTotalMoneyTai;
    public UILabel txTotalMoneyXiu;

    public UILabel txCountDownTime;

    public UILabel statusText;

    public UILabel txValueBetTai;
    public UILabel txValueBetXiu;
    public UILabel txMoneyInGame;
    public UILabel txTongDiemXX;

    public UIInput inputBetTai;
    public UIInput inputBetXiu;
    public UISprite sprBtTypeMoney;

    public UISprite sprXucXac1;
    public UISprite sprXucXac2;
    public UISprite sprXucXac3;

    public UISprite sprXucXacQuay;

    public GameObject objTai;
    public GameObject objXiu;

    public GameObject objCenter;
    public GameObject objTutorial;

    public Coroutine hieuUngNhay;
    public Coroutine quayXucXac;

    public GameObject listTextPlusMoney; //Container

/*Control Animation Plus Money */    public GameObject itemPlusMoney;
    public ChiTietPhien chiTietPhien;
    public HistoryPlayerTX historyPlayerGrp;
    /// <summary>
    /// Pool of plus-money labels; ShowTextPlusMoney reuses any inactive one before creating a new
    /// one.
    /// </summary>
    public List<GameObject> listItemTextPlus = new List<GameObject>();

    /// <summary>
    /// Countdown state: Update counts timeCount down only while isCountTime is true.
    /// </summary>
    private bool isCountTime;
    private float timeCount;

    private BetType submitBetType = BetType.TAI;
    /// <summary>
    /// Phase from the previous ShowBoardInfo call; it starts at the enum default.
    /// </summary>
    private StatusWait statusBoard;

    /// <summary>
    /// Clears every board label, sets both bet inputs to "0", hides the countdown, status and
    /// detail panels, and takes focus off both inputs.
    /// </summary>
    public void ResetTaiXiu()
    {
        txPhien.text = string.Empty;
        txNumUserTai.text = string.Empty;
        txNumUserXiu.text = string.Empty;
        txTotalMoneyTai.text = string.Empty;
        txTotalMoneyXiu.text = string.Empty;
        txCountDownTime.gameObject.SetActive(false);
        statusText.gameObject.SetActive(false);
        txValueBetTai.text = string.Empty;
        txValueBetXiu.text = string.Empty;
        inputBetTai.value = "0";
        inputBetXiu.value = "0";
        statusText.text = string.Empty;
        objCenter.SetActive(true);
        chiTietPhien.Show(false);
        historyPlayerGrp.Show(false);
        inputBetTai.RemoveFocus();
        inputBetXiu.RemoveFocus();
    }

    //Chuyển đổi cách hiển thị số trên ô nhập liệu đặt cược
    public long CalculateServiceCharge(UIInput input)
    {
        try
        {
            string valueToProccess = input.value;
            valueToProccess = valueToProccess.Replace(",", string.Empty);

            long money = long.Parse(valueToProccess);
            input.label.text = AppUtils.FormatMoney(money, true);
            return money;
        }
        catch (Exception)
        {
            return 0L;
        }
    }

    void Awake()
    {
        Instance = this;
        ResetTaiXiu();
    }

    //Gọi hiệu ứng chạy chữ cộng tiền
    public void ShowTextPlusMoney(string conten)
    {
        GameObject item = null;
        for (int i = 0; i < listItemTextPlus.Count; i++)
        {
            if (!listItemTextPlus[i].activeSelf)
            {
                item = listItemTextPlus[i];
                break;
            }
        }

        if (item == null)
        {
            item = Instantiate(itemPlusMoney);
            item.name = "textPlusMoney" + (listItemTextPlus.Count + 1);
            // Setting transform.parent keeps the world transform, so the local scale is reset to
            // one afterwards.
            item.transform.parent = listTextPlusMoney.transform;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            item.GetComponent<UILabel>().text = conten;
            listItemTextPlus.Add(item);
        }
        else
        {
            item.SetActive(true);
            item.GetComponent<UILabel>().text = conten;
        }
    }

    public void btShowTutorial()
    {
        objTutorial.SetActive(true);
    }

    public void btCloseTutorial()
    {
        objTutorial.SetActive(false);
    }

    /// <summary>
    /// Money type the bet buttons were last built for; InitBetsBtn returns early while it still
    /// matches the current type.
    /// </summary>
    private TypeMoney typeButton;

    /// <summary>
    /// Takes at most the first six configured amounts for the current money type and appends a -2
    /// entry. It makes sure the grid has that many children, turns them on and turns off any
    /// children beyond them. For example, 8 configured amounts give 6 + 1 = 7 active buttons.
    /// </summary>
    public void InitBetsBtn()
    {
        if (typeButton == TaiXiuBoardController.Instance.curentTypeMoney) return;

        List<int> gameTreeConfig;
        if (TaiXiuBoardController.Instance.curentTypeMoney == TypeMoney.Gold)
        {
            gameTreeConfig = BoardConfig.GameTableConfigs["Gold"];
        }
        else
        {
            gameTreeConfig = BoardConfig.GameTableConfigs["Zen"];
        }

        var i_limit = 6;
        if (gameTreeConfig.Count < i_limit) i_limit = gameTreeConfig.Count;

        List<int> newList = new List<int>(); 
        for( int i = 0; i < i_limit; i++)
        {
            newList.Add(gameTreeConfig[i]);
        }
       
        newList.Add(-2);

        for (var i = 0; i < newList.Count; i++)
        {
            // Buttons are only created when the grid has too few children; existing ones are
            // reused.
            if (i >= btnBetGrp.transform.childCount) { 
                CreateBtnBet(newList[i]);
            }
            btnBetGrp.transform.GetChild(i).gameObject.SetActive(true);
        }

        for (var i = newList.Count; i < btnBetGrp.transform.childCount; i++)
        {
            btnBetGrp.transform.GetChild(i).gameObject.SetActive(false);
        }

        betBtnPref.SetActive(false);
        btnBetGrp.Reposition();
        typeButton = TaiXiuBoardController.Instance.curentTypeMoney;
    }

    /// <summary>
    /// Reads only the chosen side's input. Empty or "0" shows a toast and sends nothing. TryParse
    /// leaves value at 0 if the text does not parse. After the request is sent, both inputs go back
    /// to "0".
    /// </summary>
    private void btClick(BetType betType)
    {
        long value = 0L;
        // Focus is removed first so the input's current text is what gets read.
        inputBetTai.RemoveFocus();
        inputBetXiu.RemoveFocus();

        if (betType == BetType.TAI)
        {
            if (inputBetTai.value == string.Empty || inputBetTai.value == "0")
            {
                if (inputBetTai.value == string.Empty)
                    PopupToast.Show(Localization.Get("not_bet"));
                if (inputBetTai.value == "0")
                    PopupToast.Show(Localization.Get("bet_must_greater_0"));
                return;
            }

            long.TryParse(inputBetTai.value, out value);
        }
        else if (betType == BetType.XIU)
        {
            if (inputBetXiu.value == string.Empty || inputBetXiu.value == "0")
            {
                if (inputBetXiu.value == string.Empty)
                    PopupToast.Show(Localization.Get("not_bet"));
                if (inputBetXiu.value == "0")
                    PopupToast.Show(Localization.Get("bet_must_greater_0"));
                return;
            }

            long.TryParse(inputBetXiu.value, out value);
        }

        TaiXiuBoardController.Instance.betTaiXiuRequest(TaiXiuBoardController.Instance.curentTypeMoney, value, betType);
        inputBetTai.value = "0";
        inputBetXiu.value = "0";
    }

    /// <summary>
    /// Formats the typed amount and caps it at the balance for the current money type. For example,
    /// with a Zen balance of 1000, typing 5000 sets the input to "1000" and reformats it. A balance
    /// of 0 or less shows an out-of-funds toast and resets the input to "0".
    /// </summary>
    public void onChangeValueBet(UIInput input)
    {
        long value = 0L;
        if (input.value == string.Empty)
        {
            value = 0L;
        }
        else
        {
            value = CalculateServiceCharge(input);
        }

        if (TaiXiuBoardController.Instance.curentTypeMoney == TypeMoney.Zen)
        {
            if (Mine.Zen > 0)
            {
                if (value > Mine.Zen)
                {
                    input.value = Mine.Zen.ToString();
                    value = CalculateServiceCharge(input);
                }
            }
            else
            {
                PopupToast.Show(Localization.Get("out_of_zen"));
                input.value = "0";
            }
        }
        else
        {
            if (Mine.Gold > 0)
            {
                if (value > Mine.Gold)
                {
                    input.value = Mine.Gold.ToString();
                    value = CalculateServiceCharge(input);
                }
            }
            else
            {
                PopupToast.Show(Localization.Get("out_of_gold"));
                input.value = "0";
            }
        }
    }

    /// <summary>
    /// Picks the side from the Xiu input: a positive value there means XIU, otherwise TAI. This
    /// replaces any submitBetType set by OnTxtTaiSubmit or OnTxtXiuSubmit. Xiu text that
    /// int.TryParse cannot read, including values beyond the int range, counts as 0 and so gives
    /// TAI.
    /// </summary>
    public void Bet()
    {
        submitBetType = BetType.TAI;
        int txtXiu = 0;
        int.TryParse(inputBetXiu.value, out txtXiu);
        if(txtXiu > 0) submitBetType = BetType.XIU;

        btClick(submitBetType);
    }
    // Update is called once per frame
    void Update()
    {
        // Counts down by frame time and shows the ceiling, so 2.3 seconds left shows "3". At 0 or
        // below the countdown stops and the label is hidden.
        if (isCountTime)
        {
            if (!txCountDownTime.gameObject.activeSelf)
                txCountDownTime.gameObject.SetActive(true);
            timeCount -= Time.deltaTime;

            txCountDownTime.text = Mathf.CeilToInt(timeCount).ToString();
            if (timeCount <= 0)
            {
                isCountTime = false;
                txCountDownTime.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starting a countdown hides the status banner, because the two share the center of the board.
    /// </summary>
    public void StartCountDown(float time)
    {
        timeCount = time;
        txCountDownTime.gameObject.SetActive(true);
        statusText.gameObject.SetActive(false);
        isCountTime = true;
    }

    /// <summary>
    /// Rolling frames are shown in order; face sprites are indexed by die value minus one.
    /// </summary>
    private string[] listNameSprXucXac = { "d3", "d4", "d5", "d6", "d7", "d8", "d9", "e1", "e2" };
    private string[] listSprMatXucXac = { "m1-1", "m2-1", "m3-1", "m4-1", "m5-1", "m6-1" };

    /// <summary>
    /// Cycles the rolling frames loop times, waiting time seconds per frame, then shows the three
    /// faces and the total. With loop 2 and 0.1 seconds that is 2 × 9 × 0.1 = 1.8 seconds. Each die
    /// must be 1–6 or the face lookup throws IndexOutOfRangeException. A total above 10 pulses the
    /// Tai side: 3, 4, 5 makes 12, which is Tai.
    /// </summary>
    public IEnumerator QuayXucXac(int XucXac1, int XucXac2, int XucXac3, int loop, float time)
    {
        var sum = XucXac1 + XucXac2 + XucXac3;
        sprXucXacQuay.gameObject.SetActive(true);
        for (var i = 0; i < loop; i++)
        {
            for (var j = 0; j < listNameSprXucXac.Length; j++)
            {
                sprXucXacQuay.spriteName = listNameSprXucXac[j];
                yield return new WaitForSeconds(time);
            }
        }

        sprXucXacQuay.gameObject.SetActive(false);
        sprXucXac1.gameObject.SetActive(true);
        sprXucXac2.gameObject.SetActive(true);
        sprXucXac3.gameObject.SetActive(true);

        sprXucXac1.spriteName = listSprMatXucXac[XucXac1 - 1];
        sprXucXac2.spriteName = listSprMatXucXac[XucXac2 - 1];
        sprXucXac3.spriteName = listSprMatXucXac[XucXac3 - 1];

        txTongDiemXX.text = sum.ToString();

        if (sum > 10)
        {
            objXiu.GetComponent<TweenScale>().enabled = false;
            objTai.GetComponent<TweenScale>().enabled = true;

        }
        else
        {
            objXiu.GetComponent<TweenScale>().enabled = true;
            objTai.GetComponent<TweenScale>().enabled = false;
        }
    }

    public void SetStatusBoard(string message, float time)
    {
        StartCoroutine(ShowStatus(message, time));
    }

    /// <summary>
    /// Stops the countdown, shows the message and replays the scale tween if there is one. It hides
    /// the banner after time minus 0.1 seconds, so 5 seconds gives a 4.9-second wait.
    /// </summary>
    IEnumerator ShowStatus(string msg, float time)
    {
        isCountTime = false;
        txCountDownTime.gameObject.SetActive(false);
        statusText.gameObject.SetActive(true);
        statusText.text = msg;

        TweenScale tween = statusText.GetComponent<TweenScale>();
        if (tween != null)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }


        var remainingTime = time - 0.1f;
        yield return new WaitForSeconds(remainingTime);

        statusText.gameObject.SetActive(false);
        statusText.text = string.Empty;
    }

    /// <summary>
    /// Counts and totals for each side, the player's own bets and the balance are refreshed on
    /// every call, whatever the phase.
    /// </summary>
    public void ShowBoardInfo(long phienId, StatusWait status, int remainTime, TypeMoney typeMoney, int countBetTai, long sumBetTai,
      int countBetXiu, long sumBetXiu, int xucXac1, int xucXac2, int xucXac3, long money, long myBetTai, long myBetXiu)
    {
        txTotalMoneyTai.text = AppUtils.FormatMoney(sumBetTai, true);
        txTotalMoneyXiu.text = AppUtils.FormatMoney(sumBetXiu, true);

        txNumUserTai.text = "(" + AppUtils.FormatMoney(countBetTai, true) + ")";
        txNumUserXiu.text = "(" + AppUtils.FormatMoney(countBetXiu, true) + ")";

        txPhien.text = Localization.Get("phien_") + phienId.ToString();

        txMoneyInGame.text = AppUtils.FormatMoney(money, true);
        txValueBetTai.text = AppUtils.FormatMoney(myBetTai, true);
        txValueBetXiu.text = AppUtils.FormatMoney(myBetXiu, true);

        sprBtTypeMoney.spriteName = "_0003_gem";
        sprBtTypeMoney.GetComponent<UIButton>().normalSprite = "_0003_gem";

        // WaitToBet resets the dice and the Tai/Xiu scales and restarts the countdown on every
        // call. The other phases gate their banner or roll animation on a change from statusBoard,
        // so repeated snapshots of the same phase do not restart them. Any other status only
        // updates the labels.
        switch (status)
        {
            case StatusWait.WaitToBet:
                sprXucXacQuay.gameObject.SetActive(false);
                sprXucXac1.gameObject.SetActive(false);
                sprXucXac2.gameObject.SetActive(false);
                sprXucXac3.gameObject.SetActive(false);
                txTongDiemXX.text = "0";
                objTai.GetComponent<TweenScale>().enabled = false;
                objXiu.GetComponent<TweenScale>().enabled = false;
                // The pulse tweens are turned off and the scale is set back, because a stopped
                // tween can leave a side at an in-between size.
                objTai.transform.localScale = Vector3.one;
                objXiu.transform.localScale = Vector3.one;
                StartCountDown(remainTime);


                break;

            case StatusWait.WaitToCanKeo:
                sprXucXacQuay.gameObject.SetActive(false);
                sprXucXac1.gameObject.SetActive(false);
                sprXucXac2.gameObject.SetActive(false);
                sprXucXac3.gameObject.SetActive(false);
                inputBetTai.RemoveFocus();
                inputBetXiu.RemoveFocus();

                if (status != statusBoard)
                    SetStatusBoard("CÂN KÈO", remainTime);

                break;
            case StatusWait.WaitToOpen:
                if (status != statusBoard)
                    StartCoroutine(QuayXucXac(xucXac1, xucXac2, xucXac3,2, 0.1f));

                statusText.text = string.Empty;
                break;
            case StatusWait.WaitToReturnResult:
                sprXucXacQuay.gameObject.SetActive(false);
                sprXucXac1.gameObject.SetActive(false);
                sprXucXac2.gameObject.SetActive(false);
                sprXucXac3.gameObject.SetActive(false);


                if (status != statusBoard)
                    SetStatusBoard("TRẢ THƯỞNG", remainTime);
                break;
        }
        // Recorded last, so the checks above compare against the phase before this call.
        statusBoard = status;
    }

    public void OnPlayerHistoryBtnClick()
    {
        TaiXiuBoardController.Instance.GetPlayerHistory();
    }

    public void OnTxtTaiSubmit()
    {
        Debug.Log("dm tai");
        submitBetType = BetType.TAI;
    }

    public void OnTxtXiuSubmit()
    {
        Debug.Log("dm xiu");
        submitBetType = BetType.XIU;
    }


    #region bet buttons
    public UIGrid btnBetGrp;
    public GameObject betBtnPref;

    /// <summary>
    /// Creates an active copy of the button prefab under the grid, with its scale and position
    /// reset so that Reposition can lay it out.
    /// </summary>
    void CreateBtnBet(int value)
    {
        var item = Instantiate(betBtnPref);
        item.SetActive(true);
        item.transform.parent = btnBetGrp.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
    }
    #endregion
}
