/*
 * Stores one license's icon, name and link as an editable asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LicenseData", menuName = "LD42/Util/CC License Data", order = 1)]
public class LicenseData : ScriptableObject
{
    [Space]
    public Sprite iconSprite;
    public string licenseName = "LicenseName";
    public string url = "https:/...";
}
