/*
 * Makes a purchasable bundle by drawing one random item from each rule, in rule order, and adds a
 * random cost.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ItemBundle_00", menuName = "LD42/Gameplay/ItemBundle", order = 1)]
public class ItemBundle : ScriptableObject
{
    public ItemBundleRule[] rules;

    public SpawnableItemBundle GetSpawnableBundle()
    {
        SpawnableItemBundle bundle = new SpawnableItemBundle();
        // With no rules, the new bundle comes back with neither items nor cost filled in.
        if(rules.Length == 0)
        {
            Debug.LogError("Unable to create spawnable item bundle. Rule list is empty.");
            return bundle;
        }

        bundle.items = new List<Item>(rules.Length);
        for (int i = 0; i < rules.Length; i++)
        {
            bundle.items.Add(rules[i].GetRandomItem());
            bundle.cost = GetCost();
        }

        return bundle;
    }

    public int GetCost()
    {
        // The integer overload excludes the maximum, so the cost is 100 to 199.
        return Random.Range(100, 200);
    }
}
