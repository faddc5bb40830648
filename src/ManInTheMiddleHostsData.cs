/*
 * Fills both host lists of the ManInTheMiddleView from a JSON array, adding each host to each list
 * and staggering the fade-ins by 0.3 s per index.
 */
using RestSharp;
using DG.Tweening;
using UnityEngine;

public class ManInTheMiddleHostsData : MonoBehaviour
{
    /* PUBLIC METHODS */

    public void Init(SimpleJSON.JSONNode hosts)
    {
        int count = 0;
        foreach(SimpleJSON.JSONNode n in hosts.AsArray)
        {
            ManInTheMiddleView.GetInstance().hostList1.PushHost(n["ip"], n["share"], count * 0.3f);
            ManInTheMiddleView.GetInstance().hostList2.PushHost(n["ip"], n["share"], count * 0.3f);
            count++;
        }
    }
}
