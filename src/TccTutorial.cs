using UnityEngine;

/// <summary>
/// The Tom Cua Ca rules panel; the board shows and hides it.
/// </summary>
public class TccTutorial : MonoBehaviour
{
}
