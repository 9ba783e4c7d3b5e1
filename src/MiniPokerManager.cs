/*
 * Drives the mini poker screen. It fills five reels of card sprites with random faces, animates
 * them when a spin result arrives, and lands each reel on its result card. startResult launches
 * one HieuUngQuay coroutine per reel, and the reels share the count field. The fifth reel to land
 * settles status, bet buttons, payout text, jackpot effect and balances, then either queues the
 * next automatic spin or re-enables the spin button. The ranking and history buttons send server
 * requests, and the responses hide the loading popup.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using LitJson;
using UnityEngine;

public class MiniPokerManager : MonoBehaviour
{
    public static MiniPokerManager Instance;

    public UILabel txToast,txTongQuy,txMoney,txPhien,txAuto;
    public UIButton bt1, bt2, bt3, btQuay ,btTypeMoney;
    public UISprite sprBtTypeMoney,PrizeMoneyIcon;
    public UIButton btnRanking,btnInformation,btnHelp;
    public UISprite[] listSprCard,listCardView1,listCardView2,listCardView3,listCardView4,listCardView5;
    public List<GameObject> listItemTextPlus = new List<GameObject>();
    public UIButton[] listBtSelectMoney;
    public UILabel[] listLableValueMoney;
    public GameObject listTextPlusMoney, itemPlusMoney;
    public bool startQuay;
    public GameObject objAuto, objTutorial;
    public UISprite sprBgRoll;
    /// <summary>
    /// Number of reels that have landed in the current spin. All five HieuUngQuay coroutines share
    /// it, and it goes back to zero once it reaches 5.
    /// </summary>
    int count;
    /// <summary>
    /// The five reel sprite arrays in reel order, filled in Start. Index i here pairs with cards[i]
    /// and quayListCard[i] in startResult.
    /// </summary>
    List<UISprite[]> listCardView = new List<UISprite[]>();
    /// <summary>
    /// Card sprite names indexed 0 to 51, four per rank. Result card values are used directly as
    /// indexes into this array.
    /// </summary>
    public string[] listNameCard = new string[] { "1_bich", "1_chuon", "1_ro", "1_co", "2_bich", "2_chuon", "2_ro", "2_co", "3_bich", "3_chuon", "3_ro", "3_co",
    "4_bich", "4_chuon", "4_ro", "4_co", "5_bich", "5_chuon", "5_ro", "5_co", "6_bich", "6_chuon", "6_ro", "6_co", "7_bich", "7_chuon", "7_ro", "7_co", "8_bich", "8_chuon", "8_ro", "8_co",
    "9_bich", "9_chuon", "9_ro", "9_co", "10_bich", "10_chuon", "10_ro", "10_co", "j_bich", "j_chuon", "j_ro", "j_co", "q_bich", "q_chuon", "q_ro", "q_co", "k_bich", "k_chuon", "k_ro", "k_co"};
    public Coroutine quayListCard1 { get; set; }
    public Coroutine quayListCard2 { get; set; }
    public Coroutine quayListCard3 { get; set; }
    public Coroutine quayListCard4 { get; set; }
    public Coroutine quayListCard5 { get; set; }
    /// <summary>
    /// Per-reel coroutine handles, five after Start. startResult loops over this list's count, so
    /// the count decides how many reels spin.
    /// </summary>
    public List<Coroutine> quayListCard { get; set; }
    public Coroutine moveResultCard { get; set; }
    // Use this for initialization
    void Awake()
    {
        Instance = this;
       EventDelegate.Set(btnRanking.onClick,()=>{onRankingButtonClick();});
      
    }
    void OnBalanceChangeMiniPoker()
    {
        txMoney.text = MiniPokerController.Instance.curentTypeMoney == TypeMoney.Gold?
                    AppUtils.FormatMoney(Mine.Gold, false) :
                    AppUtils.FormatMoney(Mine.Zen, true); 
    }

    void Start()
    {
        // Must run before startResult, which indexes this list and listCardView by the same reel
        // number.
        quayListCard = new List<Coroutine>(); 
        quayListCard.Add(quayListCard1);
        quayListCard.Add(quayListCard2);
        quayListCard.Add(quayListCard3);
        quayListCard.Add(quayListCard4);
        quayListCard.Add(quayListCard5);

        listCardView.Add(listCardView1);
        listCardView.Add(listCardView2);
        listCardView.Add(listCardView3);
        listCardView.Add(listCardView4);
        listCardView.Add(listCardView5);
        // Gives every sprite of every reel a random face so the reels look filled before the first
        // spin.
        for (int j = 0; j < listCardView.Count; j++)
        {
           
            UISprite []arrSpr = listCardView[j];
            for (int i = 0; i < arrSpr.Length; i++)
            {
                int index = Utils.getRandom(0, listNameCard.Length);
                 arrSpr[i].spriteName = listNameCard[index];
                
            }
        }
     
    }
    void OnEnable()
	{
		// Subscribed only while enabled and removed again in OnDisable, so the balance label is
		// not updated while the screen is hidden.
		Mine.OnZenChange += OnBalanceChangeMiniPoker;
        Mine.OnGoldChange += OnBalanceChangeMiniPoker;
	}

    void OnDisable()
    {
        Mine.OnZenChange -= OnBalanceChangeMiniPoker;
        Mine.OnGoldChange -= OnBalanceChangeMiniPoker;
    }


   public void startResult(int[] cards, TypeMiniPoker type, long valueThuong, string txTongQuy, long moneyZen, long moneyGold, long anQuyThuong = 0)
   {
        // Each reel gets a longer stop budget: 1.0 for reel 0 and 1.8 for reel 4. HieuUngQuay
        // takes 0.02 off the budget per pass, so reel 0 starts stopping after 50 passes and reel 4
        // after 90, and the reels land left to right. cards needs at least five entries.
        for(int i = 0;i<quayListCard.Count; i++)
        {
            quayListCard[i] = StartCoroutine(HieuUngQuay(60, listCardView[i], 1.0f + (i*0.2f), cards[i], quayListCard[i], type, valueThuong, txTongQuy, moneyZen, moneyGold, anQuyThuong));
        }
    } 
    public void btShowTutorial()
    {
        objTutorial.SetActive(true);
    }
    public void btColseTutorial()
    {
        objTutorial.SetActive(false);
    }
    public void btCloseMiniPoker()
    {
        MiniPokerController.Instance.OnCloseGame();
    }
    /// <summary>
    /// Cycles the sprite through four light frames for as long as startQuay is true. The last reel
    /// to land clears the flag, which ends the loop after its current pass.
    /// </summary>
    public IEnumerator changeSprBgRoll(UISprite spr)
    {
        while (startQuay)
        {
            spr.spriteName = "den1";
            yield return new WaitForSeconds(0.2f);
            spr.spriteName = "den2";
            yield return new WaitForSeconds(0.2f);
            spr.spriteName = "den3";
            yield return new WaitForSeconds(0.2f);
            spr.spriteName = "den4";
            yield return null;
        }
    }

   /// <summary>
   /// Puts the controller back to idle and restores each reel's rest layout: sprite 0 at 150,
   /// sprite 1 at 0 and sprite 2 at -150.
   /// </summary>
   public void resetMiniPoker()
   {
        
        MiniPokerController.Instance.setStatus(MiniPokerController.statusRoll.none);
        
        for (int j = 0; j < listCardView.Count; j++)
        {
            for (int i = 0; i < listCardView[j].Length; i++)
            {
                
                listCardView[j][i].bottomAnchor.absolute = 150 - i * 150;
                listCardView[j][i].topAnchor.absolute = 150  - i * 150;
            }
        }

    }

    /// <summary>
    /// Animates one reel. The sprites scroll down by speed units per pass, and any sprite that
    /// falls below -150 is moved back above the others with a new random face. Once the time budget
    /// runs out, the next sprite to wrap takes the result card. When that sprite reaches zero, the
    /// reel snaps into place and counts itself as landed.
    /// </summary>
    public IEnumerator HieuUngQuay(float speed, UISprite [] listSpr,float timeStop, int valueCard, Coroutine cor, TypeMiniPoker type, long valueThuong, string TongQuy, long moneyZen, long moneyGold, long anQuyThuong = 0)
    {
        float _speed = speed;
        bool stop = false;
        bool start = true;
        float time = timeStop;
        bool selectCard = false;
        int hightCard = 150;
        int index = -1;
        int indexCardSelect = -1;
        //lần 1 cách nhay 150
        for (int i = 0; i < listSpr.Length; i++)
        {
            // Starts the reel on the first cards of the list, with sprite i at height 150 * i, so
            // 0, 150 and 300 for three sprites.
            index++;
            index %= 52;
            listSpr[i].spriteName = listNameCard[index];
            listSpr[i].bottomAnchor.absolute = hightCard * i ;
            listSpr[i].topAnchor.absolute = hightCard * i;
        }
        while (start)
        {
            //kiem tra ở giip han ra lần nhay moi
            for (int i = 0; i < listSpr.Length; i++)
            {
             
                if (listSpr[i].bottomAnchor.absolute < -150 )
                {
                    index = Utils.getRandom(0, listNameCard.Length);
                    listSpr[i].spriteName = listNameCard[index];

                    // Only the first wrap after the budget expires gets the result card; later
                    // wraps keep random faces.
                    if (stop && !selectCard)
                    {
                        listSpr[i].spriteName = listNameCard[valueCard];
                        selectCard = true;
                        indexCardSelect = i;
                        
                    }
                    // The wrapped sprite goes one card height above the sprite that trailed it,
                    // and the third sprite one height below, keeping all three 150 apart. Only
                    // indexes 0 to 2 are handled, and the break limits each pass to one wrap.
                    if (i == 0)
                    {
                        listSpr[0].bottomAnchor.absolute = listSpr[2].bottomAnchor.absolute + hightCard;
                        listSpr[0].topAnchor.absolute = listSpr[2].topAnchor.absolute + hightCard;
                        listSpr[1].bottomAnchor.absolute = listSpr[2].bottomAnchor.absolute - hightCard;
                        listSpr[1].topAnchor.absolute = listSpr[2].topAnchor.absolute - hightCard;
                        break;
                    }
                    if (i == 1)
                    {
                        listSpr[1].bottomAnchor.absolute = listSpr[0].bottomAnchor.absolute + hightCard;
                        listSpr[1].topAnchor.absolute = listSpr[0].topAnchor.absolute + hightCard;
                        listSpr[2].bottomAnchor.absolute = listSpr[0].bottomAnchor.absolute - hightCard;
                        listSpr[2].topAnchor.absolute = listSpr[0].topAnchor.absolute - hightCard;
                        break;
                    }
                    if (i == 2)
                    {
                        listSpr[2].bottomAnchor.absolute = listSpr[1].bottomAnchor.absolute + hightCard;
                        listSpr[2].topAnchor.absolute = listSpr[1].topAnchor.absolute + hightCard;
                        listSpr[0].bottomAnchor.absolute = listSpr[1].bottomAnchor.absolute - hightCard;
                        listSpr[0].topAnchor.absolute = listSpr[1].topAnchor.absolute - hightCard;
                        break;

                    }
             
                }

            }
            // Moves every sprite down by speed, cast to whole units. With the speed of 60 from
            // startResult, a sprite crosses one card height in two and a half passes.
            for (int i = 0; i < listSpr.Length; i++)
            {
                if (start == true)
                {
                    listSpr[i].bottomAnchor.absolute -= (int)_speed;
                    listSpr[i].topAnchor.absolute -= (int)_speed;
                }
                
            }
     
            // Lands the reel once the result sprite reaches or passes zero, snapping it exactly to
            // zero so any overshoot from the last move is removed.
            if (selectCard && listSpr[indexCardSelect].bottomAnchor.absolute <= 0)
            {
        
                listSpr[indexCardSelect].bottomAnchor.absolute = 0;
                listSpr[indexCardSelect].topAnchor.absolute = 0;
              
                // đẩy đổi card lẹ để đảm bảo ok
                if (indexCardSelect == 0)
                {
                    // The other two sprites are placed 150 above and below the landed card, the
                    // same spacing as the rest layout.
                    listSpr[1].bottomAnchor.absolute = hightCard;
                    listSpr[1].topAnchor.absolute = hightCard;
                    listSpr[2].bottomAnchor.absolute = -hightCard;
                    listSpr[2].topAnchor.absolute = -hightCard;
                }
                if (indexCardSelect == 1)
                {
                    listSpr[2].bottomAnchor.absolute = hightCard;
                    listSpr[2].topAnchor.absolute = hightCard;
                    listSpr[0].bottomAnchor.absolute = -hightCard;
                    listSpr[0].topAnchor.absolute = -hightCard;
                }
                if (indexCardSelect == 2)
                {
                    listSpr[0].bottomAnchor.absolute = hightCard;
                    listSpr[0].topAnchor.absolute = hightCard;
                    listSpr[1].bottomAnchor.absolute = -hightCard;
                    listSpr[1].topAnchor.absolute = -hightCard;
                }
       
                // Because count is shared by the reel coroutines, the branch below runs only for
                // the fifth reel to land in this spin.
                count++;
                if (count == 5)
                {
                    startQuay = false;
                    // In auto mode the bet selector buttons and their toggles stay disabled, so
                    // the stake cannot change between automatic spins. Otherwise they are
                    // re-enabled.
                    if (objAuto.gameObject.GetComponent<UIToggle>().value)
                    {
                        MiniPokerController.Instance.setStatus(MiniPokerController.statusRoll.isRollAndAuto);
                        for (int j = 0; j < listBtSelectMoney.Length; j++)
                        {
                            listBtSelectMoney[j].enabled = false;
                            listBtSelectMoney[j].GetComponent<UIToggle>().enabled = false;
                        }
                    }
                    else
                    {
                        MiniPokerController.Instance.setStatus(MiniPokerController.statusRoll.none);
                        for (int j = 0; j < listBtSelectMoney.Length; j++)
                        {
                            listBtSelectMoney[j].enabled = true;
                            listBtSelectMoney[j].GetComponent<UIToggle>().enabled = true;
                        }

                    }
                    // Reset before the waits below so the next spin counts from zero.
                    count = 0;
                    ShowResult(type, valueThuong, TongQuy);
                    if (anQuyThuong > 0)
                    {
                        JackpotWinEffect.Show(anQuyThuong);
                    }
                    // Balances from the spin result are applied only after all reels land, so the
                    // shown money does not change ahead of the animation.
                    Mine.Zen = moneyZen;
                    Mine.Gold = moneyGold ;

                
                    // The auto toggle is read again here, after the result is shown. In auto mode
                    // the next spin starts after two seconds; otherwise the spin button is enabled
                    // for the player.
                    if (objAuto.GetComponent<UIToggle>().value == true)
                    {
                        yield return new WaitForSeconds(2);
                        MiniPokerController.Instance.btQuay();
                    }
                    else
                    {
                        btQuay.enabled = true;
                    }
                }
                start = false;
                if (cor != null)
                StopCoroutine(cor);
            }

            // Resumes on a following frame, so the reel advances at most one pass per frame.
            yield return new WaitForSeconds(0.000001f);
            
            // Counts the stop budget down by a fixed 0.02 per pass, regardless of elapsed time.
            time -= 0.02f;
            if (time <= 0)
            {
                stop = true;
            }
        }
    }

    public void onChangeStatusAuto()
    {
    }
    /// <summary>
    /// Reuses the first inactive popup label in listItemTextPlus. Only when all are active is a new
    /// one cloned from itemPlusMoney, parented under listTextPlusMoney and added to the pool, named
    /// by pool order, for example textPlusMoney4 for the fourth.
    /// </summary>
    public void showTextPlusMoney(string conten)
    {
        GameObject obj = null;
        for (int i = 0; i < listItemTextPlus.Count; i++)
        {
            if (listItemTextPlus[i].active == false)
            {
                obj = listItemTextPlus[i];
                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(itemPlusMoney);
            obj.name = "textPlusMoney" + (listItemTextPlus.Count + 1);
            obj.transform.parent = listTextPlusMoney.transform;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            obj.GetComponent<UILabel>().text = conten;
            listItemTextPlus.Add(obj);
        }
        else
        {
            obj.SetActive(true);
            obj.GetComponent<UILabel>().text = conten;
        }
    }
    /// <summary>
    /// The win popup appears only for a positive payout, but the fund text is set every time.
    /// </summary>
    public void ShowResult(TypeMiniPoker type, long valueThuong, string TongQuy)
    {
        if (valueThuong > 0)
        {
            showTextPlusMoney("+" + AppUtils.FormatMoney(valueThuong, isShortForm: true));
        }
        txTongQuy.text = TongQuy;
    }

    public void onRankingButtonClick()
    {
        MiniPokerController.Instance.rank.show();
    }

    /// <summary>
    /// Reads parameter 2 as rows of rank, display name and win value, builds ranking entries from
    /// them and logs them as JSON. The loading popup is hidden whether or not the parameter is
    /// present.
    /// </summary>
    public void onRankingResponse(OperationResponse operationResponse)
    {
        if (operationResponse.Parameters.ContainsKey((byte)2))
        {
            var datas = operationResponse[(byte)2] as object[][];
            var ranks = new List<MiniPoKerDataRanking>();
            for (int i = 0; i < datas.Length; i++)
            {
                var rank = new MiniPoKerDataRanking();

                rank.Rank = (int)datas[i][0];
                rank.DisplayName = (string)datas[i][1];
                rank.WinValue = (long)datas[i][2];

                ranks.Add(rank);
            }

            Debug.Log(JsonMapper.ToJson(ranks));
        }

        PopupLoading.Hide();
    }

    /// <summary>
    /// Requests play history for the current game code, currency and player. The loading popup
    /// shown here stays up until onInfoResponse hides it.
    /// </summary>
    public void onInfoButtonClick()
    {
        MiniGameManager.SendMessage(new Dictionary<byte, object>
        {
            {(byte)102,MiniPokerController.Instance.Code},
            {(byte)103,MiniPokerTag.M_HISTORY},
            {(byte)1,MiniPokerController.Instance.curentTypeMoney},{(byte)2,Mine.Id}
        });
        PopupLoading.Show(true);
    }

    /// <summary>
    /// Only hides the loading popup; the response data is not read.
    /// </summary>
    public void onInfoResponse(OperationResponse operationResponse)
    {
        if (operationResponse.Parameters.ContainsKey((byte)2))
        {

        }
        
        PopupLoading.Hide();
    }

    public void onHelpButtonClick()
    {
        
    }

}
