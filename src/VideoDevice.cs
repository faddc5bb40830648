/*
 * Plays a video streamed from the media bucket and runs a code exchange with the cellphone API.
 * Start plays the video and requests /api/login; a successful reply shows part of the returned
 * code and starts polling /api/check every two seconds until it succeeds. After that the
 * crafted_l2tp_packet item is granted, or the code panel is hidden when the profile check reports
 * the item. ResetAPI shows the panel again and consumes held packets, with onSuccess as the
 * consume callback requesting login anew. API failures reach OnError, which does nothing, so
 * polling stops on a transport error.
 */
using PlayFab.ClientModels;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class VideoDevice : App
{
    public VideoPlayer vPlayer;
    public VideoClip glitchMovieLoop;
    public VideoClip realMovieLoop;
    public RawImage videoCanvas;
    public MovieTexture feedTexture;
    public CanvasGroup codeImg;
    public CanvasGroup alreadyGrp;
    public CanvasGroup codeTextGrp;
    public CanvasGroup unlockedGrp;
    public Text codeTxt;
    public string cellphoneCode = string.Empty;
    public bool isCellphoneVideoDevice;
    public DynamicBox unlockBox;
    public Transform itemContainer;
    [SerializeField]
    string videoCrypnetUrl;
    public override void Start()
    {
        base.Start();
        vPlayer.Prepare();
        PlayGlitch();
        RequestCellphoneAnswer();
    }
    private void Update()
    {
        if (feedTexture != null && feedTexture != glitchMovieLoop && !feedTexture.isPlaying)
        {
            PlayGlitch();
        }
    }
    public void PlayGlitch()
    {
        vPlayer.url = MediaLoader.GetInstance().GetBucket() + this.videoCrypnetUrl;
        StartCoroutine(waitVideo(0));
    }
    public void PlayCellphoneVideo()
    {

    }
    IEnumerator waitVideo(int index)
    {
        

            vPlayer.source = VideoSource.Url;
            vPlayer.url = MediaLoader.GetInstance().GetBucket() + this.videoCrypnetUrl;
            vPlayer.Prepare();
            WaitForSeconds waitTime = new WaitForSeconds(1);
            // The break ends the loop after its first wait, so playback starts after at most one
            // second whether or not preparation has finished.
            while (!vPlayer.isPrepared)
            {
                yield return waitTime;
                break;
            }
            videoCanvas.texture = vPlayer.texture;
            vPlayer.Play();
        
    }

    public void RequestCellphoneAnswer()
    {
        CellphoneAPIController.GetInstance().Request("/api/login", WaitForCode, OnError);
    }

    public void WaitForCode(JSONNode data)
    {

        if (data["success"].AsBool)
        {
            Debug.Log(gameObject.activeInHierarchy);
            this.gameObject.SetActive(true);
            // Keeps the five characters at indices 10 to 14; a code shorter than 15 characters
            // throws, which the API controller catches and routes to OnError.
            cellphoneCode = data["data"]["code"].Value.Substring(10, 5);
            codeTxt.text = cellphoneCode;

            CellphoneAPIController.GetInstance().Request("/api/check", WaitForAnswer, OnError);
        }
        else
        {
            Debug.Log("Nothing");
        }
    }

    public void ResetAPI(bool reset)
    {

        if (reset)
        {
            Debug.Log("reset");
            codeImg.alpha = 1f;
            codeImg.interactable = true;
            codeImg.blocksRaycasts = true;
            unlockedGrp.alpha = 0f;
            alreadyGrp.alpha = 0f;
            // ToList iterates a copy, so removing matching items from the inventory inside the
            // loop does not break enumeration; every held instance is consumed one at a time.
            foreach (ItemInstance i in AgentProfile.GetInstance().foxacidInventory.ToList())
            {
                if (i.ItemId == "crafted_l2tp_packet")
                {
                    PlayFabController.GetInstance().ConsumePlayerItem(i.ItemInstanceId, 1, true, onSuccess, onError);
                    AgentProfile.GetInstance().foxacidInventory.Remove(i);
                }
            }
        }
    }

    /// <summary>
    /// Called after a packet is consumed; it requests login again to fetch a new code.
    /// </summary>
    public void onSuccess(string item,int consume)
    {
        Debug.Log(item);
        Debug.Log(consume);

        CellphoneAPIController.GetInstance().Request("/api/login", WaitForCode, OnError);
    }

    /// <summary>
    /// Handles consume failures only; API failures go to the separate OnError below.
    /// </summary>
    public void onError(string msg)
    {
        Debug.Log(msg);
    }
    public void WaitForAnswer(JSONNode data)
    {
        if (data["success"].AsBool)
        {
            Debug.Log("Play Video");
            if (!AgentProfile.GetInstance().CheckFoxacidId("crafted_l2tp_packet"))
            {
                AgentProfile.GetInstance().GrantItem("crafted_l2tp_packet", "Foxacid");
            }
            else
            {
                itemAnim();
            }
        }
        else
        {
            Debug.Log("Recall API");
            StartCoroutine(recallAPI());
        }
    }

    IEnumerator DelayAnswer()
    {
        yield return new WaitForSeconds(1f);
        Debug.Log("allo");
    }

    public void itemAnim()
    {
        codeImg.alpha = 0f;
        codeImg.interactable = false;
        codeImg.blocksRaycasts = false;

    }

    IEnumerator recallAPI() {
        // Waits two seconds before repeating the check, and WaitForAnswer schedules this again on
        // each unsuccessful reply.
        yield return new WaitForSeconds(2);
        CellphoneAPIController.GetInstance().Request("/api/check", WaitForAnswer, OnError);

        Debug.Log("Recalled API");
    }
    #region ERROR HANDLING
    public void OnError(string e)
    {

    }
    #endregion
}
