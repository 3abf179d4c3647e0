// Stand-in for Unity's AudioSource: plays nothing aloud, but keeps the last clip and volume it played.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float minDistance = 1f;
        [NonSerialized] internal bool playing;
        [NonSerialized] internal AudioClip lastClip;
        [NonSerialized] internal float lastVolume;

        /// <summary>
        /// In this stub isPlaying stays true until Pause or Stop, unlike Unity, where it turns
        /// false once a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = clip != null;
            Played(clip, volume);
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Played(clip, volumeScale);
        }

        private void Played(AudioClip played, float playedVolume)
        {
            if (played == null) return;
            lastClip = played;
            lastVolume = playedVolume;
        }
    }
}
