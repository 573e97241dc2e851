using UnityEngine;

/// <summary>
/// Walks straight at a fixed speed: to a counter slot, around its spawn point while it waits in
/// the queue, and back to the spawn point to leave.
/// </summary>
public class NPCAI : MonoBehaviour
{
    public enum State
    {
        WANDER,
        GO_TO_SLOT,
        WAIT_AT_SLOT,
        LEAVE
    }

    [SerializeField]
    private float speed = 3f;
    [SerializeField]
    private float wanderRadius = 4f;

    private NPC npc;
    private ShopCounterSlot slot;
    private Vector3 home;
    private Vector3 target;
    private State state;

    public State CurrentState
    {
        get { return state; }
    }

    private void Awake()
    {
        npc = GetComponent<NPC>();
        home = transform.position;
        target = home;
    }

    private void Start()
    {
        if (!TryToGoToSlot(ShopCounter.Instance.GetRandomOpenSlot()))
        {
            state = State.WANDER;
            ShopCounter.Instance.Enqueue(npc);
        }
    }

    /// <summary>
    /// Closes the slot and walks to its waiting spot. False for a null or closed slot.
    /// </summary>
    public bool TryToGoToSlot(ShopCounterSlot slot)
    {
        if (slot == null || !slot.Open)
        {
            return false;
        }

        slot.Open = false;
        this.slot = slot;
        target = slot.waitingSpot.position;
        state = State.GO_TO_SLOT;
        return true;
    }

    public void Leave()
    {
        slot = null;
        target = home;
        state = State.LEAVE;
    }

    private void Update()
    {
        if (state == State.WAIT_AT_SLOT)
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if ((transform.position - target).sqrMagnitude > 0.01f)
        {
            return;
        }

        switch (state)
        {
            case State.WANDER:
                var offset = new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
                target = home + Vector3.ClampMagnitude(offset, 1f) * wanderRadius;
                break;
            case State.GO_TO_SLOT:
                state = State.WAIT_AT_SLOT;
                slot.Occupy(npc.Order, npc);
                break;
            case State.LEAVE:
                Destroy(gameObject);
                break;
        }
    }
}
