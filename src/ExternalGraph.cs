/*
 * Panel that shows a network blueprint for a target address. LoadBlueprint replaces any current
 * copy with a fresh instance of the prefab and passes the address to its nodes. It then asks the
 * API for that target's network, and the reply fills in node domains and triggers a status refresh
 * on every node.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Hypertext;

public class ExternalGraph : MonoBehaviour
{
	public CanvasGroup grp;

    public ExternalNetworkBlueprint blueprint;
    
	// Use this for initialization
	void Start ()
	{
        grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

    public void LoadBlueprint(ExternalNetworkBlueprint b, string address)
    {
        ClearBlueprint();
        blueprint = Instantiate(b) as ExternalNetworkBlueprint;
        blueprint.transform.SetParent(transform, false);
        blueprint.SetAddress(address);

        var data = new Dictionary<string, string>();
        data.Add("target", address);
        APIController.GetInstance().Request("/hvm/external", data, OnBlueprintLoaded, OnAPIError);
    }
    
    public void OnAPIError(string e)
    {
    }
    
    public void OnBlueprintLoaded(SimpleJSON.JSONNode data)
    {
        int i = 0;
        // Network entries are handed out in order to non-endpoint nodes only; e.g. nodes
        // [endpoint, A, B, C] with two entries give A entry 0 and B entry 1, while C keeps its
        // existing domain.
        foreach(ExternalNetworkNode node in blueprint.nodes) {
            if(!node.isEndpoint) {
                if(i < data["data"]["network"].AsArray.Count) {
                    node.domain = data["data"]["network"].AsArray[i]["address"].Value;
                }
                i++;
            }
        }
        UpdateBlueprint();
    }
    
    public void ClearBlueprint()
    {
        if(blueprint != null) {
            blueprint.Kill();
            blueprint = null;
        }
    }
    
    public void UpdateBlueprint()
    {
        if(blueprint != null) {
            blueprint.UpdateNodes();
        }
    }
    
    public void FadeIn()
	{
		DOTween.Kill(grp);
		grp.DOFade(1f, 0.5f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}
	
	public void FadeOut()
	{
		DOTween.Kill(grp);
		grp.DOFade(0f, 0.5f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
