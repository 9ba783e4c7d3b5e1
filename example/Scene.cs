// The start: does the engine's part and no more. The scene builder creates the scene's root
// objects, one per root script, as the scene file would hold them; Main loads the scene and runs
// frames until Application.Quit() is called or the time limit passes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scene
{
    public const string Name = "Main";

    /// <summary>
    /// The root scripts of the scene, in the order the scene holds them. A script that the build
    /// does not hold yet is left out, with a line in the log.
    /// </summary>
    public static readonly string[] RootScripts =
    {
        "PopupManager", "SoundController", "MainApplication", "NetworkManager", "NetworkController",
        "MiniGameManager", "GameController", "KeyBackAndroid",
    };

    /// <summary>Registers the scene with the engine; loading it builds the root objects.</summary>
    public static void Register()
    {
        SceneManager.Register(Name, Build);
    }

    public static void Load()
    {
        Register();
        SceneManager.LoadScene(Name);
    }

    static void Build()
    {
        var game = typeof(GameObject).Assembly;
        foreach (string script in RootScripts)
        {
            Type type = game.GetType(script);
            if (type == null)
            {
                Debug.LogWarning("Scene: " + script + " is not in the build yet");
                continue;
            }
            Engine.Placeholder(script).AddComponent(type);
        }
        Engine.Frame();
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 10f;
        Scene.Load();
        while (!Application.isQuitting && Time.time < seconds)
            Engine.Frame();
        Debug.Log(string.Format("Stopped after {0:F1} s of game time", Time.time));
        return 0;
    }
}
