using UnityEngine;

/// <summary>
/// A player who can be invited; a click selects or unselects the player.
/// </summary>
public class InviteToPlayItem : MonoBehaviour
{
    public UILabel lblName;
    public UILabel lblBalance;
    public GameObject Checked;
    private EndCallback onClick;

    public void show(CPlayer player, EndCallback callback)
    {
        lblName.text = player.DisplayName;
        lblBalance.text = AppUtils.FormatMoney(player.Balance);
        onClick = callback;
        onSelect(false);
    }

    public void onSelect(bool selected)
    {
        Checked.SetActive(selected);
    }

    public void OnClick()
    {
        if (onClick != null)
            onClick();
    }
}
