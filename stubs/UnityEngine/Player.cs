// Stand-in for the Unity player: the scene, the frame loop, coroutines, messages, Time, Application, Screen, Debug and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    // The host's side of the player: it loads a scene, hands camera frames in and runs frames.
    public static class Player
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static List<Routine> nextFrame = new List<Routine>();
        static List<Routine> endOfFrame = new List<Routine>();
        static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // How many cameras the phone has: the back one, then the front one.
        public static int cameraCount = 2;

        // What the camera rendered in the last frame.
        public static readonly RenderTexture screen = new RenderTexture(Screen.width, Screen.height, 0);

        // Unloads the scene and starts the clock again, for a new scene.
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                DestroyNow(root);
            }
            nextFrame.Clear();
            endOfFrame.Clear();
            destroys.Clear();
            WebCamTexture.cameras.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Application.targetFrameRate = -1;
            Debug.logger.logEnabled = true;
        }

        // The playing camera shows this picture (rows bottom-up, as Unity keeps them) from the next frame on.
        public static void CameraFrame(Color32[] pixels)
        {
            foreach (WebCamTexture camera in WebCamTexture.cameras)
            {
                if (camera.isPlaying)
                {
                    Array.Copy(pixels, camera.pixels, Math.Min(pixels.Length, camera.pixels.Length));
                    camera.updatedFrame = Time.frameCount + 1;
                }
            }
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            // Unlike Unity, which measures the real time between frames, every frame here lasts
            // exactly 1/targetFrameRate seconds, or 1/30 when no rate is set. For example, a rate
            // of 60 gives a deltaTime of about 0.0167, and Time.time grows by that much each
            // frame, whatever the wall clock does.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.time += Time.deltaTime;

            foreach (GameObject obj in SceneObjects())
            {
                foreach (Component c in obj.components.ToArray())
                {
                    if (!obj.activeInHierarchy || c.destroyed || (c is Behaviour b && !b.enabled))
                    {
                        continue;
                    }
                    if (!c.started)
                    {
                        c.started = true;
                        if (Call(c, "Start") is IEnumerator routine)
                        {
                            StartCoroutine((MonoBehaviour)c, routine);
                        }
                    }
                    Call(c, "Update");
                }
            }

            Resume(ref nextFrame);
            Render();
            Resume(ref endOfFrame);

            // Due destroys are carried out only after rendering and after the end-of-frame
            // coroutines. Unity carries them out after the Update loop and before rendering, so
            // here a destroyed object is still drawn in its last frame.
            foreach (KeyValuePair<float, Object> due in destroys.ToArray())
            {
                if (due.Key <= Time.time)
                {
                    destroys.Remove(due);
                    DestroyNow(due.Value);
                }
            }
        }

        // The camera shows the picture on the first renderer that has one (the camera plane), through the
        // OnRenderImage filters on the camera's object.
        static void Render()
        {
            Camera camera = null;
            Texture picture = null;
            foreach (GameObject obj in SceneObjects())
            {
                if (!obj.activeInHierarchy)
                {
                    continue;
                }
                Camera c = obj.GetComponent<Camera>();
                if (camera == null && c != null && c.enabled)
                {
                    camera = c;
                }
                Renderer r = obj.GetComponent<Renderer>();
                if (picture == null && r != null && r.material.mainTexture != null)
                {
                    picture = r.material.mainTexture;
                }
            }
            if (camera == null || picture == null)
            {
                return;
            }

            RenderTexture source = new RenderTexture(Screen.width, Screen.height, 0);
            Graphics.Blit(picture, source);
            List<Component> filters = camera.gameObject.components.FindAll(c => !(c is Behaviour b && !b.enabled) && FindMethod(c.GetType(), "OnRenderImage", 2) != null);
            if (filters.Count == 0)
            {
                Graphics.Blit(source, screen);
            }
            for (int i = 0; i < filters.Count; i++)
            {
                RenderTexture destination = i == filters.Count - 1 ? screen : new RenderTexture(Screen.width, Screen.height, 0);
                Call(filters[i], "OnRenderImage", source, destination);
                source = destination;
            }
        }

        // Every scene object, depth first, in the order they were made.
        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
                {
                    all.Add(t.gameObject);
                }
            }
            return all;
        }

        internal static void Place(GameObject obj)
        {
            foreach (Transform t in obj.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.inScene = true;
            }
            if (obj.transform.parent == null)
            {
                roots.Add(obj);
            }
            if (obj.activeInHierarchy)
            {
                Activate(obj);
            }
        }

        internal static void Activate(GameObject obj)
        {
            foreach (Transform t in obj.GetComponentsInChildren<Transform>(true))
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (t.gameObject.activeInHierarchy)
                    {
                        Awake(c);
                        c.OnBecameActive();
                    }
                }
            }
        }

        internal static void Deactivate(GameObject obj)
        {
            foreach (Component c in obj.GetComponentsInChildren<Component>(true))
            {
                c.OnBecameInactive();
            }
        }

        internal static void Awake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        static void DestroyNow(Object obj)
        {
            // Unlike Unity, no OnDestroy is called here, on the component or on any component of a
            // destroyed GameObject and its children. They are only flagged, so that == null holds
            // for them.
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                return;
            }
            gameObject.transform.SetParent(null, false);
            roots.Remove(gameObject);
            foreach (Component c in gameObject.GetComponentsInChildren<Component>(true))
            {
                c.destroyed = true;
                c.gameObject.destroyed = true;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        static void Resume(ref List<Routine> waiting)
        {
            List<Routine> now = waiting;
            waiting = new List<Routine>();
            foreach (Routine r in now)
            {
                Step(r);
            }
        }

        // Runs a coroutine to its next yield: null or a number waits for the next frame, WaitForEndOfFrame
        // for this frame's end, a WWW or an AsyncOperation is already done.
        static void Step(Routine r)
        {
            // The coroutine stops only once its owner is destroyed. Unity also stops a behaviour's
            // coroutines when its GameObject is deactivated, which this loop does not check.
            while (!r.owner.destroyed)
            {
                try
                {
                    if (!r.body.MoveNext())
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    Report(e);
                    return;
                }
                object yielded = r.body.Current;
                if (yielded is WWW || yielded is AsyncOperation)
                {
                    // The coroutine goes straight on within this same step instead of waiting
                    // frames as it would in Unity. Every other yielded object, whatever its type,
                    // waits exactly one frame.
                    continue;
                }
                (yielded is WaitForEndOfFrame ? endOfFrame : nextFrame).Add(r);
                return;
            }
        }

        // Calls a method of the component, public or not, as Unity calls its messages; an exception is logged.
        internal static object Call(Component c, string method, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), method, args.Length);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static bool Message(Component c, string method, object value)
        {
            if (FindMethod(c.GetType(), method, 1) != null && value != null)
            {
                Call(c, method, value);
                return true;
            }
            if (FindMethod(c.GetType(), method, 0) != null)
            {
                Call(c, method);
                return true;
            }
            return false;
        }

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == parameters)
                        {
                            found = m;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        internal static int frameCount { get; set; }
    }

    public enum UserAuthorization
    {
        WebCam = 1
    }

    public class AsyncOperation
    {
    }

    public class WaitForEndOfFrame
    {
    }

    // Reads a local file, as WWW does for the app's own files.
    public class WWW
    {
        public WWW(string url)
        {
            try
            {
                // The whole file is read synchronously, so the result is ready as soon as the
                // constructor returns, while Unity's WWW loads in the background. The argument is
                // used as a file path exactly as given.
                bytes = File.ReadAllBytes(url);
            }
            catch (IOException e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public byte[] bytes { get; private set; }
        public string error { get; private set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".persistentDataPath");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        // The phone's permission dialog is not here: the user always allows.
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            return new AsyncOperation();
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            return true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 640 by 480, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 480; } }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger logger = new Logger();

        public static void Log(object message) { Write(message); }
        /// <summary>
        /// Warnings and errors only get a text prefix and go to standard output like any other
        /// line, and logEnabled silences them too; Unity keeps them as separate log types.
        /// </summary>
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }

        static void Write(object message)
        {
            if (logger.logEnabled)
            {
                Console.WriteLine(message);
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Reads the assets under Resources beside the assemblies: text, WAV sounds, PNG textures and placeholder prefabs.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (file.Length == 0 || !Directory.Exists(dir))
            {
                return null;
            }
            foreach (string found in Directory.GetFiles(dir, file + ".*"))
            {
                switch (Path.GetExtension(found))
                {
                    case ".json":
                    case ".txt":
                        return new TextAsset { name = file, text = File.ReadAllText(found) };
                    case ".wav":
                        return AudioClip.FromWav(file, File.ReadAllBytes(found));
                    case ".png":
                        Texture2D texture = new Texture2D(2, 2);
                        texture.name = file;
                        return texture.LoadImage(File.ReadAllBytes(found)) ? texture : null;
                    case ".prefab":
                        return Prefab.Build(file, File.ReadAllLines(found));
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Returns at once with nothing unloaded, whereas Unity's operation unloads unused
            // assets in the background.
            return new AsyncOperation();
        }
    }

    // A placeholder prefab is plain text, one object a line: its path under the root ("." is the root), then after ':'
    // the components to add, separated by ';', each a type name and its settings (an Animation's clips: "name=length, ...").
    static class Prefab
    {
        internal static GameObject Build(string name, string[] lines)
        {
            GameObject root = new GameObject(name, false);
            root.prefab = lines;
            foreach (string line in lines)
            {
                string[] parts = line.Split(':');
                if (parts[0].Trim().Length == 0)
                {
                    continue;
                }
                Transform t = root.transform;
                foreach (string part in parts[0].Trim().Split('/'))
                {
                    if (part == ".")
                    {
                        continue;
                    }
                    Transform child = t.Find(part);
                    if (child == null)
                    {
                        child = new GameObject(part, false).transform;
                        child.SetParent(t, false);
                    }
                    t = child;
                }
                for (int i = 1; i < parts.Length; i++)
                {
                    foreach (string spec in parts[i].Split(';'))
                    {
                        string typeName = spec.Trim().Split(' ')[0];
                        Component c = t.gameObject.AddComponent(FindType(typeName));
                        if (c is Animation animation)
                        {
                            animation.SetClips(spec.Trim().Substring(typeName.Length));
                        }
                    }
                }
            }
            return root;
        }

        static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
                if (type != null)
                {
                    return type;
                }
            }
            throw new TypeLoadException("No component type " + name);
        }
    }
}
