// Stand-in for the Unity engine: AudioClip and AudioSource (nothing is heard; what plays is recorded and printed).
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<string> played = new List<string>();

        static AudioSource() { Engine.resetting += () => played.Clear(); }

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public float minDistance = 1f;
        public float maxDistance = 500f;

        bool playing;
        float position;

        public float time { get => position; set => position = Mathf.Max(0f, value); }

        public void Play()
        {
            // An inactive or disabled source just returns here, where Unity logs a warning that a
            // disabled audio source cannot play; volume is also used unclamped, while Unity keeps
            // it between 0 and 1.
            if (clip == null || !isActiveAndEnabled) return;
            playing = true;
            position = 0f;
            Record(clip, volume, loop);
        }

        public void Stop() { playing = false; position = 0f; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null || !isActiveAndEnabled) return;
            Record(clip, volume * volumeScale, false);
        }

        void Record(AudioClip c, float vol, bool looping)
        {
            played.Add(c.name);
            Engine.log?.Invoke("[audio] play " + c.name + " (obj: " + gameObject.name + ", volume "
                + vol.ToString("0.##", CultureInfo.InvariantCulture) + (looping ? ", loop" : "") + ")");
        }

        internal override void EngineEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        internal override void EngineDisable() { playing = false; position = 0f; }

        internal override void EngineUpdate()
        {
            if (!playing || clip == null) return;
            position += Time.unscaledDeltaTime;
            if (position < clip.length) return;
            if (loop && clip.length > 0f) position %= clip.length;
            else { playing = false; position = 0f; }
        }
    }
}
