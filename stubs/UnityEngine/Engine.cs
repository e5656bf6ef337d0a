// Stand-in for the Unity engine: the player loop that the host steps one frame at a time, with plain box physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<Action> scenes = new List<Action>();
        public static bool quit;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private const float Touch = 0.001f;

        public static List<GameObject> Shown()
        {
            var shown = new List<GameObject>();
            foreach (var root in roots.ToList())
            {
                AddShown(root, shown);
            }
            return shown;
        }

        private static void AddShown(GameObject obj, List<GameObject> shown)
        {
            if (obj.activeSelf)
            {
                shown.Add(obj);
                foreach (var child in obj.transform.children)
                {
                    AddShown(child.gameObject, shown);
                }
            }
        }

        public static void Frame()
        {
            var components = Shown().SelectMany(obj => obj.components).ToList();
            var scripts = components.OfType<MonoBehaviour>().ToList();
            // Awake and Start run here on the first frame an object is shown, not during
            // Instantiate as Unity's Awake does. Start also runs on a disabled script, which Unity
            // skips until the script is enabled.
            foreach (var script in scripts.Where(script => !script.awoken))
            {
                script.awoken = true;
                script.Send("Awake");
            }
            foreach (var script in scripts.Where(script => !script.started))
            {
                script.started = true;
                script.Send("Start");
            }
            Physics(components);
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (var script in scripts)
                {
                    if (script.enabled && script.gameObject.activeInHierarchy)
                    {
                        script.Send(message);
                    }
                }
            }
            // Destroyed objects leave the tree at the end of the frame without the OnDestroy
            // message Unity sends.
            foreach (var obj in destroyed)
            {
                if (obj.transform.parent)
                {
                    obj.transform.parent.children.Remove(obj.transform);
                }
                roots.Remove(obj);
                obj.removed = true;
            }
            destroyed.Clear();
            Time.time += Time.deltaTime;
        }

        private static void Physics(List<Component> components)
        {
            float dt = Time.deltaTime;
            var boxes = components.OfType<BoxCollider2D>().Where(box => box.enabled).ToList();
            var ground = boxes.Where(box => !box.isTrigger && !box.GetComponent<Rigidbody2D>()).ToList();
            foreach (var body in components.OfType<Rigidbody2D>())
            {
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                bool solid = box && box.enabled && !box.isTrigger;
                if (solid && body.velocity.y <= 0 && ground.Any(floor => Rests(box, floor)))
                {
                    body.velocity.y = 0;
                }
                else
                {
                    body.velocity.y -= 9.81f * body.gravityScale * dt;
                }
                float slow = 1 / (1 + body.drag * dt);
                body.velocity = new Vector2(body.velocity.x * slow, body.velocity.y * slow);
                // Bodies are never blocked sideways; only a falling solid body landing on a ground
                // box is corrected, unlike Unity's solver.
                body.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0);
                BoxCollider2D landing = solid && body.velocity.y < 0 ? ground.FirstOrDefault(floor => Touching(box, floor)) : null;
                if (landing)
                {
                    Vector3 position = body.transform.position;
                    body.transform.position = new Vector3(position.x, Center(landing).y + (landing.size.y + box.size.y) / 2 - box.offset.y, position.z);
                    body.velocity = Vector2.zero;
                }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Any two touching enabled boxes with different roots raise contacts, even
                    // with no Rigidbody2D on either, which Unity requires.
                    if (Root(boxes[i]) != Root(boxes[j]) && Touching(boxes[i], boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                        if (!touching.Contains((boxes[i], boxes[j])))
                        {
                            Contact(boxes[i], boxes[j], "Enter");
                        }
                    }
                }
            }
            foreach (var pair in touching.Where(pair => !now.Contains(pair)).ToList())
            {
                Contact(pair.Item1, pair.Item2, "Exit");
            }
            touching = now;
        }

        private static void Contact(BoxCollider2D a, BoxCollider2D b, string kind)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self.gameObject.activeInHierarchy)
                {
                    self.gameObject.SendMessage(trigger ? "OnTrigger" + kind + "2D" : "OnCollision" + kind + "2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
                }
            }
        }

        private static GameObject Root(Component component)
        {
            Transform top = component.transform;
            while (top.parent)
            {
                top = top.parent;
            }
            return top.gameObject;
        }

        private static Vector2 Center(BoxCollider2D box)
        {
            Vector3 position = box.transform.position;
            return new Vector2(position.x + box.offset.x, position.y + box.offset.y);
        }

        private static bool Touching(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ca = Center(a), cb = Center(b);
            return Math.Abs(ca.x - cb.x) <= (a.size.x + b.size.x) / 2 + Touch && Math.Abs(ca.y - cb.y) <= (a.size.y + b.size.y) / 2 + Touch;
        }

        private static bool Rests(BoxCollider2D box, BoxCollider2D floor)
        {
            Vector2 cb = Center(box), cf = Center(floor);
            return Math.Abs(cb.x - cf.x) < (box.size.x + floor.size.x) / 2 && Math.Abs(cb.y - box.size.y / 2 - (cf.y + floor.size.y / 2)) <= Touch;
        }
    }
}
