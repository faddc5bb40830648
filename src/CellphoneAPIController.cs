/*
 * Posts the current player's PlayFab id to an SMS service and passes the parsed JSON reply to a
 * callback. Start records the object in a static field that GetInstance returns, so Request works
 * only after some instance has run Start. Request runs a coroutine that posts the form and waits
 * for the reply. It then calls onError on a transport error, or onSuccess with the parsed body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using SimpleJSON;
using UnityEngine;


public class CellphoneAPIController : MonoBehaviour {
    
    /// <summary>
    /// Null until Start runs; when several objects exist, the last one to start replaces it.
    /// </summary>
    private static CellphoneAPIController instance;
    public bool isDebug = false;
    /// <summary>
    /// The endpoint is appended with no separator, so "/api/login" gives
    /// "sms.service.example/api/login".
    /// </summary>
    public string apiUrl = "sms.service.example";

    // Use this for initialization
    void Start () {
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {

    }

    public static CellphoneAPIController GetInstance()
    {
        return instance;
    }

    public void Request(string endpoint, APISuccessCallback onSuccess = null, APIErrorCallback onError = null)
    {
        StartCoroutine(CallAPICellphone(endpoint, onSuccess, onError));
    }

    private IEnumerator CallAPICellphone(string endpoint, APISuccessCallback onSuccess = null, APIErrorCallback onError = null)
    {
        WWWForm form = new WWWForm();
        
        form.AddField("playfab_id", PlayerController.GetInstance().playFabId);
       
        WWW www = new WWW(this.apiUrl + endpoint, form);
        yield return www;

        if (isDebug)
        {
            Debug.Log(www.text);
        }

        if (!string.IsNullOrEmpty(www.error))
        {

            if (isDebug)
            {
                AnalyticsController.GetInstance().TrackNetworkError(www.error, APIController.GetInstance().endpointRef);
                Debug.LogError("API Error -> " + www.error);
            }
            if (onError != null)
            {
                onError(www.error);
            }
            // TrackError runs for every transport error, while TrackNetworkError above runs only
            // when isDebug is set.
            AnalyticsController.GetInstance().TrackError("API ERROR (" + endpoint + "): " + www.error);

        }
        else
        {
            if (onSuccess != null)
            {
                try
                {
                    // The try covers both parsing and the callback, so an exception thrown inside
                    // onSuccess is also passed to onError.
                    onSuccess(JSON.Parse(www.text));
                }
                catch (Exception e)
                {
                    if (isDebug)
                    {
                        Debug.LogError("JSON Error -> " + e.Message);
                    }

                    // Call callback
                    if (onError != null)
                    {
                        // When onError is null, a parse or callback failure is dropped after the
                        // optional debug log and is not tracked.
                        onError(e.Message);
                        AnalyticsController.GetInstance().TrackNetworkError(e.Message, APIController.GetInstance().endpointRef);
                    }
                }
			}

		}
    }
}
