// Stand-in for the Unity engine (not Unity itself): the built-in components and assets the game's
// scripts use, keeping their state so the host and tests can read it. Nothing is rendered, played
// or simulated beyond what is written here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>Keeps its parameters (bools and triggers) and the last state played; no clips run.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        /// <summary>The state last given to Play (read by the host and tests).</summary>
        public string playedState;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        /// <summary>A trigger stays set: there is no state machine here to consume it.</summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playedState = stateName;
        }
    }

    /// <summary>Plays nothing: it keeps its settings, and isPlaying holds from Play until Stop.</summary>
    public class AudioSource : Behaviour
    {
        float sourceVolume = 1;

        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = Mathf.Clamp(value, 0, 1); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled)
                        return cam;
                return null;
            }
        }

        /// <summary>Orthographic: the screen's height spans twice orthographicSize; z is the
        /// distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                               cam.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                               cam.z + position.z);
        }
    }

    /// <summary>Holds a UI element's alpha; CrossFadeAlpha moves it over time, frame by frame. As in
    /// Unity, SetAlpha does not stop a running fade; a new CrossFadeAlpha replaces it.</summary>
    public class CanvasRenderer : Component
    {
        float alpha = 1;
        float from;
        float to;
        float duration;
        float elapsed;
        bool unscaled;

        public void SetAlpha(float value)
        {
            alpha = value;
        }

        public float GetAlpha()
        {
            return alpha;
        }

        internal void Fade(float target, float seconds, bool ignoreTimeScale)
        {
            Engine.fading.Remove(this);
            if (seconds <= 0)
            {
                alpha = target;
                return;
            }
            from = alpha;
            to = target;
            duration = seconds;
            elapsed = 0;
            unscaled = ignoreTimeScale;
            Engine.fading.Add(this);
        }

        internal void Advance()
        {
            if (destroyed)
            {
                Engine.fading.Remove(this);
                return;
            }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            alpha = Mathf.Lerp(from, to, elapsed / duration);
            if (elapsed >= duration)
                Engine.fading.Remove(this);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Not simulated: a body that is not kinematic moves by its velocity each physics step.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
    }

    /// <summary>Collisions are not detected: the host or a test sends OnTriggerEnter2D with a collider.</summary>
    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    /// <summary>Emits nothing: it keeps whether it plays, its simulated time and its main settings.</summary>
    public class ParticleSystem : Component
    {
        int maxParticleCount = 1000;
        MinMaxGradient color = new Color(1, 1, 1, 1);

        public bool isPlaying { get; private set; }

        /// <summary>Seconds last given to Simulate.</summary>
        public float simulatedTime;

        public MainModule main => new MainModule(this);

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            simulatedTime = restart ? t : simulatedTime + t;
        }

        /// <summary>Like Unity's, a handle whose setters write through to the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public int maxParticles
            {
                get { return system.maxParticleCount; }
                set { system.maxParticleCount = value; }
            }

            public MinMaxGradient startColor
            {
                get { return system.color; }
                set { system.color = value; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }
    }
}
