// Stand-in for Unity's GameObject: a node of the level with its components, tag and Unity 4 activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool inLevel;
        internal bool activeSelf = true;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Host.Attach(this, new Transform());
            Host.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public GameObject gameObject { get { return this; } }

        /// <summary>Unity 4: reading gives activeInHierarchy, writing sets this object alone.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return activeSelf && !destroyed && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject go in Host.Tree(this)) go.activeSelf = state;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Host.Attach(this, c);
            Host.Sync(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed) list.Add((T)c);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return transform.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// Every primitive gets a Renderer and a BoxCollider here, unlike Unity, which gives a
        /// plane a MeshCollider and a sphere a SphereCollider, along with a MeshFilter.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<Renderer>();
            go.AddComponent<BoxCollider>();
            return go;
        }

        /// <summary>
        /// This stub compares the whole name only, unlike Unity, which also reads a name containing
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.Objects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that no object carries gives an empty array in this stub, even if the tag is not
        /// defined, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Host.Objects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
