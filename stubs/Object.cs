// Stand-in for the Unity engine, written from the scripts' calls: the objects a scene holds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; Instantiate, Destroy and DontDestroyOnLoad hand their object
    /// to the Engine, which acts on them.
    /// </summary>
    public class Object
    {
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Copies the object with its children and components; the copy keeps the original's name.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Copy(original);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame; null does nothing.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                Engine.destroyed.Add(go);
            }
        }

        /// <summary>
        /// Keeps the object, or the object of the given component, across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add(target as GameObject ?? ((Component)target).gameObject);
        }

        internal virtual Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        public string tag = "Untagged";

        /// <summary>
        /// A new object belongs to the scene at once; RectTransform among the types makes its
        /// transform a RectTransform.
        /// </summary>
        public GameObject(string name, params System.Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public Transform transform { get; internal set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The object's own components first, then its descendants', depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The first active object of that exact name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(go => go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// Active objects only, in the order they were created.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(go => go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// The Engine calls a behaviour's Start once, in its first active frame, then Update every
    /// active frame.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// A copy is a new instance, with its own field initializers, that takes the public fields,
        /// as Unity's serialization does.
        /// </summary>
        internal override Object Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)System.Activator.CreateInstance(GetType());
            foreach (System.Reflection.FieldInfo f in GetType().GetFields())
            {
                f.SetValue(copy, f.GetValue(this));
            }
            copy.gameObject = gameObject;
            return copy;
        }
    }
}
