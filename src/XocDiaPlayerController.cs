using UnityEngine;

/// <summary>
/// A Xoc Dia seat: a player who can also be the dealer.
/// </summary>
public class XocDiaPlayerController : BasePlayerController
{
    public GameObject DealerIcon;

    public void SetDealer(bool is_dealer)
    {
        DealerIcon.SetActive(is_dealer);
    }
}
