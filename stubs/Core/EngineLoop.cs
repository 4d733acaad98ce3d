// Stand-in for Unity's player loop, used to run the game's scripts off the engine: the host steps frames.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        internal static event Action Resetting;

        public static void Step()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            Lifecycle.RunStarts();
            if (Time.timeScale != 0f) Physics.StepTriggers();
            Scheduler.RunAnswers();
            // No FixedUpdate is sent in this stub, unlike Unity, which calls FixedUpdate on
            // enabled scripts at its fixed timestep before Update.
            Lifecycle.SendToEnabled("Update");
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            NavMeshAgent.StepAgents();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Animator animator = go.GetComponent<Animator>();
                if (animator == null || !animator.enabled) continue;
                animator.Advance();
                Lifecycle.SendToEnabled(go, "OnAnimatorMove");
            }
            Lifecycle.SendToEnabled("LateUpdate");
            Lifecycle.SendToEnabled("OnGUI");
            Object.RunPendingDestroys();
            SceneManager.LoadPending();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            GameObject.all.Clear();
            Lifecycle.held.Clear();
            Object.ResetObjects();
            Scheduler.Reset();
            SceneManager.ResetScenes();
            Time.ResetTime();
            Input.ResetInput();
            PlayerPrefs.ResetPrefs();
            Screen.width = 1080;
            Screen.height = 1920;
            Resetting?.Invoke();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in GameObject.all.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed) Messages.Send(c, "OnApplicationPause", paused);
        }
    }

    // Awake / OnEnable / Start, and the per-frame messages.
    internal static class Lifecycle
    {
        // Components added while a scene is being built: woken, in order, once the build ends.
        internal static readonly List<Component> held = new List<Component>();

        static bool Enabled(Component c) { return !(c is Behaviour b) || b.enabled; }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Messages.Call(c, "Awake");
            if (!c.destroyed && Enabled(c) && c.gameObject.activeInHierarchy) Messages.Call(c, "OnEnable");
        }

        internal static void ReleaseHeld()
        {
            Component[] list = held.ToArray();
            held.Clear();
            foreach (Component c in list)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || go.destroyed || !go.activeInHierarchy) continue;
                if (!c.awoken)
                {
                    if (!SceneManager.building) Wake(c);
                    else if (!held.Contains(c)) held.Add(c);
                }
                else if (Enabled(c)) Messages.Call(c, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (!child.destroyed && child.gameObject.activeSelf) Activated(child.gameObject);
        }

        /// <summary>
        /// Deactivating sends no OnDisable in this stub, unlike Unity, which calls it on each
        /// enabled component of an object that becomes inactive; here only the coroutines of
        /// inactive owners are stopped.
        /// </summary>
        internal static void Deactivated(GameObject go) { Scheduler.StopInactive(); }

        internal static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (GameObject go in GameObject.all.ToArray())
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c.started || !c.awoken || c.destroyed || !Enabled(c) || !go.activeInHierarchy) continue;
                        c.started = true;
                        any = true;
                        Messages.Call(c, "Start");
                    }
            }
        }

        internal static void SendToEnabled(string message)
        {
            foreach (GameObject go in GameObject.all.ToArray()) SendToEnabled(go, message);
        }

        internal static void SendToEnabled(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
                if (c.started && !c.destroyed && Enabled(c) && go.activeInHierarchy) Messages.Call(c, message);
        }
    }
}
