// Stand-in for the Unity engine's 2D physics: bodies move by their velocity (no gravity), boxes
// touch by overlap, solid colliders stop a body that moves into them, and the scripts get
// OnCollisionEnter2D, OnTriggerEnter2D and OnTriggerStay2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box of size times the absolute local scale, centred on the object.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal float Half(int axis) => size[axis] * Math.Abs(transform.localScale[axis]) / 2;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        /// <summary>Whether the boxes overlap by more than -slack on both axes.</summary>
        static bool Meet(BoxCollider2D a, BoxCollider2D b, float slack) => Enumerable.Range(0, 2).All(axis =>
            Math.Abs(a.transform.position[axis] - b.transform.position[axis]) < a.Half(axis) + b.Half(axis) + slack);

        static bool CanTouch(BoxCollider2D a, BoxCollider2D b) => a.gameObject != b.gameObject
            && !ignored.Contains((a.gameObject.layer, b.gameObject.layer))
            && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>());

        internal static void Step()
        {
            var colliders = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToList();
            // A kinematic body is not moved at all here, unlike Unity, which still moves kinematic
            // bodies by their velocity.
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => !b.isKinematic))
            {
                var own = body.GetComponent<BoxCollider2D>();
                bool solid = own != null && own.enabled && !own.isTrigger;
                for (int axis = 0; axis < 2; axis++)
                {
                    float move = body.velocity[axis] * Time.deltaTime;
                    if (move == 0) continue;
                    var p = body.transform.position;
                    p[axis] += move;
                    body.transform.position = p;
                    if (!solid) continue;
                    foreach (var wall in colliders.Where(c => !c.isTrigger && CanTouch(own, c) && Meet(own, c, -1e-4f)))
                    {
                        p = body.transform.position;
                        p[axis] = wall.transform.position[axis] - Math.Sign(move) * (own.Half(axis) + wall.Half(axis));
                        body.transform.position = p;
                        var v = body.velocity;
                        v[axis] = 0;
                        body.velocity = v;
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (!a.enabled || !b.enabled || !CanTouch(a, b) || !Meet(a, b, 1e-3f)) continue;
                    now.Add((a, b));
                    bool isNew = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (isNew) { a.gameObject.Send("OnTriggerEnter2D", b); b.gameObject.Send("OnTriggerEnter2D", a); }
                        a.gameObject.Send("OnTriggerStay2D", b);
                        b.gameObject.Send("OnTriggerStay2D", a);
                    }
                    else if (isNew)
                    {
                        // The Collision2D carries only the other object, with no contacts or
                        // relative velocity as Unity gives.
                        a.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        b.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            // Pairs that stop touching are just dropped, so no OnTriggerExit2D or
            // OnCollisionExit2D is ever sent, unlike Unity.
            touching = now;
        }
    }
}
