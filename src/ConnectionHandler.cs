using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Base for connection-specific panels. LoadInventory and ClearInventory do nothing unless a
/// subclass overrides them.
/// </summary>
public abstract class ConnectionHandler : MonoBehaviour
{
    public FileBrowser browserRef;
    public CanvasGroup noItemGrp;
    public CanvasGroup inventoryGrp;
    public CanvasGroup itemsGrp;
    public Transform itemTransform;

    // Start is called before the first frame update
    public virtual void Start()
    {
        
    }

    // Update is called once per frame
    public virtual void Update()
    {
        
    }

    public virtual void LoadInventory()
    {

    }

    public virtual void ClearInventory()
    {

    }

    /// <summary>
    /// Forwards to browserRef, which must be assigned.
    /// </summary>
    public virtual void OnDisconnect()
    {
        browserRef.OnDisconnect();
    }
}
