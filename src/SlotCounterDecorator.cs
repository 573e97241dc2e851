/*
 * Shows an order's items as icon slots, colouring each icon and picking its sprite through UIData
 * by the item's colour and shape, and hides slots that have no item.
 */
using UnityEngine;
using UnityEngine.UI;


public class SlotCounterDecorator : MonoBehaviour
{
    [SerializeField] private Image[] icons;

    [SerializeField] private UIData uiData;


    public void Decorate(ItemOrder order)
    {
        gameObject.SetActive(true);

        for (var i = 0; i < icons.Length; i++)
        {
            // Slots past the order's length are hidden, and items beyond the icon count are never
            // shown.
            if (i >= order.items.Length)
            {
                EnableIcon(icons[i], false);
                continue;
            }

            if (order.items[i] == null)
            {
                EnableIcon(icons[i], false);
                continue;
            }

            EnableIcon(icons[i], true);

            icons[i].color = uiData.GetIconColor(order.items[i].color);
            icons[i].sprite = uiData.GetShapeIcon(order.items[i].shape);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void EnableIcon(Image icon, bool value)
    {
        // Toggles the parent object, so the whole slot hides rather than just the image.
        icon.transform.parent.gameObject.SetActive(value);
    }
}
