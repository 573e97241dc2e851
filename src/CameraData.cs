/*
 * Holds camera settings as an editable asset: whether to follow the player, whether to keep a
 * fixed height, the follow speed, and the magnitude, roughness and fade times of an explosion
 * shake.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CameraData", menuName = "LD42/Gameplay/CameraData", order = 1)]
public class CameraData : ScriptableObject
{
    public bool followPlayer = true;
    public bool constantY = true;
    [Space]
    public float followSpeed = 3f;

    [Header("Explosion shake")]
    public float explosionShakeMagnitude = 10f;
    public float explosionShakeRoughness = 4f;
    public float explosionShakeFadeIn = 0.75f;
    public float explosionShakeFadeOut = 2f;
}
