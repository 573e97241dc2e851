/*
 * Runs the main menu. After 1.5 seconds it pulls the lever every five seconds, six times in all,
 * and from then on any key except a left click loads scene 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private int spawns;
    private bool readyToProceed;
    private int maxSpawns = 6;

    public ItemSpawnerLever test;

    private void Start()
    {
        StartCoroutine(MainMenuFluffRoutine());
    }

    private void Update()
    {
        if (!readyToProceed) return;

        if (Input.anyKeyDown)
        {
            // anyKeyDown also fires for mouse clicks, so left clicks are skipped here.
            if (Input.GetMouseButtonDown(0)) return;

            System.GC.Collect();
            SceneManager.LoadScene(1);
        }
    }

    private IEnumerator MainMenuFluffRoutine()
    {
        yield return new WaitForSeconds(1.5f);

        readyToProceed = true;

        while (true)
        {
            test.OnInteraction();

            spawns++;

            if (spawns >= maxSpawns) break;

            yield return new WaitForSeconds(5f);
        }
    }
}
