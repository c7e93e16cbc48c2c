// Stand-in for the engine's API (UnityEngine): objects, scripts and their messages, assets, input and the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public enum SystemLanguage { English, Korean, Japanese, Chinese, ChineseSimplified, ChineseTraditional }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Unity copies the whole object with its components and children; this stub makes a new,
        /// empty object that keeps only the name, with "(Clone)" added, and the tag.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => new GameObject(original.name + "(Clone)") { tag = original.tag };

        /// <summary>
        /// Unity waits until the end of the frame to destroy and also takes components; here only a
        /// GameObject is destroyed, at once, and anything else is ignored.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.Destroy();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents).FirstOrDefault(type.IsInstanceOfType);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.mDestroyed;
            bool bNull = (object)b == null || b.mDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override string ToString() => name + " (" + GetType().Name + ")";
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> mComponents = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            mComponents.Add(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();

        public void SendMessageUpwards(string methodName, object value)
        {
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                foreach (MonoBehaviour script in t.gameObject.Scripts())
                {
                    EngineHost.Send(script, methodName, value);
                }
            }
        }

        internal List<MonoBehaviour> Scripts() => mComponents.OfType<MonoBehaviour>().ToList();

        internal void Refresh()
        {
            Scripts().ForEach(s => s.Refresh());
            transform.children.ToList().ForEach(c => c.gameObject.Refresh());
        }

        IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        internal void Destroy()
        {
            SetActive(false);
            List<GameObject> tree = Tree().ToList();
            foreach (MonoBehaviour script in tree.SelectMany(g => g.Scripts()).Where(s => s.mAwoken))
            {
                EngineHost.Send(script, "OnDestroy");
            }
            foreach (GameObject gObj in tree)
            {
                gObj.mDestroyed = true;
                gObj.mComponents.ForEach(c => c.mDestroyed = true);
                all.Remove(gObj);
            }
            transform.parent?.children.Remove(this.transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public Transform Find(string path) => path.Split('/').Aggregate(this, (t, part) => t?.FindChild(part));

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            gameObject.Refresh();
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Returns the position unchanged, unlike Unity, which maps screen pixels through the
        /// camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class MonoBehaviour : Component
    {
        internal bool mAwoken, mEnabled, mStarted;

        internal void Refresh()
        {
            bool on = gameObject.activeInHierarchy;
            if (on && !mAwoken)
            {
                mAwoken = true;
                EngineHost.Send(this, "Awake");
            }
            if (on != mEnabled)
            {
                mEnabled = on;
                EngineHost.Send(this, on ? "OnEnable" : "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.Start(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, name = methodName, next = EngineHost.time + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
    }

    public class YieldInstruction
    {
        internal virtual bool Ready(Coroutine waiter) => true;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }

        internal override bool Ready(Coroutine waiter) => EngineHost.time - waiter.since >= mSeconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float since;
        internal int frame;
        internal bool done;

        internal override bool Ready(Coroutine waiter) => done;
    }

    public class AsyncOperation : YieldInstruction
    {
        int mFrame = EngineHost.frame;

        public bool isDone => EngineHost.frame > mFrame;

        internal override bool Ready(Coroutine waiter) => isDone;
    }

    public class WWW : YieldInstruction
    {
        static HttpClient client = new HttpClient();

        public WWW(string url)
        {
            try
            {
                // The download blocks inside the constructor, so the object is finished before any
                // yield, unlike Unity's WWW, which downloads in the background.
                text = client.GetStringAsync(url).Result;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string text { get; }

        public string error { get; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AssetBundle : Object
    {
        Object[] mAssets;

        public AssetBundle(params Object[] assets)
        {
            mAssets = assets;
        }

        public Object LoadAsset(string name, Type type) =>
            mAssets.FirstOrDefault(a => a.name == Path.GetFileNameWithoutExtension(name) && type.IsInstanceOfType(a));
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            // Reads from a Resources folder next to the test binaries and knows only .txt and .png
            // files, giving null for anything else; a .png yields an empty Texture2D.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".txt"))
            {
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            }
            return File.Exists(file + ".png") ? new Texture2D { name = Path.GetFileName(path) } : null;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which frees assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void Quit()
        {
            // Only logs and sets a flag; the process keeps running.
            Debug.Log("Application.Quit");
            EngineHost.quitting = true;
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Input
    {
        internal static bool escapeNext, mouseNext, escape, mouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => escape && key == KeyCode.Escape;

        public static bool GetMouseButtonUp(int button) => mouseUp && button == 0;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> store = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out object value) ? (int)value : defaultValue;

        public static void SetInt(string key, int value) => store[key] = value;

        public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out object value) ? (string)value : defaultValue;

        public static void SetString(string key, string value) => store[key] = value;

        public static bool HasKey(string key) => store.ContainsKey(key);

        /// <summary>
        /// Does nothing; values live only in the in-memory store, unlike Unity, which writes them
        /// to disk.
        /// </summary>
        public static void Save()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // The scene is built at once within this call, and the returned operation reports done
            // from the next frame, whereas Unity loads over later frames.
            GameObject root = new GameObject(sceneName) { tag = "SCENE" };
            if (EngineHost.scenes.TryGetValue(sceneName, out Action<GameObject> build))
            {
                build(root);
            }
            return new AsyncOperation();
        }

        public static void UnloadScene(string sceneName) => EngineHost.Find(sceneName)?.Destroy();
    }
}
