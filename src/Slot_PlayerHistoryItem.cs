/*
 * One history row. Init fills six labels from positions 0 to 5 of the row array, converting each
 * by string concatenation, so a null entry becomes an empty label.
 */
using UnityEngine;

public class Slot_PlayerHistoryItem : MonoBehaviour {
    public UILabel PhienText;
    public UILabel DateText;
    public UILabel BetText;
    public UILabel TotalBetText;
    public UILabel RewardText;
    public UILabel DescText;

    public void Init(object[] data) {
        this.PhienText.text = string.Empty + data[0];
        this.DateText.text = string.Empty + data[1];
        this.BetText.text = string.Empty + data[2];
        this.TotalBetText.text = string.Empty + data[3];
        this.RewardText.text = string.Empty + data[4];
        this.DescText.text = string.Empty + data[5];
    }
}
