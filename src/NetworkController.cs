/*
 * A singleton that sends custom operations over Photon and recovers lost connections. sendMessage
 * writes the operation tag into the payload and sends it reliably under one shared operation code.
 * Reconnect retries up to MAX_RECONNECT times, two seconds apart, and logs in again once
 * connected. After that, a confirm popup offers to reload the scene or quit.
 * NetworkManager.OnStatusChanged chooses between Reconnect and ReloadScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkController : MonoBehaviour {
	[HideInInspector]
	public static NetworkController Instance;
	public bool isDebug;
	[HideInInspector]
	public int MAX_RECONNECT = 7;
	[HideInInspector]
	public int CountReconnect;

	public static bool IsCallAnotherAcitivities = false;

	public static bool isLoggedByAnother{
		get;
		set;
	}

	public static void sendMessage(int message_tag, Dictionary<byte, object> msgData){
		// This writes into the caller's dictionary, so no payload field may use the tag key.
		msgData [MessageTag.DORROTEC_OPERATION_TAG] = message_tag;
		// The true argument asks Photon for reliable delivery.
		PhotonNetwork.networkingPeer.OpCustom (MessageTag.DORROTEC_OPERATION_CODE, msgData, true);
	}

	public void Reconnect(){
		PanelLogin panelLogin = GameController.Instance.PanelLogin;
		// With MAX_RECONNECT at 7, attempts run while CountReconnect is 0 to 6; the eighth call
		// shows the popup.
		if(CountReconnect < MAX_RECONNECT){
			StartCoroutine(doReconnect());
		} else {
			EndCallback yesClick = delegate() {
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			};
			EndCallback noClick = delegate() {
				MainApplication.Instance.quitApp();
			};
			string contentMsg = Config.GetText("TXT_DISCONNECT");
			Debug.Log("TXT_DISCONNECT");
			PopupConfirm.Show(contentMsg , yesClick , noClick, false );
		}
	}

	IEnumerator doReconnect(){
		yield return new WaitForSeconds(2f);
		CountReconnect++;
		Debug.Log(string.Format("Đang thực hiên reconnect {0}", CountReconnect));
		Instance.Connect(() => {
			GameController.Instance.PanelLogin.doLogin(true);
		});
	}

	public virtual void Awake () {
		// A second instance destroys its own GameObject, so the first stays the singleton.
		if(Instance != null){
			Destroy (this.gameObject);
			return;
		}
		Instance = this;
		Instance.enabled = false;
	}

	internal virtual void Connect (System.Action callback = null)
	{
		if(!PhotonNetwork.connected){
			NetworkManager.Instance.Connect ();
			if (callback != null) {
				// The callback runs once the connection is made, and it replaces any earlier
				// onJoinedRoom handler.
				NetworkManager.Instance.onJoinedRoom = callback;
			}
		} else if (callback != null) {
			// If already connected, the callback runs at once, so both paths end in the same
			// handler.
			callback();
		}
	}
	/******* API ********/
	public void ReloadScene () {
		// Reset so later status changes take the reconnect or logout paths again.
		isLoggedByAnother = false;
		Mine.clearUserInfor ();
		EndCallback okEvent = delegate() {
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		};
		PopupConfirm.Show(Localization.Get("network_reload"), okEvent, null, false);
		PopupLoading.Hide ();
	}
}
