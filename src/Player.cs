using UnityEngine;

/// <summary>
/// Turns the movement axes into a direction, relative to the camera when PlayerData asks for it,
/// and hands it to the CharacterAnimator, whose root motion moves the body.
/// </summary>
public class Player : Singleton<Player>
{
	[SerializeField]
	private PlayerData playerData;

	private CharacterAnimator characterAnimator;

	/// <summary>
	/// The wanted direction on the ground plane, no longer than 1.
	/// </summary>
	public Vector3 NormalizedAxes { get; private set; }

	protected override void OnAwake()
	{
		characterAnimator = GetComponentInChildren<CharacterAnimator>();
	}

	private void Update()
	{
		var axes = new Vector3(Input.GetAxisRaw("Horizontal"), 0f, Input.GetAxisRaw("Vertical"));
		if (playerData.useCameraForward)
		{
			var cameraTransform = GameCamera.Instance.CameraTransform;
			var forward = cameraTransform.forward;
			var right = cameraTransform.right;
			forward.y = 0f;
			right.y = 0f;
			axes = forward.normalized * axes.z + right.normalized * axes.x;
		}
		NormalizedAxes = Vector3.ClampMagnitude(axes, 1f);

		if (NormalizedAxes != Vector3.zero)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(NormalizedAxes),
			                                      playerData.turnRate * Time.deltaTime);
			characterAnimator.RootMotionForward = transform.forward;
		}
		characterAnimator.SetMoveRate(NormalizedAxes.magnitude);
	}
}
