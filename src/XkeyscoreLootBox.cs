/*
 * Reward box that receives items granted through PlayFab and shows them before they join the
 * player's XKeyscore inventory. SetItems sorts each granted item into an entity or a pattern. It
 * either reuses the object already held by XkeyscoreView or instantiates a new one under
 * itemContainer, and it sets the description text. When the box animates out, FlushEntities moves
 * everything into the view's containers and inventories and clears the box's lists. The static
 * instance is set in Start, so GetInstance returns null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using PlayFab.ClientModels;
using DG.Tweening;

public class XKeyscoreLootBox : DynamicBox
{
    [Header("XKeyscore Components")]
    public AudioSource voiceoverSrc;
    public XKeyscoreEntity newEntity;
    public XKeyscorePattern newPattern;
    public Transform itemContainer;
    public List<XKeyscoreEntity> entities;
    public List<XKeyscorePattern> patterns;

    public Text description;
    public CanvasFader descriptionBox;

    private static XKeyscoreLootBox instance;

    public static XKeyscoreLootBox GetInstance()
    {
        return instance;
    }

    public override void Start()
    {
        instance = this;
        base.Start();
    }

    public void SetItems(List<ItemInstance> grantedItems, string desc = null, string voice = null)
    {
        foreach (ItemInstance item in grantedItems)
        {
            // Bundles are skipped, and only items with no bundle contents are shown.
            if (item.BundleContents == null || item.BundleContents.Count == 0)
            {
                if (XkeyscoreView.GetInstance().ItemInInventory(item.ItemId))
                {
                    // Class names containing "pattern" are treated as patterns, and every other
                    // class as an entity.
                    if(!item.ItemClass.Contains("pattern"))
                    {
                        SetExistingEntityItem(item.ItemId, desc, voice);
                    }
                    else
                    {
                        SetExistingPatternItem(item.ItemId, desc, voice);
                    }
                }
                else if(item.ItemClass != "xkey" && item.ItemClass != "Start Pack")
                {
                    // Items of class xkey or Start Pack that are not yet in the inventory get no
                    // object in the box.
                    if(!item.ItemClass.Contains("pattern"))
                    {
                        XKeyscoreEntity tmp = Instantiate(newEntity);
                        tmp.transform.SetParent(itemContainer, false);

                        tmp.SetItem(item);

                        entities.Add(tmp);

                        // Each shown item rewrites the description, so the last one decides it. An
                        // empty desc falls back to the default text.
                        if(!string.IsNullOrEmpty(desc))
                        {
                            description.text = desc;
                        }
                        else
                        {
                            SetDefaultDescription();
                        }
                    }
                    else
                    {
                        XKeyscorePattern tmp = Instantiate(newPattern);
                        tmp.transform.SetParent(itemContainer, false);

                        tmp.SetItem(item);

                        patterns.Add(tmp);

                        if(!string.IsNullOrEmpty(desc))
                        {
                            description.text = desc;
                        }
                        else
                        {
                            SetDefaultDescription();
                        }
                    }
                }
            }
        }
    }

    public void SetExistingEntityItem(string item, string desc = null, string voice = null)
    {
        // Moves the view's existing entity object itself into the box, not a copy. An id the view
        // does not know is ignored.
        XKeyscoreEntity ori = XkeyscoreView.GetInstance().GetEntity(item);
        if (ori == null)
            return;

        XKeyscoreEntity tmp = ori;
        tmp.transform.SetParent(itemContainer, false);

        entities.Add(tmp);

        if(!string.IsNullOrEmpty(desc))
        {
            description.text = desc;
        }
        else
        {
            SetDefaultDescription();
        }
    }

    public void SetExistingPatternItem(string item, string desc = null, string voice = null)
    {
        // Same as the entity case, but for a pattern the view already holds.
        XKeyscorePattern ori = XkeyscoreView.GetInstance().GetPattern(item);
        if (ori == null)
            return;

        XKeyscorePattern tmp = ori;
        tmp.transform.SetParent(itemContainer, false);

        patterns.Add(tmp);

        if(!string.IsNullOrEmpty(desc))
        {
            description.text = desc;
        }
        else
        {
            SetDefaultDescription();
        }
    }

    private void SetDefaultDescription()
    {
        description.text = "<b>NEW XKEYSCORE ENTITIES</B>\n\nCongratulations Agent, you unlocked a new set of XKeyscore entities.\n\nYou now have access to new data that will help you with your investigation.\n\nYou should see what you can find by cross-referencing entities and run pattern analysis...";
    }

    /// <summary>
    /// Each object goes to the top of the view's entity or pattern container (sibling index 0) and
    /// is added to that inventory list. The box lists are then emptied, so a later AnimOut does not
    /// move the objects again. Tutorial 0 is shown afterward.
    /// </summary>
    private void FlushEntities()
    {
        foreach(XKeyscoreEntity entity in entities)
        {
            entity.transform.SetParent(XkeyscoreView.GetInstance().entityContainer, false);
            entity.transform.SetSiblingIndex(0);

            XkeyscoreView.GetInstance().GetEntityInventory().Add(entity);
        }

        foreach(XKeyscorePattern pattern in patterns)
        {
            pattern.transform.SetParent(XkeyscoreView.GetInstance().patternContainer, false);
            pattern.transform.SetSiblingIndex(0);

            XkeyscoreView.GetInstance().GetPatternInventory().Add(pattern);
        }

        patterns.Clear();
        entities.Clear();

        XkeyscoreView.GetInstance().ShowTutorial(0);
    }

    public override void AnimIn()
    {
        // The record viewer is hidden before the box opens.
        XKeyscoreRecordViewer.GetInstance().Hide();

        descriptionBox.FadeIn(0, 0);
        base.AnimIn();
    }

    public override void AnimOut()
    {
        // Items are handed back before the view recalculates its entity container, so the new
        // layout includes them.
        FlushEntities();
        XkeyscoreView.GetInstance().RecalculateEntitiesContainer();
        base.AnimOut();
    }
}
