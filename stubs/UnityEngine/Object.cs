// Stands in for the Unity engine, written from this project's calls: objects, components and
// transforms. No scene file, no editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the whole object tree: names, tags, active states, transforms, and each component
        /// with its public field values.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return Copy(original, null);
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            Transform from = original.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component added = copy.Add(c.GetType());
                // Only public fields are copied, and references are copied as they stand. Unity
                // also copies serialized private fields, and it points references to objects
                // inside the copied tree at their copies; here they still point into the original.
                foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(added, field.GetValue(c));
            }
            foreach (Transform child in from.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// The first enabled component of type T on an object active in the scene.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject obj in Engine.objects)
            {
                if (!obj.activeInHierarchy) continue;
                foreach (T c in obj.components.OfType<T>())
                {
                    if (!(c is Behaviour) || (c as Behaviour).enabled)
                        return c;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        // False once the object has left the scene.
        internal bool live = true;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        internal Component Add(Type type)
        {
            // No Awake or OnEnable is sent when a component is created, and SetActive sends no
            // OnEnable or OnDisable, unlike Unity.
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object's components first, then its children's, depth-first; objects that are not
        /// active in the hierarchy are passed over.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
                Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Calls the named method once, after that many seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Engine.clock + time });
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Quaternion localRotation;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                // Setting parent keeps localPosition, so the world position moves with the new
                // parent. Unity's parent setter keeps the world position instead.
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.ToWorld(localPosition); }
            set { localPosition = parent == null ? value : parent.ToLocal(value); }
        }

        public Quaternion rotation
        {
            // World rotation here is the parent's Euler angles plus the local ones, wrapped. That
            // matches Unity only for turns about z.
            get { return parent == null ? localRotation : Quaternion.Euler(parent.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parent == null ? value : Quaternion.Euler(value.eulerAngles - parent.rotation.eulerAngles); }
        }

        /// <summary>
        /// Moves by v turned by this transform's own rotation.
        /// </summary>
        public void Translate(Vector3 v)
        {
            position = position + Turn(v, rotation.eulerAngles.z);
        }

        // A point given in this transform's space, in the world.
        Vector3 ToWorld(Vector3 p)
        {
            p = localPosition + Turn(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z), localRotation.eulerAngles.z);
            return parent == null ? p : parent.ToWorld(p);
        }

        // A world point, in this transform's space.
        Vector3 ToLocal(Vector3 p)
        {
            if (parent != null) p = parent.ToLocal(p);
            p = Turn(p - localPosition, -localRotation.eulerAngles.z);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        // Turns about z, in degrees.
        static Vector3 Turn(Vector3 v, float degrees)
        {
            float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);
            float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }
}
