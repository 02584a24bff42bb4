// Stand-in for the Unity engine: sound, animation, rendering and text assets. There is no sound
// device or screen: these keep the state that the host prints.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        /// <summary>What started playing since the host last emptied the list.</summary>
        public static readonly List<string> Played = new List<string>();
        bool paused;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Play()
        {
            isPlaying = true;
            paused = false;
            Played.Add(clip?.name);
        }

        public void Stop() => isPlaying = paused = false;

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip) => Played.Add(clip?.name);
    }

    public class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    /// <summary>A played state lasts 1 s, then the animator goes back to its default state.</summary>
    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        float since;

        public string defaultState;

        public string CurrentState
        {
            get
            {
                if (state != null && Time.time - since >= 1f - 0.0001f)
                {
                    state = null;
                }
                return state ?? defaultState;
            }
        }

        public void Play(string stateName)
        {
            state = stateName;
            since = Time.time;
        }

        public void SetBool(string name, bool value) => bools[name] = value;

        public int GetCurrentAnimatorClipInfoCount(int layerIndex) => CurrentState == null ? 0 : 1;

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return CurrentState == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = new AnimationClip { name = CurrentState } } };
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }
}
