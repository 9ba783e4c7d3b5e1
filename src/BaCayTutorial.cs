/*
 * Shows this game's step-by-step hints: an optional invite hint, then a fixed sequence of hint
 * objects, each faded in for 5 s. Progress waits on IsStart, which the board sets when a game
 * starts and clears when it finishes, and on the bet slider becoming visible. Cancel records the
 * tutorial as done for the local player in PlayerPrefs. Both Cancel and OnDisable stop the running
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class BaCayTutorial : MonoBehaviour
{
    public GameObject[] Tutorials;
    public GameObject InviteTutorial;

    public UISprite Bet_Btn;
    public UISprite Slider;
    public GameObject Ready_Btn;
    public GameObject CancelTut;
    public GameObject OpenMiniGameBtn;

    public bool IsStart;

    /// <summary>
    /// Guards StartTutorial so only one sequence runs; it is reset when the sequence ends or is
    /// stopped.
    /// </summary>
    bool running;
    Coroutine routine;

    void OnDisable()
    {
        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
    }

    public void Cancel()
    {
        // @TutCount is JSON keyed by player id, then by game code. Cancel sets this game's entry
        // to 1.
        JSONNode data = JSON.Parse(PlayerPrefs.GetString("@TutCount", "{}"));
        string id = GameCode.BA_CAY.ToString();
        string myid = Mine.Id.ToString();
        JSONClass user_tut = data[myid].AsObject;
        user_tut[id] = new JSONData(1);
        data[myid] = user_tut;
        PlayerPrefs.SetString("@TutCount", data.ToString());

        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }

        for (int i = 0; i < Tutorials.Length; i++)
            Tutorials[i].SetActive(false);

        InviteTutorial.SetActive(false);
        CancelTut.SetActive(false);
    }

    public void StartTutorial()
    {
        if (running)
            return;
        CancelTut.SetActive(true);
        Tutorial.IncTutorialCount(GameCode.BA_CAY);

        running = true;
        routine = StartCoroutine(RunningTutorial());
    }

    IEnumerator RunningTutorial()
    {
        for (int i = 0; i < Tutorials.Length; i++)
            Tutorials[i].SetActive(false);
        yield return 0;

        // The mini-game button is moved to a fixed local position before the hints run and is not
        // moved back here.
        OpenMiniGameBtn.transform.localPosition = new Vector3(590, 253, 0);

        for (int i = 0; i < Tutorials.Length; i++)
        {
            // Step 0 waits until no game is running, step 1 until a game starts and step 5 until
            // the bet slider is visible. Every step then stays up 5 s and fades out over 0.5 s.
            if (i == 0)
            {
                while (IsStart)
                    yield return 0;
            }

            if (i == 1)
            {
                while (!IsStart)
                    yield return 0;
            }

            if (i == 5)
            {
                while (!Slider.gameObject.activeSelf)
                    yield return 0;
            }

            Tutorials[i].SetActive(true);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 1);
            yield return new WaitForSeconds(5);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 0);
            yield return new WaitForSeconds(0.5f);
            Tutorials[i].SetActive(false);
        }

        CancelTut.SetActive(false);
        running = false;
    }

    public void StartInviteTutorial(List<BasePlayerController> ListPlayers)
    {
        // Runs only when Tutorial.CanPlayTutorial allows it for this game.
        if (Tutorial.CanPlayTutorial(GameCode.BA_CAY))
            StartCoroutine(RunningInviteTutorial(ListPlayers));
    }

    IEnumerator RunningInviteTutorial(List<BasePlayerController> ListPlayers)
    {
        BasePlayerController emptyPlayer = null;

        foreach (BasePlayerController player in ListPlayers)
        {
            // A seat with Id -1 counts as empty. With no empty seat the hints start at once;
            // otherwise the invite hint flashes for 2 s after a 2 s delay first.
            if (player.Id == -1)
            {
                emptyPlayer = player;
                break;
            }
        }

        if (emptyPlayer == null)
        {
            StartTutorial();
            yield break;
        }

        InviteTutorial.SetActive(false);
        yield return new WaitForSeconds(2);
        InviteTutorial.SetActive(true);
        yield return new WaitForSeconds(2);
        InviteTutorial.SetActive(false);

        StartTutorial();
    }
}
