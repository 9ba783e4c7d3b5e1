using UnityEngine;

/// <summary>
/// A game's tutorial plays the first few times the game is played; the count is kept in the
/// "@TutCount" pref of each game.
/// </summary>
public class Tutorial
{
    public const int MAX_TUTORIAL_COUNT = 3;

    public static bool CanPlayTutorial(GameCode game)
    {
        return PlayerPrefs.GetInt("@TutCount" + (int)game, 0) < MAX_TUTORIAL_COUNT;
    }

    public static void IncTutorialCount(GameCode game)
    {
        PlayerPrefs.SetInt("@TutCount" + (int)game, PlayerPrefs.GetInt("@TutCount" + (int)game, 0) + 1);
    }
}
