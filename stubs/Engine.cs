// Stand-in for the Unity engine, written from the scripts' calls: the frame loop, scene loading,
// prefab copies, keys, quitting and resources, with the few calls the host program makes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does between the scripts' calls, driven by the host: one Frame runs the
    /// pending Starts, then the Updates, then the end-of-frame destroys and scene load.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string next_scene;

        private static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();

        public static string SceneName { get; private set; }

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// No scene load waits and every active behaviour has started.
        /// </summary>
        public static bool Settled
        {
            get { return next_scene == null && !Behaviours().Any(b => !b.started); }
        }

        public static void Register(string scene_name, System.Action build)
        {
            builders[scene_name] = build;
        }

        /// <summary>
        /// Drops every object, kept ones too, and loads the first scene at the end of the next frame.
        /// </summary>
        public static void Boot(string first_scene)
        {
            scene.Clear();
            kept.Clear();
            destroyed.Clear();
            QuitRequested = false;
            next_scene = first_scene;
        }

        /// <summary>
        /// The key reads as down during the next frame only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>
        /// Takes a built object out of the scene: no Find sees it and none of its behaviours runs.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (Transform t in root.transform.Tree())
            {
                scene.Remove(t.gameObject);
            }
            return root;
        }

        /// <summary>
        /// The scene's active objects, in the order they were created.
        /// </summary>
        public static IEnumerable<GameObject> Live()
        {
            return scene.Where(go => go.activeInHierarchy);
        }

        public static void Frame()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
            {
                if (b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Call(b, "Update");
                }
            }
            keys.Clear();
            foreach (GameObject go in destroyed)
            {
                Prefab(go);
                kept.Remove(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            destroyed.Clear();
            if (next_scene != null)
            {
                SceneName = next_scene;
                next_scene = null;
                scene.RemoveAll(go => !Kept(go));
                builders[SceneName]();
            }
        }

        /// <summary>
        /// Calls a script's method by name, public or not, as the engine calls Start and Update
        /// and a button its listener; an exception is logged and the game goes on.
        /// </summary>
        public static void Call(Component target, string method, params object[] args)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            // Fields that pointed into the original point at the matching part of the copy.
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (System.Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object m))
                        {
                            f.SetValue(c, m);
                        }
                    }
                }
            }
            return copy;
        }

        private static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject go = (GameObject)original.Clone();
            map[original] = go;
            scene.Add(go);
            go.components = new List<Component>();
            foreach (Component c in original.components)
            {
                Component k = (Component)c.Clone();
                map[c] = k;
                go.components.Add(k);
            }
            go.transform = (Transform)map[original.transform];
            go.transform.children = original.transform.children.Select(child => Clone(child.gameObject, map).transform).ToList();
            return go;
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(go => go.components.OfType<MonoBehaviour>());
        }

        private static bool Kept(GameObject go)
        {
            return kept.Contains(go) || (go.transform.parent != null && Kept(go.transform.parent.gameObject));
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Records the request; the host stops.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// Every file under Resources/ beside the running program is a texture named by its file
    /// name without the extension.
    /// </summary>
    public static class Resources
    {
        public static Object[] LoadAll(string path)
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
            return Directory.GetFiles(folder).Order().Select(f => new Texture { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        public static T Load<T>(string path) where T : Object
        {
            return LoadAll(Path.GetDirectoryName(path)).FirstOrDefault(o => o.name == Path.GetFileName(path)) as T;
        }
    }

    public class Texture : Object
    {
    }

    public class Material
    {
        public int renderQueue = 2000;
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            renderQueue = source.renderQueue;
            mainTexture = source.mainTexture;
        }
    }

    /// <summary>
    /// Each copy has its own material.
    /// </summary>
    public class MeshRenderer : Component
    {
        public Material material = new Material();

        internal override Object Clone()
        {
            MeshRenderer copy = (MeshRenderer)base.Clone();
            copy.material = new Material(material);
            return copy;
        }
    }
}
