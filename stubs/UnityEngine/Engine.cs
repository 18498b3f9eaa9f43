// Stands in for the Unity engine, written from this project's calls: time, input and the frame
// loop that the host runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { P, Escape, M }

    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool buttonHeld;

        public static float GetAxisRaw(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && buttonHeld;
        }

        /// <summary>
        /// True only during the one frame after the key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // (host) Presses a key for the next frame.
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        // (host) Holds an axis at a value until told otherwise.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // (host) Holds or releases the left mouse button.
        public static void SetMouseButton(bool held)
        {
            buttonHeld = held;
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    /// <summary>
    /// (host) The scene's objects and the frame loop, in Unity's order: time, Start, physics with
    /// OnTriggerEnter2D, Update, due Invokes, LateUpdate.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        // Seconds of scaled time since the process began; Invoke counts on it.
        internal static float clock;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Call
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        /// <summary>
        /// Runs one frame of the given real seconds.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            Input.NextFrame();
            // Objects made or activated during this frame take part from the next.
            GameObject[] taking = objects.Where(o => o.activeInHierarchy).ToArray();
            foreach (MonoBehaviour b in Behaviours(taking))
            {
                if (b.started || !b.enabled) continue;
                b.started = true;
                Send(b, "Start");
            }
            Physics(taking);
            foreach (MonoBehaviour b in Behaviours(taking))
                Send(b, "Update");
            foreach (Call call in invokes.Where(c => c.due <= clock).ToArray())
            {
                invokes.Remove(call);
                Send(call.target, call.method, true);
            }
            foreach (MonoBehaviour b in Behaviours(taking))
                Send(b, "LateUpdate");
        }

        // Every object leaves the scene.
        internal static void Clear()
        {
            foreach (GameObject obj in objects)
                obj.live = false;
            objects.Clear();
            invokes.Clear();
            touching.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject[] taking)
        {
            return taking.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Physics(GameObject[] taking)
        {
            foreach (Rigidbody2D body in taking.SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                if (body.simulated)
                    body.transform.position = body.transform.position + (Vector3)body.velocity * Time.deltaTime;
            }
            CircleCollider2D[] colliders = taking.SelectMany(o => o.components.OfType<CircleCollider2D>())
                .Where(c => c.enabled && (c.GetComponent<Rigidbody2D>() == null || c.GetComponent<Rigidbody2D>().simulated)).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>())
                        Send(m, "OnTriggerEnter2D", false, b);
                    foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>())
                        Send(m, "OnTriggerEnter2D", false, a);
                }
            }
            touching = now;
        }

        // Centres nearer than the sum of the radii, each times its object's largest scale.
        static bool Overlap(CircleCollider2D a, CircleCollider2D b)
        {
            Vector3 apart = a.transform.position - b.transform.position;
            apart.z = 0;
            return apart.magnitude < a.radius * Largest(a.transform.localScale) + b.radius * Largest(b.transform.localScale);
        }

        static float Largest(Vector3 scale)
        {
            return Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }

        // Sends a message by name, private or public, to an enabled behaviour of a live object
        // active in the hierarchy; an Invoke reaches it whatever its state.
        static void Send(MonoBehaviour b, string name, bool always = false, params object[] args)
        {
            if (!always && (!b.enabled || !b.gameObject.live || !b.gameObject.activeInHierarchy)) return;
            MethodInfo method;
            if (!methods.TryGetValue((b.GetType(), name), out method))
            {
                method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(b.GetType(), name)] = method;
            }
            if (method != null)
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
