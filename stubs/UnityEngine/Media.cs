// Stand-in for the game engine's animation, sound, camera, art and editor attributes (not the
// engine itself): placeholder clips with a length, sounds printed as text lines, no drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : MonoBehaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>Placeholder root motion: forward x rootMotionSpeed x the float rootMotionParameter.</summary>
        public float rootMotionSpeed;
        public string rootMotionParameter;

        public Vector3 deltaPosition { get; private set; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name ?? string.Empty, out float v) ? v : 0f; }
        /// <summary>No state machine reads triggers here, so setting one changes nothing.</summary>
        public void SetTrigger(string name) { }

        internal void Advance()
        {
            if (!isActiveAndEnabled || Time.deltaTime <= 0f)
            {
                return;
            }
            deltaPosition = transform.forward * (rootMotionSpeed * GetFloat(rootMotionParameter) * Time.deltaTime);
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
            {
                b.Call("OnAnimatorMove");
            }
        }
    }

    public class Animation : MonoBehaviour
    {
        private float playedFor = -1f;

        /// <summary>Placeholder clip length in seconds, and the method sent to this object's scripts at its end.</summary>
        public float length = 1f;
        public string endEvent;

        public bool isPlaying { get { return playedFor >= 0f; } }

        public bool Play()
        {
            // Play restarts the timer and returns true in every case here; Unity's Animation.Play
            // returns false when there is no clip to play.
            playedFor = 0f;
            return true;
        }

        public void Stop() { playedFor = -1f; }

        internal void Advance()
        {
            if (!isPlaying || !isActiveAndEnabled)
            {
                return;
            }
            playedFor += Time.deltaTime;
            if (playedFor < length)
            {
                return;
            }
            playedFor = -1f;
            if (!string.IsNullOrEmpty(endEvent))
            {
                foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    b.Call(endEvent);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : MonoBehaviour
    {
        private float remaining;
        private bool paused;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying { get { return remaining > 0f && !paused; } }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            paused = false;
            remaining = clip.length / pitch;
            Console.WriteLine($"[sound] {clip.name} (volume {volume:0.##}, pitch {pitch:0.##}{(loop ? ", loop" : "")})");
        }

        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void Stop() { remaining = 0f; }

        internal void Advance(float unscaledDeltaTime)
        {
            if (!isPlaying)
            {
                return;
            }
            remaining -= unscaledDeltaTime;
            if (remaining <= 0f && loop)
            {
                remaining += clip.length / pitch;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing in this stub ever sets isPlaying back to false, so it stays true after the first
        /// Play; in Unity a system that does not loop stops playing when it finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Camera : Component
    {
    }

    public class Sprite : Object
    {
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
