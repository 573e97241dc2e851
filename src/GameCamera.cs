/*
 * Singleton camera rig that eases toward the player each frame and triggers explosion shakes
 * through EZCameraShake. Its tuning comes from a CameraData asset.
 */
using EZCameraShake;
using UnityEngine;

public class GameCamera : Singleton<GameCamera>
{
	[SerializeField]
	private CameraData cameraData;
	
	private Camera camera;

	protected override void OnAwake()
	{
		camera = this.GetComponentInChildren<Camera>();
	}
	
	public Transform CameraTransform
	{
		get { return camera.transform; }
	}
	public Camera Camera
	{
		get { return camera; }
	}

	#region Unity methods
	
	private void Update()
	{
		if (!cameraData.followPlayer)
		{
			return;
		}
		Vector3 playerPosition = Player.Instance.transform.position;
		if (cameraData.constantY)
		{
			// constantY keeps the rig's own height, so following happens only on the horizontal
			// plane.
			playerPosition = new Vector3(playerPosition.x, transform.position.y, playerPosition.z);
		}

		// Each frame closes the fraction followSpeed*deltaTime of the remaining gap. For example,
		// speed 5 at 0.02 s moves 10% closer, which gives an exponential ease.
		this.transform.position = Vector3.Lerp(this.transform.position, playerPosition,
		                                       cameraData.followSpeed * Time.deltaTime);
	}
	
	#endregion

	#region Operational methods

	public void ExplosionShake()
	{
		if (cameraData == null)
		{
			Debug.LogError("Can not shake camera - no camera data.");
			return;
		}

		if (CameraShaker.Instance != null)
		{
			CameraShaker.Instance.ShakeOnce(cameraData.explosionShakeMagnitude, cameraData.explosionShakeRoughness,
			                                cameraData.explosionShakeFadeIn, cameraData.explosionShakeFadeOut);
		}
	}

	#endregion
}
