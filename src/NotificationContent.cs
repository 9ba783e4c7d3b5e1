/*
 * Scrolls a notification label from right to left. StartMove places it at x 660 and sets a speed
 * that covers 1320 units plus the label width in the message's Time. Update moves it each frame
 * until the time runs out, and StopMove then puts it back at the start.
 */
using UnityEngine;

public class NotificationContent : MonoBehaviour
{
	UILabel contentText;
	NotiMsg notifyMsg;
	public bool isMoving = false;
	Vector3 startPos = Vector3.zero;
	float speedMove;
	float timeMove;
	float countTime;

	void Awake(){
		init ();
	}

	public void init(){
        transform.localPosition = new Vector3(660, 0, 0);
		startPos = transform.localPosition;
		contentText = GetComponent< UILabel >();
	}

	void Update(){
		if(isMoving){
			notifyMsg.SpendTime(Time.deltaTime);
			transform.localPosition -= new Vector3(speedMove * Time.deltaTime, 0, 0);
			countTime -= Time.deltaTime;
			if(countTime <= 0){
				StopMove();
			}
		}
	}

	public void StartMove(NotiMsg notify){
		notifyMsg = notify;
		contentText.text = notify.Message;
		contentText.MakePixelPerfect ();
		countTime = timeMove = notify.Time;
        // Example: width 180 and Time 10 give (1320+180)/10 = 150 units per second.
        speedMove = (1320 + contentText.width) / timeMove;
		transform.localPosition = startPos;
		isMoving = true;
	}

	public void StopMove(){
		isMoving = false;
		transform.localPosition = startPos;
	}
}
