/*
 * Builds the attribution list once at start by cloning the row template for each listed asset. It
 * then hides the template and the popup, which the toggle button shows and hides.
 */
using UnityEngine;

public class AttributionPopup : MonoBehaviour
{
    [SerializeField]
    private CCAssetList assetList;
    [SerializeField]
    private AttributionListItem inlinePrefab;
    [SerializeField]
    private GameObject popup;

    public void Start()
    {
        for (int i = 0; i < assetList.assets.Length; i++)
        {
            inlinePrefab.SpawnCopy(assetList.assets[i]);
        }

        inlinePrefab.gameObject.SetActive(false);

        popup.SetActive(false);
    }

    public void OnToggleButtonClick()
    {
        popup.SetActive(!popup.activeSelf);
    }
}
