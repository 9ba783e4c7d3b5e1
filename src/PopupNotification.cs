/*
 * Shows server-pushed banner notifications one at a time from a first-in-first-out queue, and
 * shows repeating ones again. GotResponse parses the JSON, and Init either parks a scheduled
 * message until its display time or queues it. Update advances the queue when the front message
 * times out and counts down the parked messages. It slides the banner away once nothing is queued,
 * moving or waiting.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ExitGames.Client.Photon;
using SimpleJSON;

public class PopupNotification : MonoBehaviour
{
	/// <summary>
	/// Bound lazily by GotResponse from the GameController notification object.
	/// </summary>
	public static PopupNotification instance;
	public GameObject contentGrp;
	public NotificationContent notiContent;
	
	/// <summary>
	/// True while contentGrp has been tweened to showPos; it stops ShowNotification from restarting
	/// the slide-in for every queued message.
	/// </summary>
	private bool isShowPos;
	
	/// <summary>
	/// The front node is the message on screen; later nodes wait their turn.
	/// </summary>
	private LinkedList<NotiMsg> MessageQueue=new LinkedList<NotiMsg>();
	/// <summary>
	/// Messages waiting to be shown again, either for a scheduled start or between repeats. Their
	/// order is not kept, because Update removes an entry by swapping in the last one.
	/// </summary>
	private List<NotiMsg> RepeatMessages = new List<NotiMsg> ();

	void Start ()
	{
		isShowPos = false;
	}

	public static void GotResponse (OperationResponse operation_response)
	{
		if (instance == null) {
			GameObject newGameObj = GameController.Instance.Notification;
			instance = newGameObj.GetComponent<PopupNotification> ();
		}
		instance.Init (operation_response);
	}

	private Vector3 hidePos = new Vector3 (0, 50, 0);
	private Vector3 showPos = new Vector3 (0, -130, 0);

	#region Message

	public enum MessageType : byte
	{
		DIRECT, 
		SCHEDULE
	}

	#endregion

	private void Init (OperationResponse operation_response)
	{
		// Response parameter 1 carries the notification as a JSON string.
		string json = (string)operation_response [(byte)1];
		JSONNode result = JSON.Parse (json);
		MessageType type = (MessageType)(byte)result ["Type"].AsInt;
		if (type == MessageType.SCHEDULE && !String.IsNullOrEmpty ((string)result ["DisplayTime"])) {
			DateTime displayTime = Convert.ToDateTime ((string)result ["DisplayTime"]);
			// Positive only when DisplayTime is in the future; a past DisplayTime falls through
			// and the message shows at once, as does an empty one.
			double delay = (displayTime - System.DateTime.Now).TotalSeconds;

			// The parked message's repeat countdown is brought from its RepeatTimes value, which the
			// NotiMsg constructor seeds it with, down to the delay.
			if (delay > 0) {
				NotiMsg parked = new NotiMsg ((string)result ["Message"], result ["DisplayDuration"].AsFloat, result ["RepeatTimes"].AsInt, result ["RepeatDuration"].AsInt);
				// E.g. RepeatTimes 2 and delay 30: WaitForRepeat(-28) lifts the countdown from 2
				// to 30 seconds.
				parked.WaitForRepeat (parked.Repeat - (float)delay);
				RepeatMessages.Add (parked);
				return;
			}
		}
		
		ShowNotification ((string)result ["Message"], result ["DisplayDuration"].AsFloat, result ["RepeatTimes"].AsInt, result ["RepeatDuration"].AsInt);
		
	}

	/// <summary>
	/// Defaults: shown for 3 seconds, once, with no gap between repeats.
	/// </summary>
	void ShowNotification (string msg, float time = 3, int repeat = 1, int repeatInterval = 0)
	{
		ShowNotification (new NotiMsg (msg, time, repeat, repeatInterval));
	}

	void ShowNotification (NotiMsg msg)
	{
		// The banner slides in only on the first message of a run; HideCurrentNotification clears
		// isShowPos again.
		if (!isShowPos) {
			TweenPosition.Begin (contentGrp, 1, showPos);
			isShowPos = true;
		}
		MessageQueue.AddLast (msg);
		// Only a message that lands in an empty queue starts the animation; the others start when
		// ShowNextMessage drops the one before them.
		if (MessageQueue.Count == 1) {
			StartAnimation ();
		}
	}

	public void HideCurrentNotification ()
	{
		notiContent.StopMove ();
		HideContent ();

		isShowPos = false;
	}

	private void ShowNextMessage ()
	{
		if (MessageQueue.Count > 0) {
			NotiMsg msg = MessageQueue.First.Value;
			// E.g. RepeatTimes 3: after the first showing Repeat becomes 2 and the message is
			// parked for RepeatInterval seconds. After the second it becomes 1 and is parked
			// again. After the third it reaches 0 and is dropped, so it shows three times.
			msg.Repeat--;
			if (msg.Repeat > 0) {
				msg.SetRepeatTime ();
				RepeatMessages.Add (msg);
			}
			MessageQueue.RemoveFirst ();
		}
		// Called even when the queue is empty; StartAnimation then does nothing.
		StartAnimation ();
	}
	
	public void StartAnimation ()
	{
		// While a board is on screen nothing is animated, but the queue is kept, so messages wait
		// for a later StartAnimation call.
		if (GameController.CurrentScreen == ScreenCode.IN_BOARD) {
			return;
		}
		
		if (MessageQueue.Count > 0) {
			NotiMsg msg = MessageQueue.First.Value;
			gameObject.SetActive (true);
			notiContent.init ();
			notiContent.StartMove (msg);
		}
	}

	void Update ()
	{
		float dt = Time.deltaTime;

		if (MessageQueue.Count > 0) {
			NotiMsg current = MessageQueue.First.Value;
			// The front message leaves the queue only once its display time is used up.
			if (current.IsTimeOut ()) {
				ShowNextMessage ();
			}
		} else if (!notiContent.isMoving && RepeatMessages.Count <= 0 && isShowPos) {
			HideCurrentNotification ();
		}

		for (int i = 0; i < RepeatMessages.Count; i++) {
			NotiMsg msgRepeate = RepeatMessages [i];
			msgRepeate.WaitForRepeat (dt);
			if (msgRepeate.IsRepeatTimeOut ()) {
				// Revive refills the display time; Repeat keeps its lowered count.
				msgRepeate.Revive ();
				ShowNotification (msgRepeate);
				// Swap-remove: the last entry moves into slot i and i-- rechecks that slot, so
				// each entry is visited once per frame.
				RepeatMessages [i] = RepeatMessages [RepeatMessages.Count - 1];
				RepeatMessages.RemoveAt (RepeatMessages.Count - 1);
				i--;
			}
		}
	}

	public void ShowContent ()
	{
		gameObject.SetActive (true);
	}
	
	public void HideContent ()
	{
		gameObject.SetActive (false);
	}

}

/// <summary>
/// Per-message state: Time and timeCount are the display length and its countdown; RepeatInterval
/// and repeatCount are the gap between showings and its countdown.
/// </summary>
public class NotiMsg
{
	public string Message;
	public float Time;
	public int Repeat;
	public int RepeatInterval;
	private float timeCount;
	private float repeatCount;

	public NotiMsg (string msg, float time, int repeat, int repeatInterval)
	{
		Message = msg;
		Time = time;
		Repeat = repeat;
		RepeatInterval = repeatInterval;
		timeCount = time;
		// The repeat countdown starts at the repeat count, not the interval; Init relies on this
		// value when it parks a scheduled message.
		repeatCount = repeat;
	}

	public void SpendTime (float delta)
	{
		timeCount -= delta;
	}

	public bool IsTimeOut ()
	{
		return timeCount <= 0;
	}

	public void Revive ()
	{
		timeCount = Time;
	}

	public void WaitForRepeat (float delta)
	{
		repeatCount -= delta;
	}

	public bool IsRepeatTimeOut ()
	{
		return repeatCount <= 0;
	}

	public void SetRepeatTime ()
	{
		repeatCount = RepeatInterval;
	}
}
