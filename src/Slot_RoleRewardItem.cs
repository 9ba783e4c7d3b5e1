/*
 * One rules row: a symbol sprite plus one info line per star count, each stating the reward for
 * that many matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot_RoleRewardItem : MonoBehaviour {
	/// <summary>
	/// Server type codes are cast to this enum, so the order matters: 0 is MONEY, 1 TURN, 2
	/// MINI_GAME, 3 JACKPOT.
	/// </summary>
	public enum RewardType {
		MONEY,
		TURN,
		MINI_GAME,
		JACKPOT,
	}
	public UISprite Sprite;
	public List<Slot_RoleRewardItemInfo> InfosList;

	/// <summary>
	/// The three lists are read in parallel, and InfosList needs at least as many entries as stars.
	/// </summary>
	public void Init(int itemIndex, List<int> stars, List<int> rewardTypes, List<int> times) {
		Sprite.spriteName = SlotMachineConfig.GetItemName(itemIndex);
		for (int i = 0; i < stars.Count; i++) {
			int star = stars[i];
			int time = times[i];
			// Star 5 becomes the text "5x".
			string starText = string.Format("{0}x", star);
			// A code outside the enum leaves the reward text empty.
			RewardType type = (RewardType) rewardTypes[i];
			string timeText = string.Empty;
			switch (type) {
				case RewardType.JACKPOT:
					timeText = string.Format(Localization.Get("slotXJackpot"), time);
					break;
				case RewardType.TURN:
					timeText = string.Format(Localization.Get("slotXTimesFree"), time);
					break;
				case RewardType.MINI_GAME:
					timeText = string.Format(Localization.Get("slotXTimesMinigame"), time);
					break;
				case RewardType.MONEY:
					timeText = string.Format(Localization.Get("slotXMoneyBet"), time);
					break;
			}
			InfosList[i].Init(starText, timeText);
		}
	}
}
