// Stand-in only (no Unity counterpart): the frame loop, life cycle, coroutines, Invoke, Destroy and Instantiate of the stand-in engine.
// For the other stand-ins (same assembly):
//   using (Engine.AssetScope()) { ... }  GameObjects created inside are assets (prefabs): no life-cycle calls, not found by
//                                        Find/FindObjectOfType, not in a scene; Instantiate of them makes live copies.
//   Engine.RequestQuit()                 what Application.Quit does.
//   Engine.LiveObjects()                 the GameObjects in the world (not destroyed, not assets), in creation order.
//   Instantiate copies, per component: in game scripts the fields Unity serializes (public or [SerializeField], not
//   [NonSerialized], no delegates); in the stand-ins' own components every field. Lists, arrays and [Serializable]
//   classes are copied deeply; references to objects inside the copied hierarchy point to the copies, and so do the
//   UnityEvent listeners on them (as a prefab's persistent listeners do).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;
#pragma warning disable SYSLIB0050 // Unity's serialization rules use [Serializable] and [NonSerialized]

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Step advances the clock by this fixed amount, 1/30 s unless set, whereas Unity
        /// measures how long each frame really took; so the number of fixed steps per frame and the
        /// timing of WaitForSeconds come out the same on every run.
        /// </summary>
        public static float FrameTime { get; set; } = 1f / 30f;
        public static bool IsQuitRequested { get; private set; }
        /// <summary>Exceptions thrown by script callbacks (Unity logs them and goes on; so does this, and keeps them here).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double at)> _pendingDestroy = new List<(Object, double)>();
        static int _assetDepth, _suspend;
        static bool _resetting;

        class InvokeEntry { public MonoBehaviour owner; public string name; public double at; public float repeat; }

        /// <summary>
        /// Only sets the flag that ends Run early; no OnApplicationQuit or other message is sent
        /// here, whereas Unity sends OnApplicationQuit to the scripts when the application quits.
        /// </summary>
        public static void RequestQuit() => IsQuitRequested = true;

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !IsQuitRequested; i++) Step();
        }

        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !cond(); i++) Step();
            return cond();
        }

        /// <summary>Tells the scripts the application was paused (OnApplicationPause(paused), OnApplicationFocus(!paused)).</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in _behaviours.ToList())
            {
                if (mb._destroyed) continue;
                CallMessage(mb, "OnApplicationPause", paused, false);
                CallMessage(mb, "OnApplicationFocus", !paused, false);
            }
        }

        public static void Step()
        {
            Time.Advance(FrameTime);
            SceneManager.Tick();
            foreach (var mb in _behaviours.ToList())
                if (Eligible(mb) && !mb._started) { mb._started = true; Send(mb, "Start"); }

            while (Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-7)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixedStep = true;
                Each("FixedUpdate");
                Rigidbody.Simulate();
                Contacts.Step();
                foreach (var c in _coroutines.Where(c => c._waitFor is WaitForFixedUpdate).ToList()) Resume(c);
                Time._inFixedStep = false;
            }

            Each("Update");
            foreach (var inv in _invokes.Where(i => i.at <= Time._time + 1e-7).OrderBy(i => i.at).ToList())
            {
                if (!_invokes.Contains(inv)) continue;
                // A rate of 0 repeats here, at most once per Step, and a negative rate acts as a
                // single call; Unity's InvokeRepeating treats a rate of 0 as a single call and
                // throws for any other rate up to 0.00001.
                if (inv.repeat >= 0f) inv.at += Math.Max(inv.repeat, 1e-5f); else _invokes.Remove(inv);
                if (inv.owner._destroyed) { _invokes.Remove(inv); continue; }
                // A name with no matching method is skipped silently here, whereas Unity logs that
                // the Invoke couldn't be called.
                CallMessage(inv.owner, inv.name, null, true);
            }
            foreach (var c in _coroutines.ToList())
                if (!(c._waitFor is WaitForEndOfFrame || c._waitFor is WaitForFixedUpdate) && Ready(c)) Resume(c);
            Animator.UpdateAll();
            Each("LateUpdate");
            // Called once per frame here; Unity calls OnGUI at least twice per frame, for the
            // layout and the repaint events, and again for each input event.
            Each("OnGUI");
            foreach (var c in _coroutines.Where(c => c._waitFor is WaitForEndOfFrame).ToList()) Resume(c);

            foreach (var d in _pendingDestroy.Where(d => d.at <= Time._time + 1e-7).ToList())
            {
                _pendingDestroy.Remove(d);
                DestroyNow(d.obj);
            }
        }

        /// <summary>A fresh empty world: destroys every object, the newest root first (OnDisable/OnDestroy run, their errors ignored), forgets the
        /// scenes and their builders, and resets the clock, the keys, the fingers on the screen and the quit flag.</summary>
        public static void Reset()
        {
            _resetting = true;
            try { foreach (var go in LiveObjects().Where(g => g._transform._parent == null).Reverse().ToList()) DestroyNow(go); }
            finally { _resetting = false; }
            foreach (var go in _objects) // what OnDisable/OnDestroy created meanwhile
            {
                go._destroyed = true;
                foreach (var c in go._components) c._destroyed = true;
            }
            _objects.Clear(); _behaviours.Clear(); _coroutines.Clear(); _invokes.Clear(); _pendingDestroy.Clear();
            Exceptions.Clear();
            _suspend = 0;
            SceneManager.ResetAll();
            Time.Reset();
            Input.Reset();
            Lean.Touch.LeanTouch.Fingers.Clear();
            IsQuitRequested = false;
        }

        // ---------------- assets ----------------
        internal static bool InAssetScope => _assetDepth > 0;
        internal static IDisposable AssetScope() { _assetDepth++; return new Scope(() => _assetDepth--); }
        sealed class Scope : IDisposable
        {
            Action _end;
            public Scope(Action end) { _end = end; }
            public void Dispose() { _end?.Invoke(); _end = null; }
        }

        // ---------------- objects and life cycle ----------------
        internal static void Register(GameObject go) { if (!go._isAsset) _objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() => _objects.Where(g => !g._destroyed).ToList();

        static bool Eligible(MonoBehaviour mb) => !mb._destroyed && mb._enabled && mb._gameObject.activeInHierarchy;

        static void Each(string message)
        {
            foreach (var mb in _behaviours.ToList())
                if (mb._started && Eligible(mb)) Send(mb, message);
        }

        internal static void Awaken(Component c)
        {
            if (_suspend > 0 || c._gameObject._isAsset || !(c is Behaviour b) || b._awoken) return;
            b._awoken = true;
            if (!(c is MonoBehaviour mb)) return;
            _behaviours.Add(mb);
            Send(mb, "Awake");
            if (mb._enabled && !mb._destroyed && mb._gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        // Awake (and OnEnable) for the components not yet awake on the active objects of go's tree
        internal static void AwakenTree(GameObject go)
        {
            if (_suspend > 0 || go._isAsset || go._destroyed || !go.activeInHierarchy) return;
            foreach (var c in go._components.ToList()) Awaken(c);
            foreach (var child in go._transform._children.ToList())
                if (child.gameObject._activeSelf) AwakenTree(child.gameObject);
        }

        // life cycle held back while a scene builder runs, as Unity deserializes a whole scene before its Awakes
        internal static void Build(Action build, Func<IEnumerable<GameObject>> roots)
        {
            _suspend++;
            try { build(); }
            finally { _suspend--; }
            foreach (var go in roots().ToList()) AwakenTree(go);
        }

        // called after go's activeSelf or parent changed; wasActive is its activeInHierarchy before
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (_suspend > 0 || go._isAsset || go.activeInHierarchy == wasActive) return;
            Walk(go, !wasActive);
        }

        static void Walk(GameObject go, bool activating, bool root = true)
        {
            if (!root && !go._activeSelf || go._destroyed) return;
            foreach (var c in go._components.ToList())
            {
                if (activating && !go.activeInHierarchy) return; // an Awake/OnEnable deactivated it
                if (!(c is MonoBehaviour mb) || mb._destroyed) { if (activating) Awaken(c); continue; }
                if (activating)
                {
                    if (!mb._awoken) Awaken(mb);
                    else if (mb._enabled) Send(mb, "OnEnable");
                }
                else
                {
                    if (mb._awoken && mb._enabled) Send(mb, "OnDisable");
                    StopCoroutines(co => co._owner == mb);
                }
            }
            foreach (var child in go._transform._children.ToList()) Walk(child.gameObject, activating, false);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => _pendingDestroy.Add((obj, Time._time + delay));

        /// <summary>
        /// Destroying a Transform does nothing here and gives no message, while Unity logs an error
        /// telling the caller to destroy the GameObject instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go._isAsset) Walk(go, false);
                var all = go.Descendants(true).ToList();
                foreach (var g in all)
                    foreach (var mb in g._components.OfType<MonoBehaviour>())
                        if (mb._awoken && !mb._destroyed) Send(mb, "OnDestroy");
                go._transform._parent?._children.Remove(go._transform);
                foreach (var g in all)
                {
                    g._destroyed = true;
                    foreach (var c in g._components) Forget(c);
                }
                _objects.RemoveAll(g => g._destroyed);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb._awoken)
                {
                    if (mb._enabled && mb._gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c._gameObject._components.Remove(c);
                Forget(c);
            }
            else if (!(obj is Component)) obj._destroyed = true;
        }

        static void Forget(Component c)
        {
            c._destroyed = true;
            if (!(c is MonoBehaviour mb)) return;
            _behaviours.Remove(mb);
            StopCoroutines(co => co._owner == mb);
            _invokes.RemoveAll(i => i.owner == mb);
        }

        // ---------------- messages ----------------
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (_methods.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters && !x.IsGenericMethodDefinition);
            return _methods[key] = m;
        }

        internal static void Send(Behaviour b, string message)
        {
            if (b is MonoBehaviour mb) Call(mb, FindMethod(mb.GetType(), message, 0), null);
        }

        // calls the named method with value (if it takes one) or without arguments; returns its result
        internal static object CallMessage(MonoBehaviour mb, string name, object value, bool withoutArgument = true)
        {
            var m = FindMethod(mb.GetType(), name, 1);
            if (m != null && (value != null || !withoutArgument)) return Call(mb, m, new[] { value });
            m = withoutArgument ? FindMethod(mb.GetType(), name, 0) : null;
            return m == null ? null : Call(mb, m, null);
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e)
            {
                if (_resetting) return null;
                Exceptions.Add(e);
                Debug.LogException(e);
                return null;
            }
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) return null;
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = owner, _root = routine, _methodName = methodName };
            c._stack.Push(routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in _coroutines.Where(which).ToList()) { c._done = true; _coroutines.Remove(c); }
        }

        static bool Ready(Coroutine c)
        {
            switch (c._waitFor)
            {
                case Coroutine inner: return inner._done;
                case AsyncOperation op: return op.isDone;
                case WaitForSeconds _: return Time.frameCount > c._yieldFrame && Time._time + 1e-6 >= c._resumeAt;
                default: return Time.frameCount > c._yieldFrame;
            }
        }

        static void Resume(Coroutine c)
        {
            if (c._done) return;
            if (c._owner._destroyed) { StopCoroutines(x => x == c); return; }
            Advance(c);
        }

        // runs the coroutine until it yields something to wait for, or ends
        static void Advance(Coroutine c)
        {
            while (!c._done)
            {
                var top = c._stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Exceptions.Add(e);
                    Debug.LogException(e);
                    StopCoroutines(x => x == c);
                    return;
                }
                if (c._done) return;
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count > 0) continue;
                    StopCoroutines(x => x == c);
                    foreach (var waiter in _coroutines.Where(w => w._waitFor == c).ToList()) Resume(waiter);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c._stack.Push(nested); continue; }
                c._waitFor = y;
                c._yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c._resumeAt = Time._time + w._seconds;
                return;
            }
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
            => _invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time._time + time, repeat = repeat });
        internal static void CancelInvokes(MonoBehaviour owner, string name)
            => _invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name));
        internal static bool IsInvoking(MonoBehaviour owner, string name) => _invokes.Any(i => i.owner == owner && i.name == name);

        // ---------------- Instantiate ----------------
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = original.ShallowCopy();
                map[original] = copy;
                CopyFields(original, copy, map);
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            GameObject root;
            _suspend++;
            try
            {
                var pairs = new List<(Component, Component)>();
                root = CopyTree(src, map, pairs);
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
                root._name = src._name + "(Clone)";
                var t = root._transform;
                if (position.HasValue)
                {
                    t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent != null && worldStays)
                {
                    t._localPosition = src._transform.position;
                    t._localRotation = src._transform.rotation;
                    t._localScale = src._transform.lossyScale;
                    t.SetParent(parent, true);
                }
                else if (parent != null) t.SetParent(parent, false);
                else
                {
                    t._localPosition = src._transform.position;
                    t._localRotation = src._transform.rotation;
                }
            }
            finally { _suspend--; }
            AwakenTree(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src._name, src._transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                _activeSelf = src._activeSelf, tag = src.tag, layer = src.layer
            };
            map[src] = go;
            foreach (var c in src._components)
            {
                var copy = c is Transform ? go._transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) { copy._gameObject = go; go._components.Add(copy); }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src._transform._children)
            {
                var cg = CopyTree(child.gameObject, map, pairs);
                cg._transform._parent = go._transform;
                go._transform._children.Add(cg._transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool all = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Component) || t == typeof(Transform) && (f.Name == "_parent" || f.Name == "_children")) continue;
                    if (t == typeof(Behaviour) && f.Name != "_enabled") continue;
                    if (!all && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.IsInitOnly)) continue;
                    if (!Copyable(f.FieldType, all)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), all, map, depth));
                }
            }
        }

        static bool Copyable(Type type, bool all)
        {
            if (typeof(Delegate).IsAssignableFrom(type)) return all;
            var element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            // The element type decides alone, so a list of lists or an array of arrays counts as
            // copyable here, though Unity's serializer leaves such nested collections out, so
            // Instantiate copies them here where Unity would not.
            if (element != null) return Copyable(element, all);
            // Any struct counts as copyable here even without [Serializable], while Unity
            // serializes a struct of the game's own only when it is [Serializable], so Instantiate
            // copies such fields here where Unity leaves them at their constructed values.
            return all || type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || Serializable(type) && !type.IsGenericType && !type.IsAbstract && !type.IsInterface;
        }

        /// <summary>As Unity's serializer does for a new component: serialized fields of the game's own
        /// types that are null get an empty list, array or [Serializable] class instance.</summary>
        internal static void FillSerialized(object obj, int depth = 0)
        {
            for (var t = obj.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(obj) != null) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                    else if (ft == typeof(string)) f.SetValue(obj, "");
                    else if (Serializable(ft) && !ft.IsGenericType && !ft.IsAbstract && !ft.IsInterface && !typeof(Object).IsAssignableFrom(ft) && depth < 7
                        && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        var v = Activator.CreateInstance(ft, true);
                        FillSerialized(v, depth + 1);
                        f.SetValue(obj, v);
                    }
                }
        }

        static bool Serializable(Type type) => (type.Attributes & TypeAttributes.Serializable) != 0;

        static object CopyValue(object v, bool all, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            // a listener on an object is kept (on the copy of one inside the hierarchy); a runtime lambda is dropped
            if (v is Delegate d) return !(d.Target is Object o) ? null : map.TryGetValue(o, out var to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), all, map, depth), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v)
                {
                    var c = CopyValue(e, all, map, depth);
                    if (c != null || !(e is Delegate)) list.Add(c);
                }
                return list;
            }
            if (!Serializable(type) || type.IsGenericType || depth >= 10) return all ? v : null;
            var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }
    }
}
