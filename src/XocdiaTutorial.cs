using UnityEngine;

/// <summary>
/// The Xoc Dia tutorial panel.
/// </summary>
public class XocdiaTutorial : MonoBehaviour
{
}
