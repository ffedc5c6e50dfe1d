// Stand-in for Unity's rendering types (Light, Material, Renderer, ParticleSystem, RenderSettings, Sprite, Texture2D, Animator): values only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Color ambientSkyColor;
        public static bool fog;
        public static Material skybox;
    }

    // A Behaviour here only so that it can start on enable (Unity's playOnAwake); particles are just counted.
    public class ParticleSystem : Behaviour
    {
        public float duration = 1f;
        public bool loop = true;
        public bool playOnAwake = true;
        [NonSerialized] public int emitCount; // particles emitted so far
        [NonSerialized] float startTime = -1f;

        public bool isPlaying => startTime >= 0f && (loop || Time.time < startTime + duration);

        public void Emit(int count) => emitCount += count;
        public void Play(bool withChildren = true) => Set(Time.time, withChildren);
        public void Stop(bool withChildren = true) => Set(-1f, withChildren);

        void Set(float t, bool withChildren)
        {
            foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.startTime = t;
        }

        void OnEnable()
        {
            if (playOnAwake) Play(false);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads only the size, from a PNG IHDR or a JPEG SOF header.
        public bool LoadImage(byte[] data)
        {
            int n = data?.Length ?? 0;
            int Be(int i) => data[i] << 8 | data[i + 1];
            if (n >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = Be(16) << 16 | Be(18);
                height = Be(20) << 16 | Be(22);
                return true;
            }
            if (n < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 8 < n && data[i] == 0xFF; i += 2 + Be(i + 2))
            {
                int m = data[i + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    height = Be(i + 5);
                    width = Be(i + 7);
                    return true;
                }
            }
            return false;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored and the sprite keeps no pivot here, while Unity's Sprite.Create
        /// stores it as the sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect };
    }

    // No state machine: Play/CrossFade set currentState, Set* keep the parameter values.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] public string currentState = "";
        [NonSerialized] public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => currentState = stateName;
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => currentState = stateName;
        /// <summary>
        /// A trigger stays true here until it is set again, while Unity's Animator resets a trigger
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }
}
