/*
 * Each frame, turns this object to match the game camera's rotation, so it keeps facing the view.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    private void Update()
    {
        var camera = Singleton<GameCamera>.Instance.Camera;

        transform.LookAt(transform.position + camera.transform.rotation * Vector3.forward,
            camera.transform.rotation * Vector3.up);
    }
}
