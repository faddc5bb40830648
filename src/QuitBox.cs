/*
 * A quit confirmation box that hides the login group while shown and, on cancel, restores it only
 * when OS.GetInstance().isStarted is false.
 */
using UnityEngine;
using DG.Tweening;

public class QuitBox : DynamicBox
{
    public void Cancel()
    {
        if(!OS.GetInstance().isStarted) LoginController.GetInstance().grp.alpha = 1;
        AnimOut();
    }

    public override void AnimIn()
    {
        LoginController.GetInstance().grp.alpha = 0;
        base.AnimIn();
    }

    public void ConfirmQuit()
    {
        AnimOut();
        OS.GetInstance().Shutdown();
    }
}
