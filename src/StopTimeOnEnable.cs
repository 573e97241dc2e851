using UnityEngine;

public class StopTimeOnEnable : MonoBehaviour
{
    /// <summary>
    /// Freeze the game when this object is enabled.
    /// </summary>
    private void OnEnable()
    {
        // Scaled time and physics halt, while Update and unscaled time keep running.
        Time.timeScale = 0f;
    }
}
