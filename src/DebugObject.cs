/*
 * A selectable entry in a debug console list, filled from a JSON node with title, description, vpn
 * and a thumbnail loaded by MediaLoader. Clicking registers it as the console's current object and
 * loads one sequence per item in node.applications. It then hides the console window. numbApps
 * starts at that count and quits the console app once reductions bring it to zero or below.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class DebugObject : MonoBehaviour
{
    public DebugConsole debugRef;
    public int numbApps;

    public Text title;
    public Text description;
    public RawImage sequenceImg;

    public string commandLaunchLine;
    public string currentVpn;

    public SimpleJSON.JSONNode node;

    [SerializeField]
    private CanvasGroup grp;

    private bool isARApp;
    public List<App> appRef = new List<App>();

    #region Set Values
    public void SetValues(SimpleJSON.JSONNode n)
    {

        node = n;
        title.text = node["title"].Value;
        description.text = node["description"].Value;
        currentVpn = node["vpn"].Value;

        MediaLoader.GetInstance().GetImage(node["thumbnail"].Value, OnThumbnailLoaded, OnError, false);

    }

    void OnThumbnailLoaded(Texture2D spr)
    {
        sequenceImg.texture = spr as Texture2D;
    }

    void OnError(string err)
    {
        Debug.LogWarning(err);
    }
    #endregion

    public void OnHover()
    {
        DOTween.Kill(grp);
        grp.DOFade(0.5f, 0.5f);
    }

    public void OnExit()
    {
        DOTween.Kill(grp);
        grp.DOFade(0.1f, 0.5f);
    }



    public void OnClick()
    {
        numbApps = node["applications"].AsArray.Count;
        debugRef.currentObject = this;
        foreach (SimpleJSON.JSONNode n in node["applications"].AsArray)
        {

            Debug.Log(node["applications"].AsArray.Count);
            Debug.Log(n["module"].Value);
            // Each application entry supplies module, values, type and a two-element position read
            // as [x, y].
            Vector2 pos = new Vector2(n["position"].AsArray[0].AsFloat, n["position"].AsArray[1].AsFloat);
            debugRef.LoadSequence(CheckApp(n["module"].Value), n["values"].AsArray, currentVpn, n["type"], pos);
        }

        debugRef.window.grp.alpha = 0;
        debugRef.window.grp.interactable = false;
        debugRef.window.grp.blocksRaycasts = false;
    }


    #region Launch App
    /// <summary>
    /// Matches appTitle in the local appRef list first, in list order, and falls back to
    /// AppManager's system app of that name.
    /// </summary>
    private  App CheckApp(string name)
    {
        foreach(App app in appRef)
        {
            if (name == app.appTitle)
            {
                return app;
            }
        }

       return AppManager.GetInstance().GetSystemApp(name);
    }

    private void CheckApp(int id)
    {

    }

    /// <summary>
    /// With 3 apps, three calls of 1 reach 0 and quit; a single call of 5 also quits, since the
    /// test is &lt;= 0.
    /// </summary>
    public void ReduceNumAppsInstantiated(int i)
    {
        numbApps -= i;

        if (numbApps <= 0)
        {
            debugRef.QuitApp();
        }
    }




	
	#endregion
}
