/*
 * Entity node on the XKeyscore graph that wraps an XKeyscoreEntity. On Start it spawns six child
 * nodes and asks the view's lineDrawer to connect them. Hover scales circleBg to 1.2 and reports
 * the node to XkeyscoreView, while drag end and mouse exit scale it back. Trigger enter and exit
 * track insideGraph, and dropping the node outside the graph removes it through the view. Kill
 * deactivates the wrapped entity, then kills every child before the node itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class XKeyscoreGraphNode : GraphNode
{
    [Header("XKeyscore Node Config")]
    public int level;

    public List<XKeyscoreGraphChildNode> children;
    public XKeyscoreGraphChildNode newChild;

    public Text title;
    public Image icon;
    [SerializeField] private Image circleBg;

    public CanvasFader removeIcon;

    public AudioSource audioSrc;
    public AudioSource mouseEnterSrc;

    public AudioClip defaultSound;

    private XKeyscoreEntity item;

    private bool insideGraph;

    public override void Start()
    {
        // Children are built before base.Start runs.
        RenderChildren();
        base.Start();
    }

    public XKeyscoreEntity GetEntity()
    {
        return item;
    }

    /// <summary>
    /// SetItem must run before Kill, which calls Deactivate on the stored entity. It copies the
    /// entity's sprite and title text onto this node.
    /// </summary>
    public void SetItem(XKeyscoreEntity i)
    {
        item = i;

        icon.sprite = item.icon.sprite;
        title.text = item.title.text;
    }

    public XKeyscoreEntity GetItem()
    {
        return item;
    }

    /// <summary>
    /// Creates six children as siblings of this node under its parent, so they move independently
    /// in the hierarchy, each pulled toward this node through centerOfGravity. children is expected
    /// to be empty here, since children[i-1] assumes list index matches i. Every child gets a spoke
    /// from this node, and each child after the first also gets a link from the previous child: six
    /// spokes and five links. For node 3 and i = 2 the line ids are x-node-3-2 and x-node-3-2-1.
    /// </summary>
    private void RenderChildren()
    {
        for (int i = 0; i < 6; i++)
        {
            XKeyscoreGraphChildNode tmp = Instantiate(newChild);
            tmp.transform.SetParent(transform.parent, false);
            tmp.centerOfGravity = transform;

            tmp.nodeId = i;
            children.Add(tmp);

            string nodeId = "x-node-" + this.nodeId + "-" + tmp.nodeId;

            RectTransform parent = GetComponent<RectTransform>();
            RectTransform child = tmp.GetComponent<RectTransform>();

            XkeyscoreView.GetInstance().lineDrawer.DrawDynamicLine(nodeId, parent, child);

            if(i > 0)
            {
                nodeId = nodeId + "-" + children[i-1].nodeId;

                parent = children[i-1].GetComponent<RectTransform>();
                child = tmp.GetComponent<RectTransform>();

                XkeyscoreView.GetInstance().lineDrawer.DrawDynamicLine(nodeId, parent, child);
            }
        }
    }

    public override void Kill()
    {
        item.Deactivate();
        foreach(XKeyscoreGraphChildNode node in children)
        {
            node.Kill();
        }
        base.Kill();
    }

    public override void OnDrag()
    {
        base.OnDrag();
    }

    public virtual void OnDragStart()
    {
        base.OnDragStart();
    }

    public virtual void OnDragEnd()
    {
        base.OnDragEnd();

        // Only the node the view reports as current gets its circle reset and is cleared from the
        // view.
        if(XkeyscoreView.GetInstance().GetCurrentSelectedNode() == this)
        {
           DOTween.Kill(circleBg.transform, false);
            circleBg.transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f)
                       .SetEase(Ease.OutBack)
                       .SetDelay(0.1f);
            XkeyscoreView.GetInstance().SetCurrentDraggingNode(null);
        }

        // A node dropped without being inside a graph trigger is removed through the view.
        if(!insideGraph)
        {
            XkeyscoreView.GetInstance().RemoveNode(this);
            XkeyscoreView.GetInstance().graphHover.FadeOut();
        }
    }

    public virtual void OnMouseOver()
    {

        // Grows the circle only when the view reports no current node and nothing is dragging,
        // then registers this node through SetCurrentDraggingNode.
        if (XkeyscoreView.GetInstance().GetCurrentSelectedNode() == null && !XkeyscoreView.GetInstance().isAnyNodeDragging())
        {
            DOTween.Kill(circleBg.transform, false);

            circleBg.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f)
                .SetEase(Ease.OutBack)
                .SetDelay(0.1f);
            XkeyscoreView.GetInstance().SetCurrentDraggingNode(this);

            mouseEnterSrc.Play();
        }
    }

    public virtual void OnMouseExit()
    {
        // Undoes OnMouseOver only for the node the view reports as current and not during a drag;
        // after a drag, OnDragEnd does the reset instead.
        if (XkeyscoreView.GetInstance().GetCurrentSelectedNode() == this && !XkeyscoreView.GetInstance().isAnyNodeDragging())
        {
            DOTween.Kill(circleBg.transform, false);
            circleBg.transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f)
                .SetEase(Ease.OutBack)
                .SetDelay(0.1f);
            XkeyscoreView.GetInstance().SetCurrentDraggingNode(null);
        }
    }
       
    
    void OnTriggerEnter2D(Collider2D other)
    {
        // Any 2D collider counts as being inside the graph.
        insideGraph = true;

        XkeyscoreView.GetInstance().graphHover.FadeOut();
        removeIcon.FadeOut();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        insideGraph = false;

        XkeyscoreView.GetInstance().graphHover.FadeIn(0, 0);
        removeIcon.FadeIn(0, 0);
    }
}
