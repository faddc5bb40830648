/*
 * Shows a player's progress against one internal network address and opens each next step only
 * when its data exists. LoadProgress stores the address, and UpdateStatus reads the saved
 * HivemindProgress, dimming each stage's group to 0.2 alpha until its data is present. The stages
 * are the picture, username plus MAC, and the signature; all four values together open the
 * password stage. Once a password is saved, the node group replaces the launchpad group, and the
 * launch methods pass the saved values to the password app or to a terminal command.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InternalConsole : MonoBehaviour
{
    public CanvasGroup messageGrp;
    public CanvasGroup internalGrp;

    public CanvasGroup asset;
    public CanvasGroup aircrack;
    public CanvasGroup hvm;
    public CanvasGroup password;
    public CanvasGroup launchpad;
    public CanvasGroup node;
    public RawImage picture;

    /// <summary>
    /// Mirrors whether the password stage is open.
    /// </summary>
    public bool isReady = false;

    public PasswordAttack pwApp;

    private string address;
    private HivemindProgress internalProgress;

    private char textSeparator = '/';

    /* PUBLIC METHODS */

    public void LoadProgress(string a)
    {
        address = a;
        UpdateStatus();
    }

    public void UpdateStatus()
    {
        // Progress is read fresh on each call; when nothing is saved for the address, an empty
        // object is used, so every stage shows as locked.
        internalProgress = PlayerController.GetInstance().GetHivemindProgress(address);

        if (internalProgress == null)
        {
            internalProgress = new HivemindProgress();
            internalProgress.address = address;
        }

        if (!string.IsNullOrEmpty(internalProgress.picture))
        {
            // The picture loads through a callback, and asset keeps its current alpha until
            // PictureLoaded raises it to 1.
            MediaLoader.GetInstance().GetImage(internalProgress.picture, PictureLoaded);
        }
        else
        {
            asset.alpha = 0.2f;
        }

        if (!string.IsNullOrEmpty(internalProgress.username) && !string.IsNullOrEmpty(internalProgress.mac))
        {
            aircrack.alpha = 1.0f;
        }
        else
        {
            aircrack.alpha = 0.2f;
        }

        if (!string.IsNullOrEmpty(internalProgress.signature))
        {
            hvm.alpha = 1.0f;
        }
        else
        {
            hvm.alpha = 0.2f;
        }

        if
        (
            !string.IsNullOrEmpty(internalProgress.username) &&
            !string.IsNullOrEmpty(internalProgress.mac) &&
            !string.IsNullOrEmpty(internalProgress.picture) &&
            !string.IsNullOrEmpty(internalProgress.signature)
        )
        {
            password.alpha = 1.0f;
            password.interactable = true;
            password.blocksRaycasts = true;
            isReady = true;
        }
        else
        {
            password.alpha = 0.2f;
            password.interactable = false;
            password.blocksRaycasts = false;
            isReady = false;
        }

        // node and launchpad are exclusive: exactly one of them is shown and clickable, chosen by
        // whether a password is saved.
        if (!string.IsNullOrEmpty(internalProgress.password))
        {
            node.alpha = 1.0f;
            node.interactable = true;
            node.blocksRaycasts = true;
            launchpad.alpha = 0.0f;
            launchpad.interactable = false;
            launchpad.blocksRaycasts = false;
        }
        else
        {
            node.alpha = 0.0f;
            node.interactable = false;
            node.blocksRaycasts = false;
            launchpad.alpha = 1.0f;
            launchpad.interactable = true;
            launchpad.blocksRaycasts = true;
        }
    }

    public void UnloadProgress()
    {
        address = string.Empty;
        internalProgress = null;
        isReady = false;
    }

    private void SaveProgress()
    {
        // Writes only when progress is loaded and an address is set, then saves the player data.
        if (internalProgress != null && !string.IsNullOrEmpty(address))
        {
            PlayerController.GetInstance().SetHivemindProgress(address, internalProgress);
            PlayerController.GetInstance().Save();
        }
    }

    public void ShowMessage()
    {
        messageGrp.alpha = 1.0f;
        messageGrp.interactable = true;
        messageGrp.blocksRaycasts = true;
        internalGrp.alpha = 0.0f;
        internalGrp.interactable = false;
        internalGrp.blocksRaycasts = false;
    }

    public void ShowInternal()
    {
        messageGrp.alpha = 0.0f;
        messageGrp.interactable = false;
        messageGrp.blocksRaycasts = false;
        internalGrp.alpha = 1.0f;
        internalGrp.interactable = true;
        internalGrp.blocksRaycasts = true;
    }

    public void UnlockPersona(string p)
    {
        // These unlock methods show a stage at once, then rerun UpdateStatus, which sets the final
        // state from saved progress.
        MediaLoader.GetInstance().GetImage(p, PictureLoaded);
        UpdateStatus();
    }

    public void UnlockAircrack()
    {
        aircrack.alpha = 1.0f;
        UpdateStatus();
    }

    public void UnlockHvm()
    {
        hvm.alpha = 1.0f;
        UpdateStatus();
    }

    public void UnlockPassword()
    {
        password.alpha = 1.0f;
        password.interactable = true;
        password.blocksRaycasts = true;
        isReady = true;
    }

    public void UnlockNode(string p)
    {
        node.alpha = 1.0f;
        node.interactable = true;
        node.blocksRaycasts = true;
        launchpad.alpha = 0.0f;
        launchpad.interactable = false;
        launchpad.blocksRaycasts = false;
        UpdateStatus();
    }

    public void PictureLoaded(Texture2D t)
    {
        asset.alpha = 1.0f;
        picture.gameObject.SetActive(true);
        picture.texture = t;
    }

    public void LaunchPasswordAttack()
    {
        if (internalProgress != null)
        {
            // The hivemind view's proxy is set before launching, both here and in LaunchNode.
            ARController.GetInstance().hivemindView.SetProxy();
            PasswordAttack a = AppManager.GetInstance().LaunchApp(pwApp) as PasswordAttack;
            Debug.Log(internalProgress.signature);
            // For a signature containing a slash, the first segment is dropped and the rest is
            // rejoined with a leading slash: "host/a/b" becomes "/a/b", and "/a/b" stays "/a/b".
            if (internalProgress.signature.Contains("/"))
            {
                List<string> path = new List<string>(internalProgress.signature.Split(textSeparator));
                path.RemoveAt(0);
                string pathString = "/" + string.Join("/", path.ToArray());
                Debug.Log(pathString);
                a.AutoInit(pathString, internalProgress.username);
            }
            else
            {
                a.AutoInit(internalProgress.signature, internalProgress.username);
            }
        }
    }

    public void LaunchNode()
    {
        if (internalProgress != null)
        {
            ARController.GetInstance().hivemindView.SetProxy();
            // The command reads as "hvm <signature> -u <username> -p <password>", joined from the
            // saved progress with no quoting.
            string command = "hvm " + internalProgress.signature + " -u " + internalProgress.username + " -p " + internalProgress.password;
            TerminalCommandRequest request = new TerminalCommandRequest(command);
            AppManager.GetInstance().PushCommand(request);
        }
    }
}
