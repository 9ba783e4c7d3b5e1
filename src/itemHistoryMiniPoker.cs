/*
 * Fills one history row from a server record: session number, time text, bet, result cards and win
 * amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class itemHistoryMiniPoker : MonoBehaviour {

    public UILabel txPhien,txTime,txBet;
    public List<UISprite> listSprResult;
    public UILabel txWin;

    public string[] listNameCard = new string[] { "1_bich", "1_chuon", "1_ro", "1_co", "2_bich", "2_chuon", "2_ro", "2_co", "3_bich", "3_chuon", "3_ro", "3_co",
    "4_bich", "4_chuon", "4_ro", "4_co", "5_bich", "5_chuon", "5_ro", "5_co", "6_bich", "6_chuon", "6_ro", "6_co", "7_bich", "7_chuon", "7_ro", "7_co", "8_bich", "8_chuon", "8_ro", "8_co",
    "9_bich", "9_chuon", "9_ro", "9_co", "10_bich", "10_chuon", "10_ro", "10_co", "j_bich", "j_chuon", "j_ro", "j_co", "q_bich", "q_chuon", "q_ro", "q_co", "k_bich", "k_chuon", "k_ro", "k_co" };
    /// <summary>
    /// Expects data[0] as long, data[1] as string, data[2] as long, data[3] as an int array of card
    /// indexes 0 to 51 and data[4] as long. A value of another type makes its cast throw, and
    /// listSprResult needs a sprite for every card index given.
    /// </summary>
    public void loadData(object[] data){
        gameObject.SetActive(true);
        txPhien.text = ((long)data[0]).ToString();
        txTime.text = (string)data[1];
        txBet.text = AppUtils.FormatMoney((long)data[2],isShortForm:true);
        int[] arrResult = ((int[])data[3]);
        for(int i = 0; i<arrResult.Length; i++){
            listSprResult[i].spriteName = listNameCard[arrResult[i]];
        }
        txWin.text = AppUtils.FormatMoney((long)data[4],isShortForm:true);
    }
}
