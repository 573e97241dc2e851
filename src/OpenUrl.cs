/*
 * Opens the url field through Application.OpenURL when the button handler runs.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public string url = string.Empty;

	public void OnButtonClick()
    {
        Application.OpenURL(url);
    }
}
