/*
 * Moves a CharacterController by combining the Animator's root-motion speed with its own gravity,
 * jump and air-control handling. OnAnimatorMove turns root motion into a horizontal velocity and,
 * on the frame the body leaves the ground, keeps that velocity as carried jump momentum.
 * LateUpdate applies gravity, handles landing and buffered jump presses, and moves the body by the
 * sum of all velocities. BufferedInput timestamps a press, so one made shortly before a jump is
 * possible still counts.
 */
using System.Collections.Generic;
using UnityEngine;

public struct BufferedInput
{
	private const float defaultBufferLifespan = 0.15f;
	public EButton button;
	public float timestamp;
	public float lifespan;

	public BufferedInput(EButton button, float bufferLifespan = defaultBufferLifespan)
	{
		this.button = button;
		lifespan = bufferLifespan;
		timestamp = Time.time;
	}

	public bool IsValid
	{
		get { return (Time.time - timestamp) < lifespan; }
	}
}

public class CharacterAnimator : MonoBehaviour
{
	[SerializeField]
	private PlayerData playerData;
	
	private CharacterController body;
	private Animator animator;
	
	// in global space
	private Vector3 animatedVelocity;
	private Vector3 velocity;
	private Vector3 verticalVelocity;
	/// <summary>
	/// Gravity is weaker while rising (46) than while falling (100), chosen from the sign of the
	/// vertical velocity.
	/// </summary>
	private Vector3 upGravity = 46 * Vector3.down;
	private Vector3 downGravity = 100 * Vector3.down;

	private Vector3 jumpVelocity = Vector3.zero;
	private Vector3 totalVelocity = Vector3.zero;
	
	public Vector3 RootMotionForward { get; set; }

	private float jumpTimestamp;
	private float jumpHoldTime = 0.33f;
	private float jumpBoostBase = 30f;

	private float lastGroundedTime;
	private float groundedTimeMargin = 0.133f;
	private float groundedTime;
	private float minGroundedToJump = 0.05f;
	
	List<BufferedInput> inputBuffer = new List<BufferedInput>(100);

	private const string JumpButton = "Jump";

	void Awake()
	{
		body = GetComponentInParent<CharacterController>();
		animator = GetComponent<Animator>();
	}

	bool wasGrounded;

	void OnAnimatorMove()
	{
		// Speed is this frame's root-motion displacement divided by deltaTime, applied along
		// RootMotionForward. For example, 0.1 units in 0.02 s gives 5 units/s.
		animatedVelocity = RootMotionForward*(animator.deltaPosition/Time.deltaTime).magnitude;

		//disable root motion while airborne
		if (!body.isGrounded)
		{
			if (wasGrounded)
			{
				wasGrounded = false;
				jumpVelocity = animatedVelocity;
			}
			animatedVelocity = Vector3.zero;
		}
	}

	void LateUpdate()
	{
		if (Input.GetButtonDown(JumpButton))
		{
			inputBuffer.Add(new BufferedInput(EButton.Jump));
		}
		
		var gravity = verticalVelocity.y > 0 ? upGravity : downGravity;
		if(body.isGrounded)
		{
			if (!wasGrounded)
			{
				groundedTime = Time.time;
			}
			wasGrounded = true;
			// While grounded, vertical velocity is reset to one frame of gravity instead of
			// accumulating, which keeps pressing the controller down.
			verticalVelocity = gravity*Time.deltaTime;
			jumpVelocity = Vector3.zero;
			velocity = Vector3.zero;
			animator.SetFloat("VelocityY", 0);
			// Land fires only if more than 0.1 s has passed since the last grounded frame.
			if (Time.time - lastGroundedTime > 0.1f)
			{
				animator.SetTrigger("Land");
			}
			lastGroundedTime = Time.time;
		}
		else
		{
			verticalVelocity += gravity*Time.deltaTime;
			var verticalVelocityAbs = Mathf.Abs(verticalVelocity.y);
			verticalVelocityAbs = Mathf.Clamp(verticalVelocityAbs, 0.2f, float.PositiveInfinity);
			
			animator.SetFloat("VelocityY", verticalVelocityAbs);

			velocity = Player.Instance.NormalizedAxes*playerData.jumpHorizontalSpeed;
		}

		// A jump is allowed up to 0.133 s after last touching ground, but only once the character
		// has been grounded for more than 0.05 s. Expired entries are removed during the scan, and
		// i-- revisits the shifted element.
		if ((Time.time - lastGroundedTime) < groundedTimeMargin
			&& (Time.time - groundedTime) > minGroundedToJump)
		{
			for (int i = 0; i < inputBuffer.Count; i++)
			{
				if (!inputBuffer[i].IsValid)
				{
					inputBuffer.RemoveAt(i);
					i--;
					continue;
				}

				if (inputBuffer[i].button == EButton.Jump)
				{
					animator.SetTrigger(JumpButton);
					verticalVelocity = Vector3.up * playerData.jumpStrength;
					jumpTimestamp = Time.time;
					inputBuffer.RemoveAt(i);
					break;
				}
			}
		}

		totalVelocity = velocity + animatedVelocity + verticalVelocity + jumpVelocity;

		body.Move(totalVelocity*Time.deltaTime);
	}

	public void SetMoveRate(float rate)
	{
		animator.SetFloat("MoveRate", Mathf.Clamp01(rate));
	}
}
