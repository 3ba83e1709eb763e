// Stand-in of the Unity engine: Camera, Ray, RaycastHit, Physics and colliders, enough for picking.
// A collider is a plain box, axis-aligned in world space: its object's world position plus its
// center scaled, its size times the object's scale; the object's rotation is ignored.
using System;

namespace UnityEngine
{
    public class Camera : Component
    {
        public bool orthographic;
        public float orthographicSize = 5f;    // half the view height
        public float fieldOfView = 60f;        // vertical, in degrees
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        // The first camera of the scene tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // From the near plane through a screen point (pixels, origin bottom-left).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float h = HalfHeight(nearClipPlane);
            float w = h * Screen.width / Screen.height;
            Vector3 local = new Vector3((2f * position.x / Screen.width - 1f) * w, (2f * position.y / Screen.height - 1f) * h, nearClipPlane);
            Quaternion r = transform.rotation;
            Vector3 direction = orthographic ? new Vector3(0f, 0f, 1f) : local;
            return new Ray(transform.position + r * local, r * direction);
        }

        // For the host: the screen point (pixels, origin bottom-left) a world point is seen at; z is
        // its depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z);
            float w = h * Screen.width / Screen.height;
            return new Vector3((p.x / w + 1f) * 0.5f * Screen.width, (p.y / h + 1f) * 0.5f * Screen.height, p.z);
        }

        // Half the view height at a depth.
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }
    }

    public struct Ray
    {
        internal Vector3 origin;
        internal Vector3 direction;

        internal Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1f / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest collider the ray enters.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (GameObject go in EngineHost.objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider collider && collider.Box(out Vector3 center, out Vector3 size)
                        && Enter(ray, center, size, out float distance) && distance < nearest)
                    {
                        nearest = distance;
                        hitInfo.collider = collider;
                    }
                }
            }
            return hitInfo.collider != null;
        }

        // Where the ray enters the box, by the slab method; false if it misses or starts inside.
        static bool Enter(Ray ray, Vector3 center, Vector3 size, out float distance)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { center.x, center.y, center.z };
            float[] s = { size.x, size.y, size.z };
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float min = c[i] - s[i] / 2f;
                float max = c[i] + s[i] / 2f;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min || o[i] > max)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min - o[i]) / d[i];
                float t2 = (max - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near >= 0f && near <= far;
        }
    }

    public class Collider : Component
    {
        // The world box, from a box in the object's own space.
        internal virtual bool Box(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            return false;
        }

        internal bool WorldBox(Vector3 localCenter, Vector3 localSize, out Vector3 center, out Vector3 size)
        {
            Vector3 scale = transform.lossyScale;
            center = transform.position + Vector3.Scale(localCenter, scale);
            size = Vector3.Scale(localSize, scale);
            size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z));
            return true;
        }
    }

    // For the host's squares and pieces.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override bool Box(out Vector3 center, out Vector3 size)
        {
            return WorldBox(this.center, this.size, out center, out size);
        }
    }

    // Its box is sharedMesh.bounds.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool Box(out Vector3 center, out Vector3 size)
        {
            if (sharedMesh == null)
            {
                center = Vector3.zero;
                size = Vector3.zero;
                return false;
            }
            return WorldBox(sharedMesh.bounds.center, sharedMesh.bounds.size, out center, out size);
        }
    }
}
