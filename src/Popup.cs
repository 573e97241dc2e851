/*
 * Base for UI popups. Spawn clones the prefab under a parent and calls Show, and Hide calls
 * Finally before destroying the object, so subclasses put setup in Show and teardown in Finally.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public Popup Spawn(Vector3 localPosition, Transform parent)
    {
        // Spawned at the world origin first, then placed by its local position under the parent.
        Popup popup = Instantiate(this, Vector3.zero, Quaternion.identity, parent);
        popup.transform.localPosition = localPosition;
        popup.Show();
        return popup;
    }

    public virtual void Show()
    {
        //nop
    }

    public virtual void Finally()
    {
        //nop
    }

    public void Hide()
    {
        // Finally runs first, so cleanup happens even though the object is destroyed next.
        Finally();
        Destroy(gameObject);
    }
}
