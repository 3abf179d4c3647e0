// Not a Unity type: the stand-in's host side. It runs the frames, takes the typed input, builds
// levels through the builder that the host registered, and lets a host read what would be seen or
// heard. Only the player and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Emulates the engine's loop: a host registers a level builder, types input into the next
    /// frame's state, and calls Run or Frame. Each frame starts scripts that have not started yet,
    /// moves bodies and sends contact messages, then sends Update, steps coroutines, and sends
    /// LateUpdate and OnGUI. It ends by destroying queued objects and loading any pending level.
    /// Messages reach scripts by reflection through Send, so a missing method is skipped and a
    /// thrown exception is logged.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s of game time, unlike Unity, whose deltaTime follows
        /// real frame time; Run(0.5f) runs 30 frames.
        /// </summary>
        private const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<string> errors = new List<string>();
        internal static string[] levels = new string[0];
        internal static string levelName;
        internal static string pendingLevel;
        internal static bool quitRequested;
        internal static InputState input = new InputState();

        private static InputState _next = new InputState();
        private static bool _building;
        private static Action<string> _builder;
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static HashSet<long> _touching = new HashSet<long>();
        private static readonly Dictionary<long, BoxCollider[]> _touchingPairs = new Dictionary<long, BoxCollider[]>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        // ---- what a host does ----

        /// <summary>Registers the level builder and the level names in build order (index 0 first).</summary>
        public static void SetLevelBuilder(Action<string> builder, params string[] levelNames)
        {
            _builder = builder;
            levels = levelNames;
        }

        /// <summary>Loads a level at once, as the engine does at start.</summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = null;
            DestroyAll();
            levelName = name;
            Console.WriteLine("Loading level " + name);
            _building = true;
            try
            {
                _builder(name);
            }
            finally
            {
                _building = false;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Refresh(go);
        }

        /// <summary>Keeps a built tree out of the running level, so that it only serves as a prefab.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.inLevel = false;
                objects.Remove(go);
            }
            return root;
        }

        public static void Key(KeyCode key)
        {
            _next.keys.Add(key);
            if (key == KeyCode.LeftArrow) _next.frameAxes["Horizontal"] = -1f;
            if (key == KeyCode.RightArrow) _next.frameAxes["Horizontal"] = 1f;
            if (key == KeyCode.DownArrow) _next.frameAxes["Vertical"] = -1f;
            if (key == KeyCode.UpArrow) _next.frameAxes["Vertical"] = 1f;
        }

        public static void SetAxis(string name, float value)
        {
            _next.axes[name] = value;
        }

        public static void Press(string button)
        {
            _next.down.Add(button);
            _next.held.Add(button);
        }

        public static void Release(string button)
        {
            _next.up.Add(button);
            _next.held.Remove(button);
        }

        public static void Click(string objectName)
        {
            _next.click = objectName;
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            // Typed input counts for this frame only; Next carries held buttons and set axes into
            // the following one.
            input = _next;
            _next = input.Next();
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.on && !mb.IsGone)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            // No FixedUpdate is sent; this single physics step per frame takes the place of
            // Unity's fixed-rate physics.
            StepPhysics();
            Each("Update");
            StepRoutines();
            Each("LateUpdate");
            // OnGUI goes out once per frame here; Unity may call it several times a frame, once
            // per GUI event.
            Each("OnGUI");
            FlushDestroy();
            if (pendingLevel != null) LoadLevel(pendingLevel);
        }

        public static void Reset()
        {
            DestroyAll();
            _toDestroy.Clear();
            pendingLevel = null;
            levelName = null;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            input = new InputState();
            _next = new InputState();
            PlayerPrefs.DeleteAll();
            QualitySettings.Reset();
            Screen.Reset();
            errors.Clear();
            quitRequested = false;
            Gizmos.spheres.Clear();
        }

        // ---- what a host reads ----

        public static IList<string> Errors { get { return errors; } }
        public static bool QuitRequested { get { return quitRequested; } }
        public static string Level { get { return levelName; } }
        public static IDictionary<string, string> Prefs { get { return PlayerPrefs.values; } }
        public static AudioClip LastClip(AudioSource source) { return source.lastClip; }
        public static float LastVolume(AudioSource source) { return source.lastVolume; }
        public static string LastAnimation(Animation animation) { return animation.lastClip; }

        public static GameObject[] Objects()
        {
            return objects.ToArray();
        }

        /// <summary>Asks every script for its gizmos, as the editor does, and returns the spheres' centres.</summary>
        public static List<Vector3> DrawGizmos()
        {
            Gizmos.spheres.Clear();
            foreach (MonoBehaviour mb in Live()) Send(mb, "OnDrawGizmos");
            return new List<Vector3>(Gizmos.spheres);
        }

        // ---- the engine's side ----

        internal static void Register(GameObject go)
        {
            go.inLevel = true;
            objects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
            return list;
        }

        internal static void Refresh(GameObject root)
        {
            foreach (GameObject go in Tree(root))
                foreach (Component c in go.components.ToArray()) Sync(c);
        }

        /// <summary>Brings a script alive (Awake, OnEnable) or puts it to sleep (OnDisable) as its object and switch say.</summary>
        internal static void Sync(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.owner == null) return;
            if (!Alive(mb))
            {
                if (mb.on)
                {
                    mb.on = false;
                    Send(mb, "OnDisable");
                }
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Send(mb, "Awake");
                if (!Alive(mb)) return;
            }
            if (mb.enabled && !mb.on)
            {
                mb.on = true;
                Send(mb, "OnEnable");
            }
            else if (!mb.enabled && mb.on)
            {
                mb.on = false;
                Send(mb, "OnDisable");
            }
        }

        private static bool Alive(MonoBehaviour mb)
        {
            return !_building && mb.owner.inLevel && !mb.IsGone && mb.owner.activeInHierarchy;
        }

        private static MonoBehaviour[] Live()
        {
            return behaviours.Where(mb => mb.on && !mb.IsGone).ToArray();
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.on && mb.started && !mb.IsGone) Send(mb, message);
        }

        /// <summary>Sends a message to a script; one written as a coroutine starts as one.</summary>
        internal static void Send(MonoBehaviour mb, string method, object value = null)
        {
            IEnumerator routine = Call(mb, method, value) as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine);
        }

        internal static void SendToAll(GameObject go, string method, object value)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.IsGone) Send(mb, method, value);
            }
        }

        /// <summary>Calls a script's method by name, with or without its one argument; a thrown exception is logged and the frame goes on.</summary>
        internal static object Call(MonoBehaviour mb, string method, object value)
        {
            MethodInfo m = Method(mb.GetType(), method);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return null;
        }

        private static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            _methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            if (Step(r)) _routines.Add(r);
            return new Coroutine();
        }

        /// <summary>Runs a coroutine to its next wait; false once it has ended.</summary>
        private static bool Step(Routine r)
        {
            r.steppedFrame = Time.frameCount;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    return false;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    r.stack.Push((IEnumerator)current);
                    continue;
                }
                WaitForSeconds wait = current as WaitForSeconds;
                r.wakeAt = wait == null ? 0f : Time.time + wait.seconds;
                return true;
            }
            return false;
        }

        private static void StepRoutines()
        {
            foreach (Routine r in _routines.ToArray())
            {
                if (r.owner.IsGone || !r.owner.gameObject.activeInHierarchy)
                {
                    _routines.Remove(r);
                    continue;
                }
                if (r.steppedFrame == Time.frameCount || Time.time < r.wakeAt) continue;
                if (!Step(r)) _routines.Remove(r);
            }
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !_toDestroy.Contains(obj)) _toDestroy.Add(obj);
        }

        private static void FlushDestroy()
        {
            while (_toDestroy.Count > 0)
            {
                Object obj = _toDestroy[0];
                _toDestroy.RemoveAt(0);
                GameObject go = obj as GameObject;
                if (go != null) DestroyNow(go);
                else if (obj is Component && !obj.IsGone) DestroyComponent((Component)obj);
                else obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Retire(mb);
            c.destroyed = true;
            c.owner.components.Remove(c);
            behaviours.Remove(mb);
        }

        /// <summary>The last messages a script gets before it is destroyed.</summary>
        private static void Retire(MonoBehaviour mb)
        {
            if (mb.on)
            {
                mb.on = false;
                Send(mb, "OnDisable");
            }
            if (mb.awoken) Send(mb, "OnDestroy");
        }

        private static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            List<GameObject> tree = Tree(root);
            foreach (GameObject go in tree)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Retire(mb);
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                objects.Remove(go);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
                }
            }
            Transform parent = root.transform.parent;
            if (parent != null) parent.children.Remove(root.transform);
        }

        private static void DestroyAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            _routines.Clear();
            _touching.Clear();
            _touchingPairs.Clear();
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c) && !c.IsGone) return c;
            return null;
        }

        /// <summary>
        /// The click picks the first active object with that name and an enabled collider, so
        /// Physics.Raycast ignores its ray, unlike Unity.
        /// </summary>
        internal static GameObject ClickTarget()
        {
            if (input.click == null) return null;
            foreach (GameObject go in objects.ToArray())
                if (go.name == input.click && go.activeInHierarchy && go.collider != null && go.collider.enabled) return go;
            return null;
        }

        // ---- copies ----

        /// <summary>Instantiate: copies the tree, its components and their serialized fields, then brings the copy alive.</summary>
        internal static Object Copy(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            Refresh(copy);
            return map[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, made);
                map[c] = made;
            }
            Transform t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, t, map);
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Host).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    // A field holding a list, or an array of non-Object values, is shared with the
                    // original here, while Unity's Instantiate gives the copy its own; only Object
                    // references and Object arrays are remapped into the copied tree.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Object mapped;
            if ((object)obj != null) return map.TryGetValue(obj, out mapped) ? mapped : obj;
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array made = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) made.SetValue(Remap(array.GetValue(i), map), i);
                return made;
            }
            return value;
        }

        // ---- plain physics ----

        private static void StepPhysics()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.rigidbody;
                // Bodies only move by their velocity, with no gravity, drag or push-back, unlike
                // Unity's Rigidbody.
                if (rb != null && !rb.isKinematic) go.transform.position += rb.velocity * Time.deltaTime;
                foreach (Component c in go.components)
                    if (c is BoxCollider && ((BoxCollider)c).enabled) boxes.Add((BoxCollider)c);
            }
            HashSet<long> now = new HashSet<long>();
            foreach (BoxCollider a in boxes)
            {
                Rigidbody ra = a.attachedRigidbody;
                if (ra == null) continue;
                foreach (BoxCollider b in boxes)
                {
                    Rigidbody rb = b.attachedRigidbody;
                    if (a == b || ra == rb || (rb != null && b.id < a.id) || !Overlap(a, b)) continue;
                    long key = Math.Min(a.id, b.id) * 1000000L + Math.Max(a.id, b.id);
                    now.Add(key);
                    if (_touching.Contains(key)) continue;
                    _touchingPairs[key] = new[] { a, b };
                    Touch(a, b, ra, rb);
                }
            }
            // Only pairs with a trigger get an exit message here; Unity also sends
            // OnCollisionExit, and no Stay message is sent at all.
            foreach (long key in _touching)
            {
                if (now.Contains(key)) continue;
                BoxCollider[] pair = _touchingPairs[key];
                _touchingPairs.Remove(key);
                if (!(pair[0].isTrigger || pair[1].isTrigger) || pair[0].IsGone || pair[1].IsGone) continue;
                SendToAll(pair[0].gameObject, "OnTriggerExit", pair[1]);
                SendToAll(pair[1].gameObject, "OnTriggerExit", pair[0]);
            }
            _touching = now;
        }

        private static void Touch(BoxCollider a, BoxCollider b, Rigidbody ra, Rigidbody rb)
        {
            if (a.isTrigger || b.isTrigger)
            {
                SendToAll(a.gameObject, "OnTriggerEnter", b);
                SendToAll(b.gameObject, "OnTriggerEnter", a);
                return;
            }
            if (ra.isKinematic && (rb == null || rb.isKinematic)) return;
            Vector3 relative = ra.velocity - (rb == null ? Vector3.zero : rb.velocity);
            // One default contact point takes the place of Unity's real contact points.
            ContactPoint[] contacts = { new ContactPoint() };
            SendToAll(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = contacts, relativeVelocity = relative });
            SendToAll(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = contacts, relativeVelocity = -relative });
        }

        /// <summary>
        /// Boxes are compared as axis-aligned at the transform's position, ignoring rotation and
        /// scale, unlike Unity's BoxCollider.
        /// </summary>
        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) * 2f < a.size.x + b.size.x && Math.Abs(d.y) * 2f < a.size.y + b.size.y && Math.Abs(d.z) * 2f < a.size.z + b.size.z;
        }
    }
}
