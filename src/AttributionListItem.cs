/*
 * Acts as a template row for an attribution list. Each call to SpawnCopy clones this object under
 * the same parent and fills the clone with one asset's name, license text, icon and links. The
 * clone's click handlers later open those links.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttributionListItem : MonoBehaviour
{
    [SerializeField]
    private Text assetNameText;
    [SerializeField]
    private Text licenseNameText;

    [SerializeField]
    private Image licenseImage;

    private string assetUrl = string.Empty;
    private string licenseUrl = string.Empty;

    public void SpawnCopy(CCAssetData data)
    {
        var copy = Instantiate(this, transform.parent);

        copy.assetNameText.text = data.nameAndAuthor;

        // With no license, the clone's license label and icon are hidden.
        if (data.license == null)
        {
            copy.licenseNameText.gameObject.SetActive(false);
            copy.licenseImage.gameObject.SetActive(false);
        }
        else
        {
            copy.licenseNameText.text = data.license.licenseName;
            copy.licenseImage.sprite = data.license.iconSprite;
            copy.licenseUrl = data.license.url;
        }

        copy.assetUrl = data.sourceUrl;
    }

    public void OnAssetLinkClick()
    {
        Application.OpenURL(assetUrl);
    }

    public void OnLicenseLinkClick()
    {
        Application.OpenURL(licenseUrl);
    }
}
