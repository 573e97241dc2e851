/*
 * Marks a pickable item by shape and colour and keeps a static set of every live instance. Awake
 * registers the item and OnDestroy removes it. The item starts with its outline hidden, and
 * SetOutline toggles it.
 */
using cakeslice;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake and emptied in OnDestroy, so it holds only items that are not yet destroyed.
    /// </summary>
    public static readonly HashSet<Item> All = new HashSet<Item>();

    public EItemColor color;
    public EShape shape;
    public Outline outline;

    public bool OutlineOverride { get; set; }

    void Awake()
    {
        if(outline == null)
        {
            // Also searches inactive children.
            outline = GetComponentInChildren<Outline>(true);
        }
        All.Add(this);
    }

    private void Start()
    {
        if(outline != null)
        {
            outline.enabled = false;
        }
    }

    void OnDestroy()
    {
        All.Remove(this);
    }

    public Item Spawn(Vector3 pos, Transform parent)
    {
        return Instantiate(this, pos, Quaternion.identity, parent);
    }

    /// <summary>
    /// Returns false when there is no outline. When OutlineOverride is true, the outline stays on
    /// even if enabled is false.
    /// </summary>
    public bool SetOutline(bool enabled)
    {
        if(outline != null)
        {
            outline.enabled = enabled || OutlineOverride;
            return true;
        }
        else
        {
            return false;
        }
    }
}
