using UnityEngine;

public class ItemSpawnerLever : MonoBehaviour
{
    /// <summary>
    /// Left empty in the main menu, where a pull drops items at once.
    /// </summary>
    [SerializeField]
    private ItemSpawnPopup popup;

    public void OnInteraction()
    {
        if (popup == null)
        {
            ItemBundleSpawner.Instance.Spawn(new SpawnableItemBundle());
            return;
        }

        var spawned = (ItemSpawnPopup)popup.Spawn(Vector3.zero, null);
        spawned.OnPopupClosed = result =>
        {
            if (result.bundleSelected)
            {
                ItemBundleSpawner.Instance.Spawn(result.bundle);
            }
        };
    }
}
