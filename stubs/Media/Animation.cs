// Stand-in for Unity's Animator, Animation, ParticleSystem, Light, SpriteRenderer, TextMesh and
// Rigidbody, used to run the game's scripts off the engine: plain state, nothing is drawn or
// simulated. An Animator plays the clips the host attaches to it: their events, and their moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    // Host: a clip of the given length, once or looping, with events (a message sent to the
    // animator's object at a time in the clip, as Unity's animation events do) and, where the clip
    // moves its object, the object's local position at times in it (straight between them).
    public class AnimationClip : Object
    {
        internal readonly List<(float time, string functionName)> events = new List<(float, string)>();
        readonly List<(float time, Vector3 position)> positions = new List<(float, Vector3)>();

        public AnimationClip(float length, bool loop = false)
        {
            this.length = length;
            isLooping = loop;
        }

        public float length { get; }
        public bool isLooping { get; }

        public AnimationClip Event(float time, string functionName)
        {
            events.Add((time, functionName));
            return this;
        }

        public AnimationClip Position(float time, Vector3 localPosition)
        {
            positions.Add((time, localPosition));
            return this;
        }

        internal bool moves => positions.Count > 0;

        internal Vector3 PositionAt(float t)
        {
            int i = 0;
            while (i < positions.Count - 1 && positions[i + 1].time <= t) i++;
            if (i == positions.Count - 1 || t <= positions[i].time) return positions[i].position;
            var (t0, p0) = positions[i];
            var (t1, p1) = positions[i + 1];
            return p0 + (p1 - p0) * ((t - t0) / (t1 - t0));
        }
    }

    public class Animator : Behaviour
    {
        sealed class Attached
        {
            public AnimationClip clip;
            public string parameter;
            public int? value;
            public bool holding;
        }

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly List<Attached> clips = new List<Attached>();
        Attached playing;
        float clipTime;

        public float speed { get; set; } = 1f;
        public Vector3 deltaPosition => Vector3.zero;
        public AnimatorUpdateMode updateMode { get; set; }

        // A trigger reads true through GetBool once set; each time it is set, its clip starts over.
        public void SetTrigger(string name)
        {
            bools[name] = true;
            Attached clip = clips.Find(c => c.value == null && c.parameter == name);
            if (clip != null) Play(clip);
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;

        // Stops the clip that is playing, leaving its object where the clip has put it.
        public void Stop() { playing = null; }

        // Host: attaches a clip that plays each time the trigger is set.
        public void AddClip(string trigger, AnimationClip clip)
        {
            clips.Add(new Attached { clip = clip, parameter = trigger });
        }

        // Host: attaches a clip that starts when the integer parameter takes the value (an unset
        // parameter holds 0 from the start) and plays while it holds it.
        public void AddClip(string parameter, int value, AnimationClip clip)
        {
            clips.Add(new Attached { clip = clip, parameter = parameter, value = value });
        }

        void Play(Attached clip)
        {
            playing = clip;
            clipTime = 0f;
        }

        // Called by the frame: advances the playing clip by the frame's time (unscaled in
        // UnscaledTime mode) x speed, sending the events passed and moving the object.
        internal void Advance()
        {
            foreach (Attached c in clips)
            {
                if (c.value == null) continue;
                bool holds = GetInteger(c.parameter) == c.value;
                if (holds && !c.holding) Play(c);
                else if (!holds && playing == c) playing = null;
                c.holding = holds;
            }
            Attached now = playing;
            if (now == null) return;
            AnimationClip clip = now.clip;
            float from = clipTime;
            clipTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            bool ended = false;
            if (clip.isLooping && clip.length > 0f)
                while (clipTime >= clip.length && playing == now)
                {
                    Fire(clip, from, clip.length, false);
                    clipTime -= clip.length;
                    from = 0f;
                }
            else if (clipTime >= clip.length)
            {
                clipTime = clip.length;
                ended = true;
            }
            if (playing != now) return;
            if (clip.moves) transform.localPosition = clip.PositionAt(clipTime);
            Fire(clip, from, clipTime, ended);
            if (ended && playing == now) playing = null;
        }

        // Sends the events from the given time up to the other (included at the clip's end).
        void Fire(AnimationClip clip, float from, float to, bool end)
        {
            foreach (var (time, functionName) in clip.events.ToArray())
                if (time >= from && (time < to || end && time <= to) && !destroyed)
                    gameObject.SendMessage(functionName);
        }
    }

    public class Animation : Behaviour
    {
        string playing;

        public void CrossFade(string animation) { playing = animation; }
        public bool IsPlaying(string name) => playing == name;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Simulate(float t) { }
    }

    public class Light : Behaviour { }

    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }
}
