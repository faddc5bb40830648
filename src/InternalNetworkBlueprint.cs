/*
 * Holds one internal network's identity, address, feed background and node list.
 */
using System.Collections.Generic;
using RestSharp;
using DG.Tweening;
using UnityEngine;

public class InternalNetworkBlueprint : MonoBehaviour
{
    public string id;
    public string title;
    public string address;
    public Texture2D feedBackground;
    public List<InternalNetworkNode> nodes;
}
