/*
 * Counts down a fuse, then pushes each non-kinematic rigidbody on the GameplayPhysics layer within
 * the radius with an explosion impulse. It then plays effects, shakes the camera and destroys
 * itself.
 */
using System.Collections;
using UnityEngine;

public class Dynamite : MonoBehaviour
{
	public AudioSample exploSFX;
	public ParticleSystem explosionFX;
	public float fuseTime = 15f;
	public float radius = 6f;
	public float force = 8f;

	void Start ()
	{
		StartCoroutine(CountdownRoutine());
	}

	IEnumerator CountdownRoutine()
	{
		float elapsed = 0f;
		while (elapsed < fuseTime)
		{
			yield return null;
			elapsed += Time.deltaTime;
		}

		// If the Manipulator holds this object, it is released at the current position before the
		// blast.
		if ((Manipulator.Instance != null) && GetComponent<Rigidbody>().Equals(Manipulator.Instance.heldRigidbody))
		{
			Manipulator.Instance.ReleaseRigidbody(transform.position);
		}

		var hits = Physics.OverlapSphere (transform.position, radius, LayerMask.GetMask("GameplayPhysics"));
		foreach (var col in hits)
		{
			var body = col.GetComponent<Rigidbody> ();
			if (body == null)
			{
				continue;
			}
			if (body.isKinematic)
			{
				continue;
			}
			Debug.Log (body);
			body.AddExplosionForce (force, this.transform.position, radius, 1.5f, ForceMode.Impulse);
		}

		// The particles are unparented so they outlive this object's Destroy; they are removed one
		// second later.
		explosionFX.transform.SetParent (null);
		explosionFX.Play ();
		
		AudioManager.PlayOnce(exploSFX);
		GameCamera.Instance?.ExplosionShake();

		Destroy(explosionFX.gameObject, 1);
		Destroy(gameObject);
	}
}
