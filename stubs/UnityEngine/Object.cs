// Stand-in for Unity's scene objects: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed Object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            // Destruction is immediate: OnDestroy runs and the object compares equal to null
            // before this returns, while Unity defers destruction to the end of the frame.
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.DestroyComponent();
            obj.destroyed = true;
        }

        // Copies a template or a scene object into the scene, pointing references inside the tree at the copies.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.holdAwake = true;
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            copy.transform.SetParent(parent);
            Engine.holdAwake = false;
            Engine.AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { layer = src.layer, activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        // Copies what Unity serializes: public fields of plain values, Objects, and lists or arrays of those.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            // Only public fields are copied, whereas Unity also copies private fields marked
            // SerializeField and fields of Serializable classes. Other fields keep what the new
            // instance's constructor gave them.
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    Type elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                    object v = f.GetValue(src);
                    if (elem != null && v != null && Serialized(elem))
                    {
                        var items = ((IEnumerable)v).Cast<object>().Select(o => Remap(o, map)).ToList();
                        IList list = ft.IsArray ? Array.CreateInstance(elem, items.Count) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < items.Count; i++)
                            if (ft.IsArray) list[i] = items[i]; else list.Add(items[i]);
                        f.SetValue(dst, list);
                    }
                    else if (elem == null && Serialized(ft))
                        f.SetValue(dst, Remap(v, map));
                }
            }
        }

        static bool Serialized(Type t) { return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(EventDelegate); }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is EventDelegate d && d.target != null) return new EventDelegate((MonoBehaviour)Remap(d.target, map), d.methodName);
            return v is Object o && map.TryGetValue(o, out var copy) ? copy : v;
        }
    }

    public sealed class GameObject : Object
    {
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = Attach(new Transform());
            if (inScene) Engine.objects.Add(this);
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type));
            if (inScene && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToList()) Collect(child.gameObject, list, includeInactive);
        }

        public static GameObject Find(string name) { return Engine.Newest(name); }

        // Calls the method, public or private, with no or one argument, on every component.
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            // Components of an inactive object are called too, unlike Unity, which sends no
            // messages to inactive objects. Transform and other non-MonoBehaviour components are
            // searched as well.
            foreach (var c in components.ToList())
                found |= Engine.Call(c, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        internal void DestroyTree()
        {
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyTree();
            foreach (var c in components.ToList())
                if (c != transform) c.DestroyComponent();
            destroyed = true;
            transform.SetParent(null);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        // What the console's show prints for this component, or null.
        internal virtual string Show() { return null; }

        internal void DestroyComponent()
        {
            if (destroyed) return;
            if (this is MonoBehaviour mb && mb.awakened) Engine.Call(this, "OnDestroy", null);
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// There is no enabled flag: a behaviour counts as enabled while its object is active in
        /// the hierarchy, whereas Unity also needs enabled to be true.
        /// </summary>
        public bool isActiveAndEnabled { get { return !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakened, started;
        internal readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public void SetParent(Transform value)
        {
            if (_parent != null) _parent.children.Remove(this);
            // The local position is kept as it is, so the world position moves with the new
            // parent; Unity's SetParent keeps the world position by default.
            _parent = value;
            if (value != null) value.children.Add(this);
            Engine.AwakeTree(gameObject);
        }

        // World position: the parents' positions added up.
        public Vector3 position
        {
            // Parents' rotation and scale are left out, unlike Unity.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only a direct child's exact name matches, whereas Unity's Find also takes a
        /// '/'-separated path through descendants.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
    }
}
