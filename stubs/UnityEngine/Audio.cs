// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): nothing is heard; sources keep play state and a log of what played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f; // seconds; a non-looping Play lasts this long
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        // "objectName: clipName" for every Play and PlayOneShot; the host prints and clears it.
        public static readonly List<string> Log = new List<string>();

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        [NonSerialized] public AudioClip lastPlayed;
        [NonSerialized] public int playCount;
        [NonSerialized] float startTime = -1f;
        [NonSerialized] AudioClip playing;

        public bool isPlaying => startTime >= 0f && playing != null && (loop || Time.unscaledTime < startTime + playing.length);

        public void Play()
        {
            if (clip == null) return;
            playing = clip;
            startTime = Time.unscaledTime;
            Record(clip);
        }

        public void Stop() => startTime = -1f;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) Record(clip);
        }

        void Record(AudioClip c)
        {
            lastPlayed = c;
            playCount++;
            Log.Add(name + ": " + c.name);
        }

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable() => Stop();
    }
}
