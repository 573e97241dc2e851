/*
 * Holds player tuning as an editable asset: turn rate, jump strength, horizontal jump speed,
 * whether movement follows the camera's forward, and the reach of the manipulator.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerData", menuName = "LD42/Gameplay/PlayerData", order = 1)]
public class PlayerData : ScriptableObject
{
    [Header("Character Controller")]
    public float turnRate = 20f;
    public float jumpStrength = 7.5f;
    public float jumpHorizontalSpeed = 6f;
    public bool useCameraForward = true;

    [Header("Manipulator")]
    public float manipulatorRange = 3f;
}
