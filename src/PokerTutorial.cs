/*
 * Plays the poker tutorial panels. StartTutorial, gated by the running flag and
 * Tutorial.CanPlayTutorial, counts a showing and starts a coroutine. The coroutine fades each
 * Tutorials panel in and out in order, then sets all five status flags true. RunTutorial plays one
 * panel the same way and clears the matching flag afterwards. Cancel writes a dismissal into
 * PlayerPrefs, stops the sequence and hides every panel.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;

public class PokerTutorial : MonoBehaviour
{
    public GameObject[] Tutorials;
    public GameObject TutorialBtAutoPlayCard;
    public GameObject TutorialBtPlayCard;
    public GameObject TutorialPlayerCard;
    public GameObject TutorialBoardCard;
    public GameObject TutorialInvitePlayer;
    public GameObject CancelTut;
    public GameObject OpenMiniGameBtn;
    /// <summary>
    /// True only while the sequence coroutine is running; it stops StartTutorial from starting a
    /// second one.
    /// </summary>
    private bool running = false;

    public bool statusBtAutoPlayCard = false;
    public bool statusBtPlayCard = false;
    public bool statusPlayerCard = false;
    public bool statusBoardCard = false;
    public bool statusInvitePlayer = false;
    private Coroutine routine;

    /// <summary>
    /// Resets running and routine so StartTutorial can begin again after the object comes back.
    /// </summary>
    private void OnDisable()
    {
        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
    }

    IEnumerator RunningTutorialNomal()
    {
        foreach (var go in Tutorials)
        {
            go.SetActive(false);
        }
        // Waits one frame after hiding all panels before the first one appears.
        yield return 0;
        for (int i = 0; i < Tutorials.Length; i++)
        {
            if (i == 1)
            {
                // Moved on the second panel and not moved back here.
                OpenMiniGameBtn.transform.localPosition = new Vector3(590, 253, 0);
            }
            Tutorials[i].SetActive(true);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 1);
            // Each panel takes 3.5 s, so four panels run for about 14 s.
            yield return new WaitForSeconds(3);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 0);
            yield return new WaitForSeconds(0.5f);
            Tutorials[i].SetActive(false);
        }
        statusBtAutoPlayCard = true;
        statusBtPlayCard = true;
        statusPlayerCard = true;
        statusBoardCard = true;
        statusInvitePlayer = true;
        running = false;
        CancelTut.SetActive(false);
    }

    public void Cancel()
    {
        // The whole JSON is read back and rewritten, so other users' entries stay. Only this
        // user's poker entry is set to 1.
        SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(PlayerPrefs.GetString("@TutCount", "{}"));

        string gName = GameCode.POKER.ToString();
        string userID = Mine.Id.ToString();
        SimpleJSON.JSONClass o = json[userID].AsObject;
        o[gName] = new SimpleJSON.JSONData(1);
        json[userID] = o;
        PlayerPrefs.SetString("@TutCount", json.ToString());

        // Only the sequence coroutine is stopped. Coroutines started by RunTutorial keep running.
        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
        
        statusBtAutoPlayCard = false;
        statusBtPlayCard = false;
        statusPlayerCard = false;
        statusBoardCard = false;
        statusInvitePlayer = false;
        TutorialBtAutoPlayCard.SetActive(false);
        TutorialBtPlayCard.SetActive(false);
        TutorialPlayerCard.SetActive(false);
        TutorialBoardCard.SetActive(false);
        TutorialInvitePlayer.SetActive(false);
        foreach (var go in Tutorials)
        {
            go.SetActive(false);
        }
        CancelTut.SetActive(false);
    }

    public void StartTutorial()
    {
        if (running)
        {
            return;
        }
        if (!Tutorial.CanPlayTutorial(GameCode.POKER))
        {
            return;
        }
        Tutorial.IncTutorialCount(GameCode.POKER);
        running = true;
        CancelTut.SetActive(true);
        routine = StartCoroutine(RunningTutorialNomal());
    }

    /// <summary>
    /// The coroutine is not stored in routine, so OnDisable and Cancel do not stop it.
    /// </summary>
    public void RunTutorial(GameObject gobj, bool status, status_run _status_run)
    {
        if (gobj == TutorialBtAutoPlayCard)
        {
            return;
        }
        StartCoroutine(RunningTutorial(gobj, status, _status_run));
    }
    public IEnumerator RunningTutorial(GameObject gobj, bool status, status_run _status_run)
    {
        if (status)
        {
            gobj.SetActive(true);
            TweenAlpha.Begin(gobj, 0.25f, 1);
            yield return new WaitForSeconds(3);
            TweenAlpha.Begin(gobj, 0.25f, 0);
            yield return new WaitForSeconds(0.5f);
            gobj.SetActive(false);
            // The flag cleared depends on _status_run, not on which object was shown.
            switch (_status_run)
            {
                case status_run.BoardCard:
                    statusBoardCard = false;
                    break;
                case status_run.BtAutoPlayCard:
                    statusBtAutoPlayCard = false;
                    break;
                case status_run.BtPlayCard:
                    statusBtPlayCard = false;
                    break;
                case status_run.InvitePlayer:
                    statusInvitePlayer = false;
                    break;
                case status_run.PlayerCard:
                    statusPlayerCard = false;
                    break;
            }
        }
    }

}
