/*
 * A modal that offers three bundles made from the test asset, each shown through its own
 * decorator, and pauses the game while open. Escape reports that nothing was chosen, and a bundle
 * button reports the chosen bundle. Both paths then call Hide, whose Finally call resumes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSpawnPopup : Popup
{
    [SerializeField]
    private UIData uiData;
    [SerializeField]
    private BundleGridDecorator[] bundleDecorators;

    public System.Action<ItemSpawnPopupResult> OnPopupClosed;

    public ItemBundle test;

    private SpawnableItemBundle[] bundles = new SpawnableItemBundle[3];

    private void Start()
    {
        for (int i = 0; i < bundles.Length; i++)
        {
            bundles[i] = test.GetSpawnableBundle();
            // Needs at least three decorators, one per bundle.
            bundleDecorators[i].Decorate(bundles[i], uiData);
        }

        Time.timeScale = 0f;
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Called before Hide, so the listener runs while time is still paused.
            OnPopupClosed.Invoke(new ItemSpawnPopupResult() { bundleSelected = false});
            Hide();
        }
    }

    /// <summary>
    /// The index comes from the button and must be 0 to 2.
    /// </summary>
    public void OnBundleButtonClicked(int index)
    {
        OnPopupClosed.Invoke(new ItemSpawnPopupResult() { bundleSelected = true, bundle = bundles[index] });
        Hide();
    }

    public override void Finally()
    {
        Time.timeScale = 1f;
    }
}
