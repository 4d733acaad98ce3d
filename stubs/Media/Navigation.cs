// Stand-in for Unity's navigation (NavMeshAgent, NavMesh), used to run the game's scripts off the
// engine: all ground is walkable and paths are straight lines; the host marks named areas as boxes.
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
        // moves toward the path's end by speed x deltaTime and drops the path on arrival.
        internal static void StepAgents()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>())
                {
                    if (!agent.enabled || !agent.hasPath || agent.stopped) continue;
                    Vector3 to = agent.destinationPoint - agent.transform.position;
                    float step = agent.speed * Time.deltaTime;
                    if (to.magnitude <= step)
                    {
                        agent.transform.position = agent.destinationPoint;
                        agent.hasPath = false;
                    }
                    else agent.transform.position = agent.transform.position + to.normalized * step;
                }
            }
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
