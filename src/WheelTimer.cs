using UnityEngine;

/// <summary>
/// The lucky wheel's countdown in the lobby.
/// </summary>
public class WheelTimer : MonoBehaviour
{
}
