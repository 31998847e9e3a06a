// Stand-in for the GCM push plug-in: no push service; Register hands a registration id made from
// the sender and this device to the registered callback, and the host can deliver a message.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GCM
{
	static Action<string> registered;
	static Action<Dictionary<string, object>> message;
	public static string LastToast;

	public static void Initialize ()
	{
		Debug.Log ("GCM: initialized");
	}

	public static void SetErrorCallback (Action<string> callback)
	{
	}

	public static void SetMessageCallback (Action<Dictionary<string, object>> callback)
	{
		message = callback;
	}

	public static void SetRegisteredCallback (Action<string> callback)
	{
		registered = callback;
	}

	public static void SetUnregisteredCallback (Action<string> callback)
	{
	}

	public static void SetDeleteMessagesCallback (Action<int> callback)
	{
	}

	public static void Register (params string[] senderIds)
	{
		string id = string.Join (",", senderIds) + ":" + SystemInfo.deviceUniqueIdentifier;
		Debug.Log ("GCM: registered " + id);
		registered?.Invoke (id);
	}

	/// The host's part: a push message arrives with this payload.
	public static void Deliver (string payload)
	{
		message?.Invoke (new Dictionary<string, object> { { "payload", payload } });
	}

	public static void ShowToast (string text)
	{
		LastToast = text;
		Debug.Log ("Toast: " + text);
	}
}
