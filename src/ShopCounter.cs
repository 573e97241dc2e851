/*
 * Runs the shop loop: each day issues customer orders on a timer shaped by the current phase,
 * sends an NPC with each one, and moves to the next phase once every order of the day has been
 * sold. pendingOrders is shared with HUD, which turns its length into discontent through
 * GetDiscontentGrowthRate. OnItemPlaced asks every slot whether its order is complete, then scores
 * what sold and feeds completedOrders back to the loop. Slot lookup for snapping, and a queue of
 * NPCs waiting for a free slot, are also here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public class ShopCounter : Singleton<ShopCounter>
{
    [SerializeField]
    private Vector3 slotSize = Vector3.one;
    [SerializeField]
    private ShopCounterSlot[] slots;
    [SerializeField]
    private NPC npc;
    [SerializeField]
    private Transform spawnPoint;
    [SerializeField]
    private ItemData itemData;
    [SerializeField]
    private Phase[] phases;

    /// <summary>
    /// Reused by GetSlotToSnapTo to avoid allocating on each call.
    /// </summary>
    private List<Transform> slotCache = new List<Transform>(5);
    /// <summary>
    /// Only five colliders per slot are checked when testing whether a slot is occupied.
    /// </summary>
    private Collider[] colliderCache = new Collider[5];
    /// <summary>
    /// Added to when an order is issued and removed from when it sells; its length drives the
    /// discontent rate.
    /// </summary>
    public List<ItemOrder> pendingOrders = new List<ItemOrder>(10);
    public int queueGameOverLimit = 25;
    [SerializeField]
    private GameObject music;
    /// <summary>
    /// Reset at the start of each day, raised by OnItemPlaced and compared with the phase's order
    /// count.
    /// </summary>
    private int completedOrders;
    private int phaseIndex;
    private int roundNum;

    private readonly Queue<NPC> npcQueue = new Queue<NPC>(5);

    private float orderInterval = 2f;

    public ReadOnlyCollection<ShopCounterSlot> Slots
    {
        get { return System.Array.AsReadOnly(slots); }
    }

    public int PhaseIndex
    {
        get { return phaseIndex; }
    }

    public int RoundNum { get { return roundNum; } }

    public int Score { get; set; }

    public int SoldItems { get; set; }

    /// <summary>
    /// The rate steps up with pending orders: 0 gives -1, which drains the meter; 1 to 2 give 0.1;
    /// 3 to 4 give 0.15; 5 to 8 give 0.25; 9 or more give 0.66.
    /// </summary>
    public float GetDiscontentGrowthRate()
    {
        if(pendingOrders.Count == 0)
        {
            return -1f;
        }else if(pendingOrders.Count <= 2)
        {
            return 0.1f;
        }else if(pendingOrders.Count <= 4)
        {
            return 0.15f;
        }else if(pendingOrders.Count <= 8)
        {
            return 0.25f;
        }

        return 0.66f;
    }

    void Start()
    {
        StartCoroutine(ShopRoutine());
    }

    public IEnumerator ShopRoutine()
    {
        // Starting high makes the first order of the game appear as soon as the loop begins,
        // provided the first interval is no more than 10.
        float elapsed = 10f;
        yield return new WaitForSeconds(3f);

        while (true)
        {
            // The issued count is reset here, once per day.
            int issuedOrders = 0;
            completedOrders = 0;

            roundNum++;
            Singleton<HUD>.Instance.ShowMessage($"Day {roundNum}");
            yield return new WaitForSeconds(2f);

            while (true)
            {
                Phase phase = phases[phaseIndex];

                bool done = false;
                // With every order of the phase issued, the loop waits frame by frame until they
                // have all been completed.
                while (issuedOrders >= phase.orderCount)
                {
                    if (completedOrders >= phase.orderCount)
                    {
                                                
                        //next phase
                        Singleton<HUD>.Instance.ShowMessage("Day Complete");
                        yield return new WaitForSeconds(3f);
                        Singleton<HUD>.Instance.ShowMessage("Get ready");
                        yield return new WaitForSeconds(5f); 
                        // The upper bound keeps the index at the last phase, so the last phase
                        // repeats every day after.
                        phaseIndex = Mathf.Clamp(phaseIndex + 1, phaseIndex, phases.Length-1);
                        // Setting elapsed to the interval for zero orders issued lets the first
                        // order of the new day fire right away.
                        elapsed = phases[phaseIndex].interval * phases[phaseIndex].intensity.Evaluate(0f);
                        done = true;
                        break;
                    }

                    yield return null;
                }

                if(done)
                {
                    break;
                }

                float ordersNorm = (float)issuedOrders / phase.orderCount;
                // The intensity curve is read at the fraction of orders issued. For 10 orders with
                // 5 issued, it is read at 0.5; a curve value of 0.6 with an interval of 4 gives
                // 2.4 s between orders.
                float interv = phase.intensity.Evaluate(ordersNorm) * phase.interval;

                if (elapsed >= interv)
                {
                    ItemOrder o = new ItemOrder();
                    int maxIdx = 1;
                    // The two rolls are separate, so the chance of two items is (1 -
                    // threeStackChance) × twoStackChance.
                    if (Random.value < phase.threeStackChance)
                    {
                        maxIdx = 3;
                    }
                    else if (Random.value < phase.twoStackChance)
                    {
                        maxIdx = 2;
                    }

                    int bombCnt = 0;
                    for (int i = 0; i < maxIdx; i++)
                    {
                        o.items[i] = itemData.GetItemForPhase(phaseIndex);
                        if(o.items[i].shape == EShape.Bomb)
                        {
                            bombCnt++;
                            // Only a third bomb is replaced, so an order holds at most two bombs.
                            if(bombCnt > 2)
                            {
                                o.items[i] = itemData.allItems[0];
                            }
                        }
                    }

                    issuedOrders++;
                    pendingOrders.Add(o);
                    npc.Spawn(spawnPoint.position, o);
                    elapsed = 0f;

                    // The music starts with the first order issued.
                    if (!music.activeSelf)
                    {
                        music.SetActive(true);
                    }
                }

                yield return null;
                // Time is added after the yield, so it counts the frame that just passed.
                elapsed += Time.deltaTime;
            }
        }
    }

    public void OnItemPlaced(Item item)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            // Every slot is checked, so a single placement can complete orders at more than one
            // slot.
            var soldOrder = slots[i].TryFreeSlot(slotSize);
            if (soldOrder != null)
            {
                int pointsReceived = 0;
                int itemsSold = 0;
                for (int j = 0; j < soldOrder.items.Length; j++)
                {
                    if(soldOrder.items[j] == null)
                    {
                        continue;
                    }
                    // Each item sold is worth 100 points, so a two-item order adds 200 to the
                    // score and 2 to SoldItems.
                    pointsReceived += 100;
                    itemsSold++;
                }
                                
                Score += pointsReceived;
                SoldItems += itemsSold;

                Singleton<HUD>.Instance.UpdateScore(Score);
                // Each sale also pauses the meter's growth and drains it for a short time.
                Singleton<HUD>.Instance.AddDiscontentCoolOffTime(2f);
                completedOrders++;
                pendingOrders.Remove(soldOrder);
            }
        }
    }

    /// <summary>
    /// Returns the nearest free slot whose box overlaps a unit cube around the item position, or
    /// null when none does.
    /// </summary>
    public Transform GetSlotToSnapTo(Vector3 itemPosition)
    {
        slotCache.Clear();
        for (int i = 0; i < slots.Length; i++)
        {
            Bounds slotBounds = new Bounds(slots[i].transform.position, slotSize);
            Bounds itemBounds = new Bounds(itemPosition, Vector3.one);

            int cnt = Physics.OverlapBoxNonAlloc(slots[i].transform.position, slotSize * 0.5f, colliderCache, Quaternion.identity, LayerMask.GetMask("GameplayPhysics"));
            bool isOccupied = false;
            for (int j = 0; j < cnt; j++)
            {
                // A slot counts as taken if any collider in its box belongs to an Item.
                if(colliderCache[j].GetComponent<Item>() != null)
                {
                    isOccupied = true;
                    break;
                }
            }

            if(isOccupied)
            {
                continue;
            }

            if (slotBounds.Intersects(itemBounds))
            {
                slotCache.Add(slots[i].transform);
            }
        }

        if(slotCache.Count == 0)
        {
            return null;
        }

        Transform bestTransform = null;
        float bestDistance = float.PositiveInfinity;
        for (int i = 0; i < slotCache.Count; i++)
        {
            // Squared distance is enough for choosing the nearest slot.
            float d = (slotCache[i].position - itemPosition).sqrMagnitude;
            if(bestDistance > d)
            {
                bestDistance = d;
                bestTransform = slotCache[i];
            }
        }

        return bestTransform;
    }

    /// <summary>
    /// The first open slot in array order, or null.
    /// </summary>
    public ShopCounterSlot GetOpenSlot()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].Open)
            {
                return slots[i];
            }
        }

        return null;
    }

    public ShopCounterSlot GetRandomOpenSlot()
    {
        // Sorting by a random key shuffles the open slots; null when none are open.
        return slots.Where(s => s.Open)
                    .OrderBy(s => Random.value)
                    .FirstOrDefault();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] == null)
            {
                continue;
            }

            // Drawn with a height of 1, whatever the y of slotSize is.
            Gizmos.DrawWireCube(slots[i].transform.position, new Vector3(slotSize.x, 1f, slotSize.z));
        }
    }

    public void Enqueue(NPC npc)
    {
        // Null and duplicate NPCs are ignored, so each NPC is queued at most once.
        if (npc != null && !npcQueue.Contains(npc))
        {
            npcQueue.Enqueue(npc);
            Debug.Log($"<color=yellow>Queuing NPC {npc.name}</color>");
        }
    }

    /// <summary>
    /// Returns null when the queue is empty; otherwise removes and returns the NPC that has waited
    /// longest.
    /// </summary>
    public NPC GetNextQueuedNPC()
    {
        if (npcQueue.Count == 0)
        {
            return null;
        }

        var next = npcQueue.Dequeue();
        Debug.Log($"<color=yellow>Dequeing NPC {next.name}</color>");
        return next;
    }
}
