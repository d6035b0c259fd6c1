// Stand-in for Unity's physics, plainly: axis-aligned boxes (no rotation), bodies that move by their
// velocity under gravity, are pushed out of solid boxes, and get trigger enter and exit messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 Min => transform.position + center - size * 0.5f;
        internal Vector3 Max => transform.position + center + size * 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly Dictionary<Rigidbody, List<BoxCollider>> touching = new Dictionary<Rigidbody, List<BoxCollider>>();
        const float Skin = 1e-4f;

        internal static void Step(float deltaTime)
        {
            List<BoxCollider> boxes = Host.Live().OfType<BoxCollider>().ToList();
            foreach (Rigidbody body in Host.Live().OfType<Rigidbody>())
            {
                if (!body.gameObject.activeInHierarchy)
                    continue;
                BoxCollider box = body.GetComponent<BoxCollider>();
                if (body.useGravity)
                    body.velocity += gravity * deltaTime;
                // One axis at a time, so a body slides along a floor or wall it is pushed out of.
                for (int axis = 0; axis < 3; axis++)
                {
                    float speed = body.velocity[axis];
                    Vector3 position = body.transform.position;
                    position[axis] += speed * deltaTime;
                    body.transform.position = position;
                    if (box == null || speed == 0)
                        continue;
                    // Only boxes without a Rigidbody stop a moving body in this stub; in Unity,
                    // bodies also collide with each other.
                    foreach (BoxCollider solid in boxes.Where(b => !b.isTrigger && b.GetComponent<Rigidbody>() == null && Overlap(box, b)))
                    {
                        position[axis] += speed > 0 ? solid.Min[axis] - box.Max[axis] : solid.Max[axis] - box.Min[axis];
                        body.transform.position = position;
                        Vector3 velocity = body.velocity;
                        velocity[axis] = 0;
                        body.velocity = velocity;
                    }
                }
                if (box == null)
                    continue;
                List<BoxCollider> now = boxes.Where(b => b.isTrigger && b.gameObject != body.gameObject && Overlap(box, b)).ToList();
                touching.TryGetValue(body, out List<BoxCollider> before);
                touching[body] = now;
                foreach (BoxCollider trigger in now.Except(before ?? new List<BoxCollider>()))
                {
                    Host.SendMessage(body.gameObject, "OnTriggerEnter", trigger);
                    Host.SendMessage(trigger.gameObject, "OnTriggerEnter", box);
                }
                foreach (BoxCollider trigger in (before ?? now).Except(now).Where(t => t.gameObject.activeInHierarchy))
                {
                    Host.SendMessage(body.gameObject, "OnTriggerExit", trigger);
                    Host.SendMessage(trigger.gameObject, "OnTriggerExit", box);
                }
            }
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            for (int axis = 0; axis < 3; axis++)
            {
                if (aMin[axis] >= bMax[axis] - Skin || aMax[axis] <= bMin[axis] + Skin)
                    return false;
            }
            return true;
        }

        /// <summary>True when the ray meets a solid box on a layer of the mask; a box holding the origin is not met.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Host.Live().OfType<BoxCollider>())
            {
                if (box.isTrigger || (layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;
                Vector3 min = box.Min, max = box.Max;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    inside &= origin[axis] > min[axis] && origin[axis] < max[axis];
                    if (d[axis] == 0)
                    {
                        if (origin[axis] < min[axis] || origin[axis] > max[axis])
                            far = -1;
                        continue;
                    }
                    float t1 = (min[axis] - origin[axis]) / d[axis], t2 = (max[axis] - origin[axis]) / d[axis];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far && !inside)
                    return true;
            }
            return false;
        }
    }
}
