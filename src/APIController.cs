using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Client of the game's API server. Each request posts its arguments, plus the current proxy
/// under "-proxy", to prodUrl + endpoint; the server echoes them back under "params".
/// </summary>
public class APIController : MonoBehaviour {

	private static APIController instance;

	public string prodUrl = "http://api.gameserver.example";

	// The last endpoint requested, reported with network errors.
	public string endpointRef;

	public static APIController GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
	}

	public void Request(string endpoint, Dictionary<string, string> args, APISuccessCallback onSuccess = null, APIErrorCallback onError = null)
	{
		StartCoroutine(CallAPI(endpoint, args, onSuccess, onError));
	}

	private IEnumerator CallAPI(string endpoint, Dictionary<string, string> args, APISuccessCallback onSuccess, APIErrorCallback onError)
	{
		endpointRef = endpoint;

		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> pair in args ?? new Dictionary<string, string>())
		{
			form.AddField(pair.Key, pair.Value);
		}

		// The proxy is the network the player is connected through; callers read it back from
		// params["-proxy"].
		if (TurbineC2Registry.GetInstance() != null)
		{
			form.AddField("-proxy", TurbineC2Registry.GetInstance().GetProxy());
		}

		WWW www = new WWW(prodUrl + endpoint, form);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("API Error (" + endpoint + ") -> " + www.error);
			if (onError != null)
			{
				onError(www.error);
			}
			yield break;
		}

		JSONNode data;
		try
		{
			data = JSON.Parse(www.text);
		}
		catch (Exception e)
		{
			data = null;
			Debug.LogError("JSON Error (" + endpoint + ") -> " + e.Message);
		}

		if (data == null)
		{
			if (onError != null)
			{
				onError("Invalid answer from " + endpoint);
			}
		}
		else if (onSuccess != null)
		{
			onSuccess(data);
		}
	}
}
