/*
 * Process panel of an App that shows the current username, host and directory as text through
 * SetProcessUser.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CobaltProcess : App
{
    public Text usernameTxt;
    public Text hostTxt;
    public Text directoryNameTxt;
    public Image alertMeterImg;
    public Image impersonateMeterImg;
    public ProgressCircle userCircle;
    public RectTransform alertIconTrsm;
    public RectTransform userIconTrsm;


    private bool isTimerActive;
    /// <summary>
    /// Only forwards to App.Start.
    /// </summary>
    public override void Start()
    {
        base.Start();
    }

    void Update()
    {

    }

    public void SetProcessUser(string currentUsername, string host, string directory)
    {
        usernameTxt.text = currentUsername;
        hostTxt.text = host;
        directoryNameTxt.text = directory;
    }
    
    public void SetProcessMeters(float alertVal, float timerVal)
    {
        
    }
}
