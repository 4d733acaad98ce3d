// Stand-in for Unity's audio (AudioClip, AudioSource, AudioMixer), used to run the game's scripts
// off the engine: nothing is heard, a source only tracks whether it is playing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // length = data bytes / byte rate, from the WAV header.
        internal static AudioClip FromWavFile(string path)
        {
            byte[] b = File.ReadAllBytes(path);
            int byteRate = 0, dataSize = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
                else if (id == "data") dataSize = size;
                i += 8 + size + (size & 1);
            }
            return new AudioClip
            {
                name = Path.GetFileNameWithoutExtension(path),
                length = byteRate > 0 ? (float)dataSize / byteRate : 0f
            };
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime, playLength;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public void Play()
        {
            playing = clip != null;
            startTime = Time.unscaledTime;
            playLength = playing ? clip.length : 0f;
        }

        public void Stop() { playing = false; }
        /// <summary>
        /// Pause here drops the play position just as Stop does, so a later Play starts over; in
        /// Unity a paused source keeps its place and resumes from there.
        /// </summary>
        public void Pause() { playing = false; }

        public bool isPlaying => playing && (loop || Time.unscaledTime - startTime < playLength / pitch);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            // Any name is stored and true is returned; Unity returns false when the mixer exposes
            // no parameter by that name.
            return true;
        }

        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer mixer) { audioMixer = mixer; }

        public AudioMixer audioMixer { get; }
    }
}
