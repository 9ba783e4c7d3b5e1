/*
 * Static on/off flags, each named for a UI feature, shared across the app. init resets all seven
 * to false, so nothing is hidden until other code sets a flag.
 */
using UnityEngine;

public class HiddenConfig
{
    public static bool IsHiddenNapThe { get; set; }
    public static bool IsHiddenNapSMS { get; set; }
    public static bool IsHiddenRuleCharge { get; set; }
    public static bool IsHiddenNews { get; set; }
	public static bool IsHiddenNapIap { get; set; }
	public static bool IsHiddenBtnChargeCard { get; set; }
	public static bool IsHiddenBtnCashOut { get; set; }

	public static void init(){
		IsHiddenNapThe = false;
		IsHiddenNapSMS = false;
		IsHiddenRuleCharge = false;
		IsHiddenNews = false;
		IsHiddenNapIap = false;
		IsHiddenBtnChargeCard = false;
		IsHiddenBtnCashOut = false;
	}
}
