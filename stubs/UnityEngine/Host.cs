// Stand-in for the Unity editor's player loop. Host is not Unity's: the example and the tests
// play Unity's part through its public members (scene builder, play mode, frames, input, layers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> all = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static Action sceneBuilder;
        static bool reloadPending;
        internal static int frame;
        internal static bool endOfFrame;

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // ---- the host's own members --------------------------------------------------------

        /// <summary>Registers what builds the scene; Application.LoadLevel builds it again.</summary>
        public static void RegisterSceneBuilder(Action builder) { sceneBuilder = builder; }

        /// <summary>Sets a layer name of the project settings.</summary>
        public static void SetLayerName(int layer, string name) { LayerMask.names[layer] = name; }

        /// <summary>Destroys the whole scene and leaves edit mode.</summary>
        public static void ClearScene()
        {
            foreach (var go in objects.ToList()) Destroy(go, true);
            objects.Clear(); all.Clear(); coroutines.Clear(); awoken.Clear(); started.Clear(); toDestroy.Clear();
            Application.isPlaying = false;
        }

        /// <summary>Enters play mode: Awake then OnEnable on every active component, in creation order.</summary>
        public static void EnterPlayMode()
        {
            Application.isPlaying = true;
            foreach (var c in Components().ToList())
                if (c.gameObject.activeInHierarchy) Wake(c);
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / Time.deltaTime)); }

        public static void SetMousePosition(Vector3 screenPosition) { Input.mousePosition = screenPosition; }
        public static void PressMouseButton(int button) { Input.buttonsDown.Add(button); }
        public static void PressKey(string key) { Input.keysDown.Add(key); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours())
                if (b.isActiveAndEnabled && started.Add(b)) Send(b, "Start");
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "Update");
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.waitingFor is WaitForEndOfFrame || co.waitingFor is Coroutine) continue;
                if (co.waitingFor is WaitForSeconds ? Time.time >= co.resumeAt - 1e-5f : frame >= co.resumeFrame) Resume(co);
            }
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "LateUpdate");
            endOfFrame = true;
            foreach (var co in coroutines.ToList())
                if (!co.done && co.waitingFor is WaitForEndOfFrame && co.resumeFrame <= frame) Resume(co);
            endOfFrame = false;
            foreach (var o in toDestroy.ToList()) Destroy(o, true);
            toDestroy.Clear();
            Input.buttonsDown.Clear();
            Input.keysDown.Clear();
            if (reloadPending)
            {
                reloadPending = false;
                ClearScene();
                sceneBuilder();
                EnterPlayMode();
            }
        }

        // ---- scene bookkeeping -------------------------------------------------------------

        internal static IEnumerable<Component> Components()
        {
            return all.Where(c => !c.destroyed).ToList();
        }
        static List<Behaviour> Behaviours() { return Components().OfType<Behaviour>().ToList(); }

        internal static void RequestReload() { reloadPending = true; }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) UpgradeTransform(go);
                return go.transform;
            }
            if (NeedsRect(type) && !(go.transform is RectTransform)) UpgradeTransform(go);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            all.Add(c);
            SetSerializedDefaults(c, new HashSet<Type>());
            if (!Application.isPlaying) Send(c, "Reset");
            else if (go.activeInHierarchy) Wake(c);
            return c;
        }

        static bool NeedsRect(Type t)
        {
            return typeof(UI.Graphic).IsAssignableFrom(t) || typeof(UI.Selectable).IsAssignableFrom(t)
                || typeof(Canvas).IsAssignableFrom(t) || typeof(UI.VerticalLayoutGroup).IsAssignableFrom(t);
        }

        static void UpgradeTransform(GameObject go)
        {
            var old = go.transform;
            var rect = new RectTransform { gameObject = go, localPosition = old.localPosition, localScale = old.localScale };
            rect._parent = old._parent;
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = rect;
            rect.children.AddRange(old.children);
            foreach (var child in old.children) child._parent = rect;
            go.components[0] = rect;
        }

        static void Wake(Component c)
        {
            if (awoken.Add(c)) Send(c, "Awake");
            if (c is Behaviour b && b.isActiveAndEnabled && !c.destroyed) Send(c, "OnEnable");
        }

        internal static List<Behaviour> ActiveBehaviours(GameObject go)
        {
            var list = new List<Behaviour>();
            if (!Application.isPlaying) return list;
            Gather(go, list);
            return list;
        }
        static void Gather(GameObject go, List<Behaviour> list)
        {
            list.AddRange(go.components.OfType<Behaviour>().Where(b => b.isActiveAndEnabled));
            foreach (var t in go.transform.children) Gather(t.gameObject, list);
        }
        static void AllComponents(GameObject go, List<Component> list)
        {
            list.AddRange(go.components);
            foreach (var t in go.transform.children) AllComponents(t.gameObject, list);
        }

        internal static void ActivationChanged(GameObject go, List<Behaviour> before)
        {
            if (!Application.isPlaying) return;
            var all = new List<Component>();
            AllComponents(go, all);
            foreach (var c in all)
            {
                var b = c as Behaviour;
                bool was = b != null && before.Contains(b);
                if (c.gameObject.activeInHierarchy && (b == null || !was)) Wake(c);
                else if (was && !b.isActiveAndEnabled) Disabled(b);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool was)
        {
            if (!Application.isPlaying) return;
            if (!was && b.isActiveAndEnabled) Wake(b);
            else if (was && !b.isActiveAndEnabled) Disabled(b);
        }

        static void Disabled(Behaviour b)
        {
            Send(b, "OnDisable");
            // Here OnDisable also stops the behaviour's coroutines when only its enabled flag
            // turns off. Unity stops coroutines only when the GameObject is deactivated or the
            // behaviour is destroyed, not when it is merely disabled.
            if (b is MonoBehaviour m) StopCoroutines(m);
        }

        internal static void Destroy(Object obj, bool now)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (!now && Application.isPlaying) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); return; }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject, true);
                foreach (var c in go.components.ToList()) Destroy(c, true);
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                // A destroyed component gets OnDisable if it was active but never OnDestroy. Unity
                // also sends OnDestroy to a MonoBehaviour when it is destroyed.
                if (c is Behaviour b && b.isActiveAndEnabled && Application.isPlaying) Disabled(b);
                c.destroyed = true;
                all.Remove(c);
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- messages ----------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(Members | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
                if (m != null) return m;
            }
            return null;
        }

        static void Send(Component c, string message)
        {
            var m = FindMethod(c.GetType(), message);
            if (m == null) return;
            // The return value is dropped, so a Start or other message declared as IEnumerator
            // never runs its body here. Unity runs such a Start as a coroutine.
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // ---- coroutines --------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner).ToList()) StopCoroutine(co);
        }

        internal static void StopCoroutine(Coroutine co)
        {
            co.done = true;
            co.stopped = true;
            coroutines.Remove(co);
        }

        static void Resume(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.stopped) return;
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (var waiter in coroutines.Where(w => w.waitingFor == co).ToList()) Resume(waiter);
                return;
            }
            var y = co.routine.Current;
            if (y is IEnumerator nested) y = co.owner.StartCoroutine(nested);
            co.waitingFor = y;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            co.resumeFrame = y is WaitForEndOfFrame && !endOfFrame ? frame : frame + 1;
            if (y is Coroutine inner && inner.done) Resume(co);
        }

        // ---- serialized fields -------------------------------------------------------------

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) return false;
            var attrs = f.GetCustomAttributes(true).Select(a => a.GetType().Name).ToList();
            if (attrs.Contains("DontSerializeAttribute")) return false;
            return f.IsPublic || attrs.Contains("SerializeField") || attrs.Contains("SerializeFieldAttribute") || attrs.Contains("SerializeAttribute");
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Members | BindingFlags.DeclaredOnly)) yield return f;
        }

        static bool PlainClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static object NewValue(Type t, HashSet<Type> seen)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (!PlainClass(t) || seen.Contains(t)) return null;
            var value = Activator.CreateInstance(t);
            seen.Add(t);
            SetSerializedDefaults(value, seen);
            seen.Remove(t);
            return value;
        }

        static void SetSerializedDefaults(object target, HashSet<Type> seen)
        {
            foreach (var f in Fields(target.GetType()))
                if (Serialized(f) && f.GetValue(target) == null)
                {
                    var v = NewValue(f.FieldType, seen);
                    if (v != null) f.SetValue(target, v);
                }
        }

        // ---- Instantiate -------------------------------------------------------------------

        internal static Object Instantiate(Object original)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = CloneObject(go, null, map);
            var comps = new List<Component>();
            AllComponents(copy, comps);
            foreach (var c in comps)
            {
                var source = map.First(p => p.Value == (object)c).Key;
                // Every instance field without NonSerialized is copied, private ones included, and
                // CopyValue deep-copies dictionaries and any class with a parameterless
                // constructor. Unity's Instantiate copies only serialized data, so private fields
                // without SerializeField and types Unity cannot serialize come back at their
                // defaults there.
                foreach (var f in Fields(c.GetType()))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && f.DeclaringType != typeof(Component) && !typeof(Transform).IsAssignableFrom(f.DeclaringType))
                        f.SetValue(c, CopyValue(f.GetValue(source), map));
            }
            if (Application.isPlaying)
                foreach (var c in comps) if (c.gameObject.activeInHierarchy) Wake(c);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            if (source.transform is RectTransform) UpgradeTransform(go);
            var t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = t;
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                all.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) CloneObject(child.gameObject, t, map);
            return go;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object || value is Delegate) return value;
            var type = value.GetType();
            if (type.IsArray)
            {
                var src = (Array)value;
                var arr = Array.CreateInstance(type.GetElementType(), src.Length);
                map[value] = arr;
                for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map), i);
                return arr;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map);
                return copy;
            }
            if (type.IsValueType || type.Assembly == typeof(object).Assembly || type.GetConstructor(Type.EmptyTypes) == null) return value;
            var obj = Activator.CreateInstance(type);
            map[value] = obj;
            foreach (var f in Fields(type))
                if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(obj, CopyValue(f.GetValue(value), map));
            return obj;
        }
    }
}
