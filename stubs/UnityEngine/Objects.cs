// Stand-in for Unity's object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour),
// written here from its callers, not Unity's code. It keeps the engine rules the scripts rely on: Awake at
// once when an object is first active, OnEnable, Start before the first Update while enabled, lookups that
// see active objects only, cloning with references inside the clone remapped, delayed destroy, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity overloads == so that a destroyed object compares equal to null, but this stub does
    /// not: a destroyed object stays non-null here, and only the destroyed flag and the lookups
    /// that check it show the difference.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// Unity can also clone a single component along with its GameObject, but here the cast
        /// throws for anything that is not a GameObject. Unity copies serialized private fields
        /// too, while the loop below copies only public instance fields, remapping any references
        /// into the clone.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            bool loading = Engine.loading;
            Engine.loading = true;
            GameObject clone = Copy((GameObject)original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            clone.name = original.name + "(Clone)";
            Engine.loading = loading;
            if (!loading) clone.WakeTree();
            return clone;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = (GameObject)Instantiate(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = go.AddComponent(c.GetType());
                map[c] = copy;
                if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
            }
            foreach (Transform child in source.transform) Copy(child.gameObject, go.transform, map);
            go.activeSelf = source.activeSelf;
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) return map.TryGetValue(o, out Object copy) ? copy : o;
            IList list = value as IList;
            if (list == null) return value;
            IList result = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (value is Array) result[i] = Remap(list[i], map);
                else result.Add(Remap(list[i], map));
            }
            return result;
        }

        /// <summary>Destroyed at the end of the frame once t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.doomed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; }
        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was) SleepTree();
            else if (!Engine.loading) WakeTree();
        }

        internal void WakeTree()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) m.Wake();
            foreach (Transform child in transform.Cast<Transform>().ToList()) child.gameObject.WakeTree();
        }

        /// <summary>
        /// Unity sends OnDisable when a script stops being active, whether by deactivation or by
        /// clearing enabled. This stub only clears live, here and in Changed, so OnDisable is never
        /// called.
        /// </summary>
        void SleepTree()
        {
            foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>(true)) m.live = false;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (!Engine.loading && activeInHierarchy && c is MonoBehaviour) ((MonoBehaviour)c).Wake();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(transform, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.Where(type.IsInstanceOfType));
            foreach (Transform child in t) Collect(child, type, includeInactive, found);
        }

        /// <summary>
        /// Calls the method on every script of this object, whatever its access; a method without a
        /// parameter is called even when an argument comes, and one returning IEnumerator is started as a
        /// coroutine.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // By default, Unity's SendMessage logs an error when no script has the method, but
            // this loop silently does nothing in that case.
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                IEnumerator routine = m.Call(methodName, value) as IEnumerator;
                if (routine != null) m.StartCoroutine(routine);
            }
        }

        /// <summary>Active objects only; "a/b" finds b under a parent named a.</summary>
        public static GameObject Find(string name)
        {
            // In Unity, a leading slash finds a root object. Here it splits into an empty first
            // part that no parent name can match, so such a path finds nothing.
            string[] path = name.Split('/');
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.IsAt(path));
        }

        bool IsAt(string[] path)
        {
            Transform t = transform;
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != path[i]) return false;
            return true;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform _parent;
        List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d.magnitude < 1e-5f) return;
            rotation = Quaternion.Euler(-(float)Math.Asin(d.y / d.magnitude) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        /// <summary>Each part of "a/b" is a direct child, active or not.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled != value) { _enabled = value; Changed(); } }
        }
        internal virtual void Changed() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled && !live && gameObject.activeInHierarchy) { live = true; Call("OnEnable"); }
        }

        internal override void Changed()
        {
            if (!enabled) live = false;
            else if (awoken && gameObject.activeInHierarchy) Wake();
        }

        internal bool running { get { return enabled && awoken && gameObject.activeInHierarchy; } }

        /// <summary>Calls a method of the script by name, whatever its access; exceptions are logged as Unity does.</summary>
        internal object Call(string methodName, object value = null)
        {
            MethodInfo m = Engine.Method(GetType(), methodName);
            if (m == null) return null;
            try { return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            Coroutine c = StartCoroutine(Call(methodName, value) as IEnumerator);
            c.name = methodName;
            return c;
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
    }
}
