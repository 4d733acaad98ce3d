// Stand-in for Unity's Camera, used to run the game's scripts off the engine: a perspective
// camera at its transform (looking along its +Z, screen y up), nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled Camera on an active object tagged "MainCamera", looked up at each read.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.all)
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c.enabled) return c;
                }
                return null;
            }
        }

        float TanHalfFov => MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = TanHalfFov;
            return new Vector3(0.5f + 0.5f * p.x / (p.z * t * aspect), 0.5f + 0.5f * p.y / (p.z * t), p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float t = TanHalfFov, z = position.z;
            Vector3 p = new Vector3((position.x - 0.5f) * 2f * z * t * aspect, (position.y - 0.5f) * 2f * z * t, z);
            return transform.position + transform.rotation * p;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float t = TanHalfFov;
            Vector3 d = new Vector3((position.x / Screen.width - 0.5f) * 2f * t * aspect, (position.y / Screen.height - 0.5f) * 2f * t, 1f);
            return new Ray(transform.position, transform.rotation * d);
        }

        // Host: where a world point shows on the screen, in pixels (z = depth along the view).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }
}
