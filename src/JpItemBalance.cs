/*
 * Shows one game's jackpot: the icon comes from the in-board mini game sprites by game code, and
 * UpdateBalance refreshes only the balance label.
 */
using UnityEngine;

/// <summary>
/// A game's jackpot in the lobby's jackpot panel.
/// </summary>
public class JpItemBalance : MonoBehaviour
{
    public UISprite Icon;
    public UILabel lblBalance;
    public GameCode GameId { get; private set; }

    public void Init(GameCode game_id, int balance)
    {
        GameId = game_id;
        string sprite;
        // A code without a sprite leaves the icon as it was.
        if (GameConfigs.GMiniInBoard.TryGetValue(game_id, out sprite))
            Icon.spriteName = sprite;
        UpdateBalance(balance);
    }

    public void UpdateBalance(int balance)
    {
        lblBalance.text = AppUtils.FormatMoney(balance);
    }
}
