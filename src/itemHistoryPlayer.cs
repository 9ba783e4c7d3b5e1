/*
 * Fills one row of a player's bet history from a server record: the session id, time, side, dice
 * with their colored total, and the bet, refund and reward amounts.
 */
using UnityEngine;

public class itemHistoryPlayer : MonoBehaviour {
    public UILabel PhienText;
    public UILabel TimeText;
    public UILabel DoorText;
    public UILabel ResultText;
    public UILabel BetText;
    public UILabel RefundText;
    public UILabel WinText;
    public UISprite bg;
    public void ShowItemHistory(object[] data)
    {
        // 0:phienId, 1:timePlay, 2: betType, 3: xucXac1, 4: xucXac2, 5: xucXac3, 6: betMoney, 7: refundMoney, 8: rewardMoney
        if(data.Length > 0)
        {
            this.gameObject.SetActive(true);
            // Each cast needs the exact boxed type: long for indexes 0 and 6–8, string for 1,
            // BetType for 2 and int for 3–5. Any other type throws InvalidCastException.
            PhienText.text = ((long)data[0]).ToString();
            TimeText.text = (string)data[1];
            // If the side is neither TAI nor XIU, DoorText keeps its previous text.
            BetType bType = (BetType)data[2];
            if(bType==BetType.TAI)
                DoorText.text = Localization.Get("tai");
            else if(bType == BetType.XIU)
                DoorText.text = Localization.Get("xiu");
            var dice1 = (int)data[3];
            var dice2 = (int)data[4];
            var dice3 = (int)data[5];
            // A total above 10 gets one color tag and any other total gets another; "[-]" closes
            // the tag. Dice 6, 5, 2 give "6 5 2", then the first tag, then " 13[-]".
            var color = (dice1 + dice2 + dice3) > 10 ? "[38FF1EFF]" : "[FF1E1EFF]";
            var result = dice1.ToString() + " "+ dice2.ToString() + " "+ dice3.ToString() + color+ " " +(dice1 + dice2 + dice3).ToString()+"[-]";
            ResultText.text = result;
            BetText.text = AppUtils.FormatMoney((long)data[6],true);
            RefundText.text = AppUtils.FormatMoney((long)data[7], true);
            WinText.text = AppUtils.FormatMoney((long)data[8], true);

        }
    }
}
