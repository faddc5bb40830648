/*
 * Prefab root holding a list of network nodes: it pushes one shared address to each node,
 * refreshes their statuses on request, and destroys its own GameObject when killed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExternalNetworkBlueprint : MonoBehaviour
{
    public string id;
    public string title;
    public string address;

    public List<ExternalNetworkNode> nodes;
    
    public void Kill()
    {
        Destroy(gameObject);
    }
    
    public void SetAddress(string a)
    {
        address = a;
        foreach(ExternalNetworkNode node in nodes) {
            node.SetAddress(address);
        }
    }
    
    public void UpdateNodes()
    {
        foreach(ExternalNetworkNode node in nodes) {
            node.UpdateNetworkNodeStatus();
        }
    }
}
