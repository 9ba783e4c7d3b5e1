using UnityEngine;

/// <summary>
/// The application itself: quitting goes through here.
/// </summary>
public class MainApplication : MonoBehaviour
{
    public static MainApplication Instance;

    void Awake()
    {
        Instance = this;
    }

    public void quitApp()
    {
        Application.Quit();
    }
}
