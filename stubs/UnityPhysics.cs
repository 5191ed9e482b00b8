// Stand-in for the Unity engine's physics (UnityEngine): bodies fall and move, axis-aligned boxes
// meet and send OnTriggerEnter or OnCollisionEnter once per overlap, rays find the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

        // A 1280x720 screen, 64 pixels a unit, centred on the camera, looking along +z.
        public Ray ScreenPointToRay(Vector3 pos) {
            return new Ray(transform.position + new Vector3((pos.x - 640) / 64, (pos.y - 360) / 64, 0), new Vector3(0, 0, 1));
        }
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes() {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<BoxCollider>()).Where(b => b.enabled).ToList();
        }

        internal static void Step(float dt) {
            var bodies = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()).Where(r => !r.isKinematic).ToList();
            foreach (Rigidbody body in bodies) {
                body.velocity += new Vector3(0, -9.81f * dt, 0);
                body.position += body.velocity * dt;
            }
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (Rigidbody body in bodies) {
                BoxCollider a = body.GetComponent<BoxCollider>();
                if (a == null || !a.enabled) continue;
                foreach (BoxCollider b in boxes.Where(b => b != a && Overlap(a, b) && !now.Contains((b, a)))) {
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    if (a.isTrigger || b.isTrigger) {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    } else {
                        Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }

        static void Send(Collider to, string message, object arg) {
            foreach (MonoBehaviour b in to.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(b, message, arg);
        }

        static bool Overlap(BoxCollider a, BoxCollider b) {
            Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (BoxCollider box in Boxes()) {
                Vector3 min = box.transform.position - box.size * 0.5f, max = box.transform.position + box.size * 0.5f;
                float near = 0, far = float.MaxValue;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3; i++) {
                    if (d[i] == 0) {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best) {
                    best = near;
                    hitInfo.point = ray.origin + ray.direction * near;
                }
            }
            return best < float.MaxValue;
        }
    }
}
