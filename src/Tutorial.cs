using UnityEngine;
using SimpleJSON;

/// <summary>
/// A game's tutorial plays until it is done for the user: the "@TutCount" pref holds JSON keyed
/// by user id, then by the game code's name, where 1 means done (as the tutorials' Cancel writes it).
/// </summary>
public class Tutorial
{
    public static bool CanPlayTutorial(GameCode game)
    {
        JSONNode data = JSON.Parse(PlayerPrefs.GetString("@TutCount", "{}"));
        return data[Mine.Id.ToString()][game.ToString()].AsInt < 1;
    }

    public static void IncTutorialCount(GameCode game)
    {
        JSONNode data = JSON.Parse(PlayerPrefs.GetString("@TutCount", "{}"));
        JSONClass user_tut = data[Mine.Id.ToString()].AsObject;
        user_tut[game.ToString()] = new JSONData(user_tut[game.ToString()].AsInt + 1);
        data[Mine.Id.ToString()] = user_tut;
        PlayerPrefs.SetString("@TutCount", data.ToString());
    }
}
