// Stand-in for Unity's audio: clips with a length, and sources that play on real (unscaled) time.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// No sound plays: isPlaying compares real time since Play with clip length, Pause acts like
    /// Stop, and PlayOneShot only appends to oneShots, ignoring volumeScale.
    /// </summary>
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;
        public List<AudioClip> oneShots = new List<AudioClip>();
        bool playing;
        float startedAt;

        float Elapsed => Time.realtimeSinceStartup - startedAt;
        public bool isPlaying => playing && clip != null && (loop || Elapsed < clip.length);

        public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            oneShots.Add(clip);
        }
    }
}
