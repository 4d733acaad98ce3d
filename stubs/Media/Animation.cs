// Stand-in for Unity's Animator, Animation, ParticleSystem, Light, SpriteRenderer, TextMesh and
// Rigidbody, used to run the game's scripts off the engine: plain state, nothing is animated,
// drawn or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public float speed { get; set; } = 1f;
        public Vector3 deltaPosition => Vector3.zero;

        // A trigger reads true through GetBool once set.
        public void SetTrigger(string name) { bools[name] = true; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void Stop() { }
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
