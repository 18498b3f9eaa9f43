// Stands in for the Unity engine, written from this project's calls: the built-in components, UI,
// scenes and the grayscale image effect. Nothing is drawn and nothing is heard: each component only
// keeps its state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>
        /// Orthographic, for a 1280 x 720 screen centred on the camera, with orthographicSize world
        /// units from the centre to the top edge.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 centre = transform.position;
            float unitsPerPixel = orthographicSize / 360f;
            return new Vector3(centre.x + (p.x - 640) * unitsPerPixel, centre.y + (p.y - 360) * unitsPerPixel, centre.z + p.z);
        }
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = Color.white;
    }

    /// <summary>
    /// Keeps its parameters only; there are no animation clips.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        // (host) Reads a bool or a trigger back.
        public bool GetBool(string name)
        {
            bool value;
            parameters.TryGetValue(name, out value);
            return value;
        }
    }

    /// <summary>
    /// Keeps its state only; there is no sound output.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class ParticleSystem : Component
    {
        // (host)
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        // (host)
        public float radius = 0.5f;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        // No pointer is drawn.
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        // (host) The builder that makes the scene of that index.
        public static void AddScene(int sceneBuildIndex, Action build)
        {
            builders[sceneBuildIndex] = build;
        }

        /// <summary>
        /// Every live object leaves the scene, and the scene is built anew.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            builders[sceneBuildIndex]();
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    using UnityEngine;

    /// <summary>
    /// Draws no image effect; it keeps its ramp offset and enabled state.
    /// </summary>
    public class Grayscale : MonoBehaviour
    {
        public float rampOffset;
    }
}
