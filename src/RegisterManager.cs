/*
 * Plays the order-complete effect at this transform's position.
 */
using UnityEngine;

public class RegisterManager : Singleton<RegisterManager>
{
    public GameObject orderCompleteFXPrefab;
    public float fxLifeTime = 2.5f;

    public void SpawnOrderCompleteFX()
    {
        if(orderCompleteFXPrefab != null)
        {
            var obj = Instantiate(orderCompleteFXPrefab, transform.position, Quaternion.identity);
            if(fxLifeTime > 0f)
            {
                // With a life time of 0 or less, the effect is never destroyed here.
                Destroy(obj, fxLifeTime);
            }
        }
    }
}
