/*
 * Stores a list of CC-licensed asset entries as an editable asset made from the Create menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "CCAssetList", menuName = "LD42/Util/List of Assets under CC Licenses", order = 1)]
public class CCAssetList : ScriptableObject
{
    public CCAssetData[] assets;
}
