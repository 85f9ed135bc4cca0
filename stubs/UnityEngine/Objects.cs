// Stand-in for the Unity engine's object model (not the engine: no rendering, physics or scene files).
// Game objects, components, their life cycle, coroutines, Invoke, Instantiate and the scene stand-in;
// the host drives time with Application.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Destruction happens at once here, and OnDisable and OnDestroy run inside this call.
        /// Unity defers it to the end of the current frame, so there the object still tests as
        /// alive until then.
        /// </summary>
        public static void Destroy(Object obj) { if (obj != null) obj.DestroyNow(); }
        internal virtual void DestroyNow() { destroyed = true; }
        /// <summary>
        /// Does nothing, because no scene is ever loaded here; in Unity it keeps the object alive
        /// across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activation(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            // Unlike Unity, this fills the new component's null public or [SerializeField] fields
            // before Awake. A GameObject or concrete component field gets a freshly made child
            // object, and a plain serializable class gets a new instance, so references a scene
            // would supply are never null.
            Engine.Fill(c, this);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }
        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.components.OfType<T>());
            foreach (var c in g.transform.children.ToArray()) Collect(c.gameObject, includeInactive, list);
        }

        /// <summary>
        /// A name that no component defines is passed over silently, whereas Unity's default
        /// options log an error for a message with no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray()) Engine.Call(c, methodName);
        }

        /// <summary>
        /// This matches the whole name only; Unity also reads a name containing '/' as a path down
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            bool act = activeInHierarchy;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.Remove(act);
            transform.SetParent(null, false);
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            // Destroying a Transform is silently ignored here; Unity refuses it and logs an error.
            if (destroyed || this is Transform) return;
            Remove(gameObject.activeInHierarchy);
            gameObject.components.Remove(this);
        }
        internal void Remove(bool wasActive)
        {
            var b = this as Behaviour;
            if (b != null && b.enabled && wasActive && awoken) Engine.Call(this, "OnDisable");
            if (awoken) Engine.Call(this, "OnDestroy");
            Engine.StopRoutines(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopRoutines(this); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 position
        {
            // World position is just the parent's position plus localPosition: parent scale is not
            // applied and there is no rotation, unlike Unity's transform.
            get { return _parent is null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent is null ? value : value - _parent.position; }
        }
        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (!(_parent is null)) _parent.children.Remove(this);
            _parent = p;
            if (!(p is null)) p.children.Add(this);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) Engine.Activation(gameObject, !was);
        }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var n in path.Split('/')) if (!(t is null)) t = t.children.FirstOrDefault(c => c.name == n);
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The engine's loop: the objects of the scene, the life-cycle calls and the frame.
    static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static int fillDepth;

        internal static void Call(object target, string name)
        {
            var type = target.GetType();
            MethodInfo m;
            if (!methods.TryGetValue((type, name), out m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            object result;
            // As the engine does, an exception ends only this call: it is logged and the frame goes on.
            try { result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); return; }
            var routine = result as IEnumerator;
            if (routine != null && target is MonoBehaviour) StartRoutine((MonoBehaviour)target, routine);
        }

        internal static void Wake(Component c)
        {
            var b = c as Behaviour;
            if (!c.awoken) { c.awoken = true; if (b != null) Call(c, "Awake"); }
            if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void Activation(GameObject go, bool active, bool root = true)
        {
            if (!root && !go.active) return;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (active) { if (go.activeInHierarchy) Wake(c); }
                else if (c.awoken)
                {
                    var b = c as Behaviour;
                    if (b != null && b.enabled) Call(c, "OnDisable");
                    StopRoutines(c);
                }
            }
            foreach (var child in go.transform.children.ToArray()) Activation(child.gameObject, active, false);
        }

        // The scene stand-in: what a scene file would hand each serialized reference.
        internal static void Fill(object target, GameObject host)
        {
            if (fillDepth > 8) return;
            fillDepth++;
            try
            {
                for (var t = target.GetType(); t != null && t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType)
                {
                    foreach (var f in t.GetFields(All))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (f.GetValue(target) != null) continue;
                        var ft = f.FieldType;
                        if (ft == typeof(GameObject)) f.SetValue(target, Child(host, f.Name));
                        else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                        {
                            var g = Child(host, f.Name);
                            f.SetValue(target, ft == typeof(Transform) ? g.transform : g.AddComponent(ft));
                        }
                        else if (IsPlain(ft))
                        {
                            var o = Activator.CreateInstance(ft);
                            f.SetValue(target, o);
                            Fill(o, host);
                        }
                    }
                }
            }
            finally { fillDepth--; }
        }

        static bool IsPlain(Type t)
        {
            return t.IsClass && t.IsSerializable && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Namespace?.StartsWith("System") != true && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static GameObject Child(GameObject host, string name)
        {
            var g = new GameObject(name);
            g.transform.SetParent(host.transform, false);
            return g;
        }

        // Instantiate: copies the hierarchy, then points references inside it at the copies.
        internal static Object Clone(Object original)
        {
            // Every field of each component is copied, private and non-serialized ones included,
            // and the copy keeps the original's name. Unity's Instantiate copies only serialized
            // fields and appends "(Clone)" to the name.
            var map = new Dictionary<object, object>();
            var src = original as GameObject ?? ((Component)original).gameObject;
            var copy = CloneTree(src, null, map);
            foreach (var c in map.Values.OfType<Component>().ToArray()) Remap(c, map, 0);
            copy.active = src.active;
            if (copy.activeInHierarchy) Activation(copy, true);
            return (Object)map[original];
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name);
            g.active = false;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            if (!(parent is null)) g.transform.SetParent(parent, false);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var k = (Component)memberwise.Invoke(c, null);
                k.awoken = k.started = k.destroyed = false;
                g.Attach(k);
                map[c] = k;
            }
            foreach (var child in src.transform.children.ToArray()) CloneTree(child.gameObject, g.transform, map).active = child.gameObject.active;
            return g;
        }

        static void Remap(object o, Dictionary<object, object> map, int depth)
        {
            for (var t = o.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    var v = f.GetValue(o);
                    object n;
                    if (v == null || f.IsInitOnly) continue;
                    if (v is Object && map.TryGetValue(v, out n)) f.SetValue(o, n);
                    else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
                    {
                        var a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out n)) a.SetValue(n, i);
                        f.SetValue(o, a);
                    }
                    else if (IsPlain(v.GetType()) && depth < 4)
                    {
                        var k = memberwise.Invoke(v, null);
                        Remap(k, map, depth + 1);
                        f.SetValue(o, k);
                    }
                }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, frame = Time.frameCount };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void StopRoutines(Component owner)
        {
            foreach (var r in routines) if (r.owner == (object)owner) r.done = true;
        }

        static void Step(Coroutine r)
        {
            while (r.stack.Count > 0 && !r.done)
            {
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!more) { r.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
                r.wait = y;
                var w = y as WaitForSeconds;
                if (w != null) r.resumeAt = Time.time + w.seconds;
                return;
            }
            r.done = true;
        }

        static bool Ready(Coroutine r)
        {
            if (r.wait is WaitForSeconds) return Time.time >= r.resumeAt;
            if (r.wait is WWW) return ((WWW)r.wait).isDone;
            if (r.wait is Coroutine) return ((Coroutine)r.wait).done;
            return true;
        }

        /// <summary>
        /// Each frame runs Start for behaviours not yet started, then Update, then coroutines, then
        /// due Invoke calls. There is no FixedUpdate or LateUpdate pass, unlike Unity.
        /// </summary>
        internal static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in live)
                if (!b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            foreach (var b in live)
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (var r in routines.ToArray())
                if (!r.done && r.frame < Time.frameCount && Ready(r)) { r.frame = Time.frameCount; Step(r); }
            routines.RemoveAll(r => r.done);
            foreach (var i in invokes.ToArray())
                if (Time.time >= i.at)
                {
                    invokes.Remove(i);
                    if (!i.owner.destroyed) Call(i.owner, i.method);
                }
        }
    }
}
