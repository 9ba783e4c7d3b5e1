/*
 * Static helpers that send and receive the game's JSON messages. A request gets a running request
 * id, is serialized under key 1, and is sent with this game's code and data tag. A reply's key 1
 * holds the bytes that are deserialized back into a ResponseBase.
 */
using System.Collections.Generic;
using UnityEngine;

using ExitGames.Client.Photon;

using Photon.LoadBalancing.KpServer.Games;
using SimpleJSON;

public class UpDownNetwork 
{
	public const int UP_DOWN_DATA_TAG = 69;
	
	public const bool DEBUG = false;
	public const int GCode = 13;
	
	/// <summary>
	/// Shared by all senders for the life of the app. It only ever increases.
	/// </summary>
	private static int nextReqId = 1;

	public static bool IsJsonMessage(OperationResponse operation_response)
	{
		return operation_response [(byte)1] is byte[];
	}

	public static void SendResquest(RequestBase request){
		// Post-increment: the first request carries id 1, and the counter then moves to 2.
		request.Data["reqId"] = new JSONData(nextReqId++);
		MiniGameManager.SendMessage (new Dictionary<byte, object> () {
			{ (byte)1, RequestBase.DoSeriallize (request) },
			{ (byte)102, GCode },
			{ (byte)103, UP_DOWN_DATA_TAG } });
	}
	
	public static ResponseBase GetResponse(OperationResponse operation_response){
		// Reads the same key that requests are sent under. The cast throws unless that value is a
		// byte array, which IsJsonMessage checks.
		byte[] data = (byte[])operation_response[(byte)1];
		ResponseBase response = ResponseBase.DoDeseriallize(data);
		return response;
	}
}
