/*
 * Fills one bundle card: each item in the bundle gets an icon whose sprite and tint come from
 * UIData by the item's shape and colour, and the bundle cost goes into the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BundleGridDecorator : MonoBehaviour
{
    [SerializeField]
    private Image[] icons;
    [SerializeField]
    private Text constLabel;

    public void Decorate(SpawnableItemBundle bundle, UIData uiData)
    {
        // A mismatch is only logged, and filling goes ahead as far as both the items and the icons
        // reach.
        if(bundle.items.Count != icons.Length)
        {
            Debug.LogError("Bundle capacity does not match icon count.");
        }

        for (int i = 0; i < icons.Length; i++)
        {
            // With fewer items than icons, the method returns here as soon as the items run out.
            if(bundle.items.Count <= i)
            {
                return;
            }

            var item = bundle.items[i];
            icons[i].sprite = uiData.GetShapeIcon(item.shape);
            icons[i].color = uiData.GetIconColor(item.color);
        }

        // A cost of 150 shows as "$150".
        constLabel.text = "$" + bundle.cost.ToString();
    }
}
