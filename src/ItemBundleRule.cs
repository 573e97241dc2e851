/*
 * Gives one item picked uniformly from its list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemBundleRule_00", menuName = "LD42/Gameplay/ItemBundleRule", order = 1)]
public class ItemBundleRule : ScriptableObject
{
    public Item[] items;
        
    public Item GetRandomItem()
    {
        // An empty list logs an error and returns null.
        if(items.Length == 0)
        {
            Debug.LogError("Cannot retrieve Item. This bundle is empty.");
            return null;
        }

        int idx = Random.Range(0, items.Length);
        return items[idx];
    }
}
