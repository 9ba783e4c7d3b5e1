/*
 * Info line that sets its two labels to the given star text and reward text.
 */
using UnityEngine;

public class Slot_RoleRewardItemInfo : MonoBehaviour {
	public UILabel TimesLabel;
	public UILabel RewardLabel;

	public void Init(string time, string reward) {
		TimesLabel.text = time;
		RewardLabel.text = reward;
	}
}
