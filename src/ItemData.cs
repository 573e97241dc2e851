/*
 * Holds the item pools as an editable asset and gives a uniform random pick from each.
 * GetItemForPhase maps a phase index to a pool: index 0 to phaseOneItems, 1 to phaseTwoItems and 3
 * to phaseFourItems. Each picker needs a non-empty pool, because Random.Range(0, 0) gives 0 and
 * the index then throws.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemData", menuName = "LD42/Util/ItemData", order = 1)]
public class ItemData : ScriptableObject
{
    /// <summary>
    /// Besides being the fallback pool, entry 0 is used elsewhere as a fixed substitute item.
    /// </summary>
    public Item[] allItems;
    public Item[] phaseOneItems;
    public Item[] phaseTwoItems;
    public Item[] phaseFourItems;
    [Space]
    public Item[] keyItems;
    /// <summary>
    /// Used by the spawner in place of a random pick while PhaseIndex is 1.
    /// </summary>
    public Item[] phaseTwoResupply;

    public Item GetRandomItem()
    {
        int idx = Random.Range(0, allItems.Length);
        return allItems[idx];
    }

    public Item GetPhaseOneItem()
    {
        int idx = Random.Range(0, phaseOneItems.Length);
        return phaseOneItems[idx];
    }
    public Item GetPhaseTwoItem()
    {
        int idx = Random.Range(0, phaseTwoItems.Length);
        return phaseTwoItems[idx];
    }

    public Item GetPhaseFourItem()
    {
        int idx = Random.Range(0, phaseFourItems.Length);
        return phaseFourItems[idx];
    }

    public Item GetPhaseTwoResupplyItem()
    {
        int idx = Random.Range(0, phaseTwoResupply.Length);
        return phaseTwoResupply[idx];
    }

    /// <summary>
    /// Phases 0, 1 and 3 have their own pools. Every other index draws from allItems.
    /// </summary>
    public Item GetItemForPhase(int phase)
    {
        if(phase == 0)
        {
            return GetPhaseOneItem();
        }else if(phase == 1)
        {
            return GetPhaseTwoItem();
        }
        else if(phase == 3)
        {
            return GetPhaseFourItem();
        }
        // A call with index 2 lands here, and so does any index of 4 or more.
        return GetRandomItem();
    }

    public Item GetKeyItem()
    {
        int idx = Random.Range(0, keyItems.Length);
        return keyItems[idx];
    }
}
