// Stand-in for the Unity engine, which can't be had here: the scene and the player loop, which the
// start and the tests drive one frame a call. Physics moves bodies and reports trigger entries;
// nothing blocks.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly HashSet<(BoxCollider, BoxCollider)> overlaps = new HashSet<(BoxCollider, BoxCollider)>();
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>Empties the scene, for a new one.</summary>
        public static void Reset()
        {
            scene.Clear();
            destroyQueue.Clear();
            overlaps.Clear();
            GUI.draws.Clear();
        }

        /// <summary>Takes a new object out of the scene, to be cloned by Instantiate.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            scene.Remove(gameObject);
            return gameObject;
        }

        /// <summary>
        /// One frame: Start where it hasn't run, Update, the physics step, OnGUI, then the
        /// destroys of the frame.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in scene)
                foreach (Component c in g.components)
                    if (c is MonoBehaviour b)
                        behaviours.Add(b);

            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Live(b))
                    Send(b, "Update");

            // The physics step and its trigger messages come after Update here; Unity runs physics
            // before Update in each frame.
            Physics();

            GUI.draws.Clear();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && Live(b))
                {
                    GUI.color = new Color(1, 1, 1, 1);
                    // OnGUI runs once a frame here; Unity calls it several times a frame, once for
                    // each GUI event such as layout and repaint.
                    Send(b, "OnGUI");
                }
            }

            foreach (Object o in destroyQueue)
            {
                if (o.destroyed)
                    continue;
                o.destroyed = true;
                if (o is GameObject g)
                {
                    scene.Remove(g);
                    foreach (Component c in g.components)
                        c.destroyed = true;
                }
                else
                {
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
            }
            destroyQueue.Clear();
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.activeSelf;
        }

        // Messages are found by name, private methods included.
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            (System.Type, string) key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Physics()
        {
            float dt = Time.deltaTime;
            List<GameObject> live = scene.FindAll(g => g.activeSelf && !g.destroyed);
            foreach (GameObject g in live)
            {
                Rigidbody body = g.GetComponent<Rigidbody>();
                if (body == null)
                    continue;
                // No gravity acts here, unlike Unity, where a Rigidbody uses gravity by default.
                body.transform.position = body.transform.position + body.velocity * dt;
                body.velocity = body.velocity * Mathf.Max(0, 1 - body.drag * dt);

                BoxCollider box = g.GetComponent<BoxCollider>();
                if (box == null)
                    continue;
                foreach (GameObject other in live)
                {
                    BoxCollider trigger = other.GetComponent<BoxCollider>();
                    if (other == g || trigger == null || !trigger.isTrigger)
                        continue;
                    // OnTriggerEnter goes only to the moving body's scripts here; Unity also sends
                    // it to the trigger's own object.
                    if (!Overlap(box, trigger))
                        overlaps.Remove((box, trigger));
                    else if (overlaps.Add((box, trigger)))
                        foreach (Component c in g.components.ToArray())
                            if (c is MonoBehaviour b && Live(b))
                                Send(b, "OnTriggerEnter", trigger);
                }
            }
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return System.Math.Abs(d.x) < (a.size.x + b.size.x) / 2
                && System.Math.Abs(d.y) < (a.size.y + b.size.y) / 2
                && System.Math.Abs(d.z) < (a.size.z + b.size.z) / 2;
        }
    }
}
