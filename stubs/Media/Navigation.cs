// Stand-in for Unity's navigation (NavMeshAgent, NavMesh), used to run the game's scripts off the
// engine: all ground is walkable but obstacles, and paths are straight lines; the host marks named
// areas as boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 destinationPoint;
        bool stopped;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; set; }

        // Setting it makes a straight path from the agent's position to the point, put on the
        // ground at the agent's own height as Unity puts it on the navigation mesh.
        public Vector3 destination
        {
            get => destinationPoint;
            set
            {
                destinationPoint = new Vector3(value.x, transform.position.y, value.z);
                hasPath = true;
                stopped = false;
            }
        }

        public Vector3 desiredVelocity => hasPath ? (destinationPoint - transform.position).normalized * speed : Vector3.zero;

        public void ResetPath() { hasPath = false; }

        public bool SetPath(NavMeshPath path)
        {
            if (path.corners.Length == 0) return false;
            destination = path.corners[path.corners.Length - 1];
            return true;
        }

        // Unity's old Stop: the agent stands until it gets a new destination or path.
        public void Stop() { stopped = true; }

        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
        {
            hit = new NavMeshHit { mask = 1 << NavMesh.AreaAt(transform.position) };
            return false;
        }

        // Called by the frame: each enabled agent on an active object with a path, not stopped,
        // moves toward the path's end by speed x deltaTime and drops the path on arrival, or where
        // an obstacle stands in its way.
        internal static void StepAgents()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>())
                {
                    if (!agent.enabled || !agent.hasPath || agent.stopped) continue;
                    Vector3 from = agent.transform.position;
                    Vector3 toDestination = agent.destinationPoint - from;
                    float step = agent.speed * Time.deltaTime;
                    bool arrives = toDestination.magnitude <= step;
                    agent.transform.position = NavMeshObstacle.Edge(from, arrives ? agent.destinationPoint : from + toDestination.normalized * step, out bool blocked);
                    if (arrives || blocked) agent.hasPath = false;
                }
            }
        }
    }

    // A carving obstacle: a box in its object's space (rotation ignored) that no agent walks into
    // while its top stands above the agent's feet.
    public class NavMeshObstacle : Behaviour
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        // How far short of an obstacle's side an agent stops, so that it stands outside the box.
        const float Margin = 0.01f;

        // Where a move from one point toward the next ends: at the next point, or short of the
        // first obstacle it would walk into. An agent already inside a box walks out freely.
        internal static Vector3 Edge(Vector3 from, Vector3 next, out bool blocked)
        {
            Vector3 move = next - from;
            float first = float.MaxValue;
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (NavMeshObstacle o in go.GetComponents<NavMeshObstacle>())
                {
                    if (!o.enabled) continue;
                    Vector3 c = o.transform.position + o.center, h = o.size * 0.5f;
                    if (c.y + h.y <= from.y) continue;
                    if (Math.Abs(from.x - c.x) < h.x && Math.Abs(from.z - c.z) < h.z) continue;
                    float enter = 0f, exit = 1f;
                    if (!Slab(from.x, move.x, c.x - h.x, c.x + h.x, ref enter, ref exit)) continue;
                    if (!Slab(from.z, move.z, c.z - h.z, c.z + h.z, ref enter, ref exit)) continue;
                    if (enter < exit) first = Math.Min(first, enter);
                }
            }
            blocked = first != float.MaxValue;
            if (!blocked) return next;
            return from + move * Math.Max(0f, first - Margin / move.magnitude);
        }

        // Narrows the part [enter, exit] of the move that lies between min and max on one axis;
        // false when no part does.
        static bool Slab(float start, float delta, float min, float max, ref float enter, ref float exit)
        {
            if (delta == 0f) return start > min && start < max;
            float a = (min - start) / delta, b = (max - start) / delta;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter < exit;
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public struct NavMeshHit
    {
        public int mask { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        static readonly Dictionary<string, int> areaIndex = new Dictionary<string, int>();
        static readonly List<(int area, Vector3 min, Vector3 max)> areaBoxes = new List<(int, Vector3, Vector3)>();

        static NavMesh()
        {
            EngineLoop.Resetting += () => { areaIndex.Clear(); areaBoxes.Clear(); };
        }

        public static int GetAreaFromName(string areaName)
        {
            if (areaName == "Walkable") return 0;
            return areaIndex.TryGetValue(areaName, out int i) ? i : -1;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }

        // Host: marks a box of ground as the named area (one index per name, from 3 upward) and
        // returns its index. Ground outside every box is area 0.
        public static int AddArea(string name, Vector3 center, Vector3 size)
        {
            if (!areaIndex.TryGetValue(name, out int index))
                areaIndex[name] = index = 3 + areaIndex.Count;
            Vector3 h = size * 0.5f;
            areaBoxes.Add((index, center - h, center + h));
            return index;
        }

        // Called by a scene load: the marked areas belonged to the scene that is left.
        internal static void ClearAreas() { areaBoxes.Clear(); }

        // The area under a point: the first box whose x and z span hold it.
        internal static int AreaAt(Vector3 p)
        {
            foreach (var (area, min, max) in areaBoxes)
                if (p.x >= min.x && p.x <= max.x && p.z >= min.z && p.z <= max.z) return area;
            return 0;
        }
    }
}
