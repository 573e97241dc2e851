/*
 * One customer order of up to three items.
 */
using UnityEngine;

public class ItemOrder
{
    /// <summary>
    /// Slots beyond the order's size stay null, and readers skip null entries.
    /// </summary>
    public Item[] items = new Item[3];
}
