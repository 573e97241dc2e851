/*
 * Maps item shapes and colours to UI sprites and tints by their enum values, so both arrays must
 * follow the enum order.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "UIData", menuName = "LD42/Util/UIData", order = 1)]
public class UIData : ScriptableObject
{
    public Sprite[] shapeIcons;
    public Color[] iconColors;

    public Sprite GetShapeIcon(EShape shape)
    {
        // The enum's integer value is the index, so shape 2 reads shapeIcons[2].
        return shapeIcons[(int)shape];
    }

    public Color GetIconColor(EItemColor clr)
    {
        return iconColors[(int)clr];
    }
}
