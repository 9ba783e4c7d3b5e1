using System;
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using ArrayList = System.Collections.ArrayList;

public class NetworkManager : Photon.PunBehaviour, IPhotonPeerListener {
	/// <summary>
	/// Chooses the host used by _masterIP; any value not listed falls back to 127.0.0.1.
	/// </summary>
	public SERVER_ADDRESS ServerSelection;
	public enum SERVER_ADDRESS{
		LOCALHOST = 0,
		TELNEREX = 1,
		TELNEREX_2,
		TELNEREX_3,
	}
	private string _masterIP{
		get {
			switch(ServerSelection){
			case SERVER_ADDRESS.TELNEREX:
				return "node1.game.example";
			case SERVER_ADDRESS.TELNEREX_2:
				return "admin.game.example";
			case SERVER_ADDRESS.TELNEREX_3:
				return "node3.game.example";
			default:
				return "127.0.0.1";
			}
		}
	}
	private int _masterPort = 5055;

	public static NetworkManager Instance = null;
	public static bool responseDebug = true;
	private ConnectionProtocol Protocol;
	
	public bool IsConnecting = false;
	
	/**** Event Delegate ****/
	public Action<string> onCustomAuthenticationFailed;
	
	public Action onJoinedRoom;
	
	public Action<PhotonPlayer> onPhotonPlayerConnected;
	
	public Action<PhotonPlayer> onPhotonPlayerDisconnected;
	
	public Action<object[]> onPhotonRandomJoinFailed;

	void Awake()
	{
		Instance = this;
		PhotonNetwork.networkingPeer.Listener = this;
		// Scenes are loaded by the client itself, not synced through the master client.
		PhotonNetwork.automaticallySyncScene = false;
	}
	
	public void Connect(){
		IsConnecting = true;
		// When already connected this only logs; no join is started here.
		if(PhotonNetwork.connected){
			LogFeedback("Joining Room...");
		} else {
			LogFeedback("Connecting...");

			// Set AuthenticationValues
			PhotonNetwork.AuthValues = new AuthenticationValues();
			PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.None;

			// Connect to Server
			string server = _masterIP + ":" + _masterPort;
			Debug.Log(server);
            // UDP is forced on every connect, whatever the Protocol field holds.
            PhotonNetwork.networkingPeer.TransportProtocol = ConnectionProtocol.Udp;
			PhotonNetwork.networkingPeer.Connect(server, ServerConnection.NameServer);
        }
	}

	public static void LogFeedback(string message){
		Debug.Log(message);
	}

	/*** Photon SDK Core Function ***/
	/*
	 * Describes the response to an operation call based on an OperationResponse (by OpCode).
	 * @param operationResponse Contains the operation's result info (return code, message, parameters)
	*/
	public void OnOperationResponse(OperationResponse operationResponse)
	{
		// Responses with operation code 101 go to the mini-game handler and all others go to the
		// main parser.
		if (operationResponse.OperationCode == MessageTag.MINI_OPERATION_CODE) {
			MiniGameManager.OnOperationResponse (operationResponse);
		} else {
			MessageParser.parse(operationResponse);
		}
	}

	/*
	 * Once connected the handler that Connect was given runs (the log-in). A connection lost
	 * while logged in reconnects; after a log-in elsewhere (431) the scene is reloaded instead;
	 * after a log-out the login screen is shown.
	*/
	public void OnStatusChanged(StatusCode statusCode)
	{
		IsConnecting = false;
		if (statusCode == StatusCode.Connect) {
			if (onJoinedRoom != null)
				onJoinedRoom();
		} else if (NetworkController.isLoggedByAnother) {
			NetworkController.Instance.ReloadScene();
		} else if (GameController.IsLogin && !GameController.IsLogout) {
			NetworkController.Instance.Reconnect();
		} else if (GameController.IsLogout) {
			GameController.Instance.setScreen(ScreenCode.LOGIN);
		}
	}

	public void OnEvent(EventData eventData)
	{
	}

	/*
	 * Writes the feedback of DebugReturn to the debug log.
	*/
	public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message)
	{
		Debug.Log(string.Format("{0} : {1}", level.ToString(), message));
	}
}
