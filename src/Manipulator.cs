using UnityEngine;

/// <summary>
/// Picks up the nearest loose item in reach on a left click and puts it down on the next one,
/// snapped to a free counter slot when it is over one. With nothing to pick up it pulls a lever.
/// </summary>
public class Manipulator : Singleton<Manipulator>
{
	[SerializeField]
	private PlayerData playerData;
	[SerializeField]
	private Transform holdPoint;

	public Rigidbody heldRigidbody;

	private void Update()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		if (heldRigidbody != null)
		{
			ReleaseRigidbody(holdPoint.position);
			return;
		}

		int gameplayLayer = LayerMask.NameToLayer("GameplayPhysics");
		Rigidbody nearestBody = null;
		ItemSpawnerLever nearestLever = null;
		float bodyDistance = float.PositiveInfinity;
		float leverDistance = float.PositiveInfinity;
		foreach (var col in Physics.OverlapSphere(transform.position, playerData.manipulatorRange))
		{
			float distance = (col.transform.position - transform.position).sqrMagnitude;
			var body = col.attachedRigidbody;
			if (body != null && !body.isKinematic && col.gameObject.layer == gameplayLayer && distance < bodyDistance)
			{
				bodyDistance = distance;
				nearestBody = body;
			}
			var lever = col.GetComponentInParent<ItemSpawnerLever>();
			if (lever != null && distance < leverDistance)
			{
				leverDistance = distance;
				nearestLever = lever;
			}
		}

		if (nearestBody != null)
		{
			Hold(nearestBody);
		}
		else if (nearestLever != null)
		{
			nearestLever.OnInteraction();
		}
	}

	private void Hold(Rigidbody body)
	{
		heldRigidbody = body;
		body.isKinematic = true;
		body.GetComponent<Collider>().enabled = false;
		body.transform.SetParent(holdPoint);
		body.transform.position = holdPoint.position;
		OutlineManager.Instance.SetEnabled(body.gameObject, true);
	}

	/// <summary>
	/// Puts the held body down on the free counter slot that overlaps position, else at position.
	/// An Item put down is offered to the counter, which sells every order that is now complete.
	/// </summary>
	public void ReleaseRigidbody(Vector3 position)
	{
		if (heldRigidbody == null)
		{
			return;
		}
		var body = heldRigidbody;
		heldRigidbody = null;

		var counter = ShopCounter.Instance;
		var slot = counter != null ? counter.GetSlotToSnapTo(position) : null;
		body.transform.SetParent(null);
		body.transform.position = slot != null ? slot.position : position;
		body.GetComponent<Collider>().enabled = true;
		body.isKinematic = false;
		OutlineManager.Instance.SetEnabled(body.gameObject, false);

		var item = body.GetComponent<Item>();
		if (item != null && counter != null)
		{
			counter.OnItemPlaced(item);
		}
	}
}
