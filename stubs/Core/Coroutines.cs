// Stand-in for Unity's coroutines and Invoke, used to run the game's scripts off the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    internal static class Scheduler
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public long frame;
            public double wakeAt;
            public bool done;
        }

        struct Pending { public MonoBehaviour target; public string method; public double due; public long seq; }

        struct Answer { public Action action; public long frame; public double due; }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Answer> answers = new List<Answer>();
        static long seq;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator it)
        {
            Routine r = new Routine { owner = owner, it = it };
            if (it == null) return null;
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.it.MoveNext()) { r.done = true; return; }
            }
            catch
            {
                r.done = true;
                throw;
            }
            r.frame = Time.frames + 1;
            // Any yielded value other than WaitForSeconds resumes on the next frame here, unlike
            // Unity, where yielding a Coroutine waits until that coroutine finishes.
            r.wakeAt = r.it.Current is WaitForSeconds w ? Time.timeD + w.seconds : 0;
        }

        // Yield null resumes the next frame, WaitForSeconds after its scaled time; both
        // stall while timeScale is 0. A coroutine ends with its object destroyed or deactivated.
        internal static void RunCoroutines()
        {
            StopInactive();
            // In this stub a yield null also waits while timeScale is 0, unlike Unity, where only
            // WaitForSeconds stalls and yield null still resumes every frame.
            if (Time.timeScale != 0f)
                foreach (Routine r in routines.ToArray())
                {
                    if (r.done) continue;
                    if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.done = true; continue; }
                    if (Time.frames >= r.frame && Time.timeD + 1e-6 >= r.wakeAt) Advance(r);
                }
            routines.RemoveAll(r => r.done);
        }

        internal static void StopInactive()
        {
            foreach (Routine r in routines)
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) r.done = true;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float seconds)
        {
            invokes.Add(new Pending { target = target, method = method, due = Time.timeD + seconds, seq = seq++ });
        }

        internal static void RunInvokes()
        {
            double now = Time.timeD + 1e-6;
            List<Pending> due = invokes.FindAll(p => p.due <= now);
            invokes.RemoveAll(p => p.due <= now);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (Pending p in due)
                if (!p.target.destroyed) Messages.Call(p.target, p.method);
        }

        // A plugin's answer, handed back to the game on a later frame (and no sooner than the given
        // unscaled seconds), as the plugin's own Update does, whatever the timeScale.
        internal static void AddAnswer(Action action, double unscaledSeconds = 0)
        {
            answers.Add(new Answer { action = action, frame = Time.frames + 1, due = Time.unscaledTimeD + unscaledSeconds });
        }

        internal static void RunAnswers()
        {
            double now = Time.unscaledTimeD + 1e-6;
            List<Answer> due = answers.FindAll(a => Time.frames >= a.frame && a.due <= now);
            answers.RemoveAll(a => Time.frames >= a.frame && a.due <= now);
            foreach (Answer a in due)
                a.action();
        }

        internal static void Reset()
        {
            routines.Clear();
            invokes.Clear();
            answers.Clear();
            seq = 0;
        }
    }
}
