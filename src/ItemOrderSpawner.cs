/*
 * Declares data types. Phase holds serialized tuning for one phase, SpawnableItemBundle groups
 * items with a cost, and ItemSpawnPopupResult reports whether a bundle was picked.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct Phase
{
    public AnimationCurve intensity;
    public float twoStackChance;
    public float threeStackChance;
    public int orderCount;
    public float interval;
}

public struct SpawnableItemBundle
{
    public List<Item> items;
    public int cost;
}

public struct ItemSpawnPopupResult
{
    public bool bundleSelected;
    public SpawnableItemBundle bundle;
}
