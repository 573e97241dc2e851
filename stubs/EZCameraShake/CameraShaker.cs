// Small working replacement for the EZCameraShake package: ShakeOnce moves this object's own
// transform by a shake of the given size and roughness that fades in, then out, and ends at rest.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        private Vector3 restPosition;
        private float magnitude;
        private float roughness;
        private float fadeInTime;
        private float fadeOutTime;
        private float elapsed = -1f;

        private void Awake()
        {
            Instance = this;
            restPosition = transform.localPosition;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
            this.fadeInTime = fadeInTime;
            this.fadeOutTime = fadeOutTime;
            elapsed = 0f;
        }

        private void Update()
        {
            if (elapsed < 0f)
            {
                return;
            }
            elapsed += Time.deltaTime;
            float strength = elapsed < fadeInTime ? elapsed / fadeInTime : 1f - (elapsed - fadeInTime) / fadeOutTime;
            if (elapsed >= fadeInTime && strength <= 0f)
            {
                elapsed = -1f;
                transform.localPosition = restPosition;
                return;
            }
            // Roughness sets how fast the offset swings; magnitude how far (a tenth of a unit each).
            float phase = elapsed * roughness;
            var offset = new Vector3(Mathf.Sin(phase * 7.3f), Mathf.Sin(phase * 5.1f + 1f), Mathf.Sin(phase * 3.7f + 2f));
            transform.localPosition = restPosition + offset * (magnitude * 0.1f * strength);
        }
    }
}
