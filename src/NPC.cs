using UnityEngine;

/// <summary>
/// A customer carrying one order. Its NPCAI walks it to a counter slot or makes it wait.
/// </summary>
public class NPC : MonoBehaviour
{
    private ItemOrder order;
    private NPCAI ai;

    public NPCAI AI
    {
        get { return ai; }
    }

    public ItemOrder Order
    {
        get { return order; }
    }

    private void Awake()
    {
        ai = GetComponent<NPCAI>();
    }

    public NPC Spawn(Vector3 position, ItemOrder order)
    {
        NPC npc = Instantiate(this, position, Quaternion.identity);
        npc.order = order;
        return npc;
    }

    public void CompleteOrder()
    {
        RegisterManager.Instance.SpawnOrderCompleteFX();
        ai.Leave();
    }
}
