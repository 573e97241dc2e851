/*
 * Outlines items that match what selected shop counter slots request. Holding keys 1 to 5 marks
 * the matching slot index as shown, and F marks all of them. Any change rebuilds a set of
 * requested color and shape pairs from the shown slots, then sets each item's outline by whether
 * its pair is in the set. SetEnabled switches Outline components on an object directly and records
 * an override on its Item before recomputing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cakeslice;
using UnityEngine;

public class OutlineManager : Singleton<OutlineManager>
{
	/// <summary>
	/// One flag per slot index; only the first five shop slots can be shown.
	/// </summary>
	private bool[] showCounter = new bool[5];
	private readonly HashSet<EColorShapePair> itemFilter = new HashSet<EColorShapePair>();
	
	private void Start()
	{
		initialized = true;
	}

	private void Update()
	{
		bool recalculate = false;
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			showCounter[0] = true;
			recalculate = true;
		}
		else if (Input.GetKeyUp(KeyCode.Alpha1))
		{
			showCounter[0] = false;
			recalculate = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			showCounter[1] = true;
			recalculate = true;
		}
		else if (Input.GetKeyUp(KeyCode.Alpha2))
		{
			showCounter[1] = false;
			recalculate = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			showCounter[2] = true;
			recalculate = true;
		}
		else if (Input.GetKeyUp(KeyCode.Alpha3))
		{
			showCounter[2] = false;
			recalculate = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			showCounter[3] = true;
			recalculate = true;
		}
		else if (Input.GetKeyUp(KeyCode.Alpha4))
		{
			showCounter[3] = false;
			recalculate = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha5))
		{
			showCounter[4] = true;
			recalculate = true;
		}
		else if (Input.GetKeyUp(KeyCode.Alpha5))
		{
			showCounter[4] = false;
			recalculate = true;
		}
		// F is checked after the digit keys, so pressing or releasing it in the same frame
		// overrides their flags.
		if (Input.GetKeyDown(KeyCode.F))
		{
			for (int i = 0; i < showCounter.Length; i++)
			{
				showCounter[i] = true;
			}
			recalculate = true;
		}
		else if (Input.GetKeyUp(KeyCode.F))
		{
			for (int i = 0; i < showCounter.Length; i++)
			{
				showCounter[i] = false;
			}
			recalculate = true;
		}
		if (recalculate)
		{
			RecalculateOutline();
		}
	}

	public void RecalculateOutline()
	{
		if (ShopCounter.Instance == null)
		{
			return;
		}
		itemFilter.Clear();
		var shopSlots = ShopCounter.Instance.Slots;
		if (shopSlots != null && shopSlots.Count > 0)
		{
			for (int sIndex = 0; sIndex < showCounter.Length; sIndex++)
			{
				// When the shop has fewer than five slots, the higher flags are ignored.
				if (sIndex >= shopSlots.Count)
				{
					break;
				}
				if (!showCounter[sIndex])
				{
					continue;
				}
				var slot = shopSlots[sIndex];
				if (slot == null)
				{
					continue;
				}
				var requests = slot.GetFilter();
				if (requests != null)
				{
					foreach (var request in requests)
					{
						itemFilter.Add(request);
					}
				}
			}
		}
		// When no slot is shown, the filter is empty and every item in Item.All gets false.
		foreach (var item in Item.All)
		{
			item.SetOutline(itemFilter.Any(f => f.color == item.color && f.shape == item.shape));
		}
	}

	public void SetEnabled(GameObject go, bool enabled)
	{
		if (go == null)
		{
			return;
		}
		var outlines = go.GetComponentsInChildren<Outline>();
		if (outlines == null || outlines.Length == 0)
		{
			return;
		}
		foreach (var outline in outlines)
		{
			outline.enabled = enabled;
		}
		
		var item = go.GetComponentInParent<Item>();
		if (item != null)
		{
			item.OutlineOverride = enabled;
		}
		
		RecalculateOutline();
	}
}
