/*
 * Holds an SMS payment option: number, amount, text, type and balance.
 */
using UnityEngine;

public class CSMS
{
    public string PhoneNumber { get; set; }
    public int Money { get; set; }
    public string Text { get; set; }
		public VippayCard_CardInfo.CardType SmsType;
    	public int Balance;
}
