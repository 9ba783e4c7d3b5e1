using UnityEngine;

/// <summary>
/// A player's avatar picture.
/// </summary>
public class CAvatar : MonoBehaviour
{
}
