// Stand-in for the rest of the Unity engine that the game calls: camera and screen, audio (logged,
// not heard), render settings, scene loading, the UI scrollbar, JsonUtility and attributes.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, where Unity reports the real display size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>One plain top-down orthographic projection: world x,z map to screen x,y.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                foreach (var g in Host.AllObjects())
                    if (g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        private float Scale => Screen.height / 2f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * Scale + Screen.width / 2f, (p.z - c.z) * Scale + Screen.height / 2f, c.y - p.y);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            var c = transform.position;
            return new Ray(new Vector3(c.x + (s.x - Screen.width / 2f) / Scale, c.y, c.z + (s.y - Screen.height / 2f) / Scale), Vector3.down);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing is heard, and isPlaying stays true until Pause even after a non-looping clip
        /// would end, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; Debug.Log("audio play " + clip?.name); }
        public void Pause() { isPlaying = false; Debug.Log("audio pause " + clip?.name); }
    }

    public static class RenderSettings
    {
        private static Color ambient = new Color(0.5f, 0.5f, 0.5f);
        public static Color ambientLight
        {
            get => ambient;
            set { ambient = value; Debug.Log("ambientLight " + value); }
        }
    }

    public class AsyncOperation
    {
        private readonly string scene;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        internal AsyncOperation(string scene) { this.scene = scene; }

        /// <summary>Loads towards 0.9, then switches the scene once activation is allowed.</summary>
        internal bool Step()
        {
            if (progress < 0.9f) progress = Math.Min(0.9f, progress + 0.1f);
            else if (allowSceneActivation) { Host.LoadScene(scene); progress = 1f; isDone = true; }
            return isDone;
        }
    }

    public class HideInInspector : Attribute { }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility skips.
        /// </summary>
        public static string ToJson(object obj) => System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.loading = new AsyncOperation(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Scrollbar : Behaviour
    {
        public float size;
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName) { }
    }
}
