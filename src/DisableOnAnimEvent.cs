/*
 * Deactivates its own game object when an animation event calls OnAnimEvent.
 */
using UnityEngine;

public class DisableOnAnimEvent : MonoBehaviour
{
    public void OnAnimEvent()
    {
        gameObject.SetActive(false);
    }
}
