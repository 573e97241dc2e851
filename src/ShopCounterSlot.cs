/*
 * One counter slot where an NPC waits for its order. Occupy stores the order and the NPC and shows
 * the order on the UI. TryFreeSlot checks the items lying in the slot's box against the order, and
 * on a full match hands the items to the NPC and returns the order. The slot then reopens two
 * seconds later and offers itself to queued NPCs. TryFreeSlot does nothing while Open is true, so
 * whatever occupies the slot must clear Open.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopCounterSlot : MonoBehaviour
{
    public bool Open { get; set; }
    private bool uiVisible = false;
    public SlotCounterDecorator ui;
    public Transform waitingSpot;

    private ItemOrder order;
    private NPC npc;

    private Collider[] colliderCache = new Collider[8];
    /// <summary>
    /// Items still missing from the order; TryFreeSlot rebuilds it and takes entries out as they
    /// match, so it holds what was unmatched at the last check.
    /// </summary>
    private List<Item> expectedItems = new List<Item>(10);
    private List<Item> matchedItems = new List<Item>(10);

    private void Awake()
    {
        Open = true;
    }

    public void Occupy(ItemOrder order, NPC npc)
    {
        this.order = order;
        expectedItems.Clear();
        for (int i = 0; i < order.items.Length; i++)
        {
            if (order.items[i] == null)
            {
                continue;
            }
            expectedItems.Add(order.items[i]);
        }
        this.npc = npc;
        uiVisible = true;
        ui.Decorate(order);
    }

    public ItemOrder TryFreeSlot(Vector3 size)
    {
        if(Open)
        {
            return null;
        }

        if(order == null)
        {
            return null;
        }

        // Only 8 colliders in the box are considered.
        int cnt = Physics.OverlapBoxNonAlloc(transform.position, size * 0.5f, colliderCache, Quaternion.identity, LayerMask.GetMask("GameplayPhysics"));
        expectedItems.Clear();
        matchedItems.Clear();

        for (int i = 0; i < order.items.Length; i++)
        {
            if (order.items[i] == null)
            {
                continue;
            }
            expectedItems.Add(order.items[i]);
        }

        for (int i = 0; i < cnt; i++)
        {
            var item = colliderCache[i].GetComponent<Item>();
            if(item == null)
            {
                continue;
            }

            for (int j = 0; j < expectedItems.Count; j++)
            {
                // Each matched entry is removed, so an order for two red cubes needs two red cubes
                // in the box. With only one present, one entry is left and nothing sells.
                if(item.shape == expectedItems[j].shape && item.color == expectedItems[j].color)
                {
                    expectedItems.RemoveAt(j);
                    matchedItems.Add(item);
                    break;
                }
            }
        }

        // Extra items in the box that the order did not ask for are left where they are.
        if(expectedItems.Count == 0)
        {
            for (int i = 0; i < matchedItems.Count; i++)
            {
                var el = matchedItems[i];
                if (el == null)
                {
                    continue;
                }

                var rigidbody = el.GetComponent<Rigidbody>();
                var collider = el.GetComponent<Collider>();
                // Removing physics lets the items ride on the NPC, and the slot's overlap checks
                // no longer see them.
                Destroy(rigidbody);
                Destroy(collider);
                el.transform.SetParent(npc.transform);

                // Spreads the items 1.5 units apart per index in front of the NPC, upwards from each
                // item's current height.
                Vector3 offset = npc.transform.position + npc.transform.forward + Vector3.up * i * 1.5f;
                // Only x and z from the line above are kept: one unit along the NPC's forward. The
                // height is rebuilt from the item's own y.
                offset = new Vector3(offset.x, el.transform.position.y + i * 1.5f, offset.z);
                el.transform.position = offset;
            }

            npc.CompleteOrder();
            ui.Hide();
            OpenForNextNPC();
            // The order is cleared before the return, so calling again does nothing until Occupy
            // runs.
            var soldOrder = order;
            order = null;
            return soldOrder;
        }

        return null;
    }

    void OpenForNextNPC()
    {
        StartCoroutine(NextNPCDelayedOpen());
    }

    IEnumerator NextNPCDelayedOpen()
    {
        // Two seconds pass before the slot reopens.
        yield return new WaitForSeconds(2f);
        Open = true;

        NPC npc = null;
        do
        {
            npc = ShopCounter.Instance.GetNextQueuedNPC();
            // NPCs taken from the queue here that are not wandering, or that refuse the slot, are
            // not put back.
            if (npc != null && npc.AI.CurrentState == NPCAI.State.WANDER && npc.AI.TryToGoToSlot(this))
            {
                break;
            }
        } while (npc != null);
    }

    /// <summary>
    /// Null when there is no order; otherwise the distinct colour and shape pairs still expected,
    /// with duplicates removed by the equality of EColorShapePair.
    /// </summary>
    public IEnumerable<EColorShapePair> GetFilter()
    {
        if(order == null || order.items == null)
        {
            return null;
        }

        return expectedItems.Where(item => item != null)
                            .Select(item => new EColorShapePair
                            {
                                color = item.color,
                                shape = item.shape
                            })
                            .Distinct();
    }
}
