/*
 * A reset confirmation box, reachable through a static instance set after DynamicBox's Start;
 * confirming calls ResetGame(true).
 */
using UnityEngine;
using DG.Tweening;

public class ResetBox : DynamicBox
{
    static ResetBox instance;

    public static ResetBox GetInstance()
    {
        return instance;
    }

    public override void Start()
    {
        base.Start();
        instance = this;
    }

    public void Cancel()
    {
        AnimOut();
    }

    public void ConfirmReset()
    {
        GameController.GetInstance().ResetGame(true);
    }
}
