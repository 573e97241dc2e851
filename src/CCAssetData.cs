/*
 * Describes one credited asset: its display name with author, its source link and its license.
 */
using UnityEngine;

[System.Serializable]
public struct CCAssetData
{
    public string nameAndAuthor;
    public string sourceUrl;
    [Space]
    public LicenseData license;
}
