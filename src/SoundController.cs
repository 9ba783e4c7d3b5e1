using UnityEngine;

/// <summary>
/// Plays the game's sounds; nothing plays while the sound setting ("@Sound") is off.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    public AudioClip ClickCard;
    public AudioClip DealCard;
    public AudioClip JoinBoard;
    public AudioClip Lose;
    public AudioClip Ready;
    public AudioClip SkipTurn;
    public AudioClip SortCard;
    public AudioClip StartGame;
    public AudioClip Win;

    void Awake()
    {
        Instance = this;
    }

    public static void play(AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        AudioSource source = playSound(clip, false);
        if (source != null)
        {
            source.volume = volume;
            source.pitch = pitch;
        }
    }

    /// <summary>
    /// Plays the clip on a source of its own, which the caller may stop; null when sound is off.
    /// </summary>
    public static AudioSource playSound(AudioClip clip, bool loop)
    {
        if (clip == null || Instance == null || PlayerPrefs.GetInt("@Sound", 1) == 0)
            return null;
        AudioSource source = Instance.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.Play();
        if (!loop)
            Destroy(source, 1f);
        return source;
    }
}
