using UnityEngine;

/// <summary>
/// One bet row of a Tai Xiu session's detail: time, player, refund and bet.
/// </summary>
public class ItemChiTietPhien : MonoBehaviour
{
    public UILabel time;
    public UILabel userName;
    public UILabel hoanTien;
    public UILabel datTien;
}
