/*
 * Spawn starts a coroutine that clears the drop zone, waits for the player to step away and then
 * drops five items above this transform. Rigidbodies in the deadzone box on the GameplayPhysics
 * layer get a forward impulse, and the coroutine waits one second if any were pushed. Items come
 * from ItemData, and the PhaseIndex of ShopCounter changes which pool is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemBundleSpawner : Singleton<ItemBundleSpawner>
{
    [SerializeField]
    private Vector3 deadzoneSize = Vector3.one * 3f;
    [SerializeField]
    private float pushOutImpulse = 5f;
    public ItemData itemData;

    /// <summary>
    /// Caps the overlap check at 25 colliders; any beyond that get no push.
    /// </summary>
    private Collider[] colliderCache = new Collider[25];
    /// <summary>
    /// Cached so that each spawn reuses one delay object.
    /// </summary>
    private YieldInstruction spawnDelay = new WaitForSeconds(1f);

    public void Spawn(SpawnableItemBundle bundle)
    {
        StartCoroutine(SpawnRoutine(bundle));
    }

    IEnumerator SpawnRoutine(SpawnableItemBundle bundle)
    {
        int collidersInDeadzone = Physics.OverlapBoxNonAlloc(transform.position, deadzoneSize * 0.5f, colliderCache, Quaternion.identity, LayerMask.GetMask("GameplayPhysics"));
        bool pushedAnythingOut = false;
        for (int i = 0; i < collidersInDeadzone; i++)
        {
            var col = colliderCache[i];
            // Static colliders can't be pushed, so they don't trigger the wait.
            if(col.attachedRigidbody == null)
            {
                continue;
            }

            pushedAnythingOut = true;
            col.attachedRigidbody.AddForce(transform.forward * pushOutImpulse, ForceMode.Impulse);
        }

        if (pushedAnythingOut)
        {
            yield return spawnDelay;
        }

        if (Player.Instance != null)
        {
            while (true)
            {
                var toPlayer = Player.Instance.transform.position - this.transform.position;
                // The square of the distance is compared, so the player must be more than about
                // 1.73 units away.
                if (toPlayer.sqrMagnitude > 3f)
                {
                    break;
                }
                yield return null;
            }
        }

        // Five items are stacked 3 units apart, from 3 up to 15 units above the spawner, and
        // parented to it.
        for (int i = 0; i < 5; i++)
        {
            Item item = itemData.GetRandomItem();
            if(ShopCounter.Instance != null && ShopCounter.Instance.PhaseIndex == 1)
            {
                item = itemData.GetPhaseTwoResupplyItem();
            }
            // The first item is always a key item, and each later one has a 20% chance to become
            // the first entry of allItems. Both rules override the pool picks above.
            if (i == 0)
            {
                item = itemData.GetKeyItem();
            }
            else if (Random.value > 0.8f)
            {
                item = itemData.allItems[0];
            }
            item.Spawn(transform.position + Vector3.up * (i + 1) * 3f, transform);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, deadzoneSize);
    }
}
