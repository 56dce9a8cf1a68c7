// Stand-in for the game engine: the world of live objects, message sending, coroutines, the frame
// and Instantiate's copy. Internal to the stand-in; EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        internal static bool building;
        internal static bool throwExceptions;
        internal static float scaledTime;
        internal static string pendingLoad;

        private class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal float resumeAt;
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects) Kill(go);
            objects.Clear();
            pendingDestroy.Clear();
            pendingStart.Clear();
            routines.Clear();
            touching.Clear();
            scenes.Clear();
            sceneOrder.Clear();
            building = false;
            scaledTime = 0;
            pendingLoad = null;
        }

        /// <summary>
        /// This only marks the object and its components as destroyed and sends no message. Unity
        /// sends OnDisable and OnDestroy to the scripts of an object it destroys.
        /// </summary>
        private static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        internal static Component NewComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            return c;
        }

        // ---- activation: Awake and OnEnable when a component first becomes active, Start before
        // its first Update

        internal static void Wake(GameObject go)
        {
            if (building || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) WakeComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake", null);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.live || b.destroyed) return;
            b.live = true;
            if (b is MonoBehaviour)
            {
                Send(b, "OnEnable", null);
                if (!b.started && !pendingStart.Contains((MonoBehaviour)b)) pendingStart.Add((MonoBehaviour)b);
            }
            else
            {
                b.OnEngineEnable();
            }
        }

        /// <summary>
        /// Deactivation here only clears the live flag and sends no message. Unity calls OnDisable
        /// on each enabled script that goes inactive.
        /// </summary>
        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is Behaviour) ((Behaviour)c).live = false;
            }
            foreach (Transform child in go.transform.children) Sleep(child.gameObject);
        }

        // ---- messages: found by name on the most derived class that declares one

        private static MethodInfo FindMessage(Type type, string name)
        {
            MethodInfo m;
            if (messages.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1)
                    {
                        m = candidate;
                        break;
                    }
                }
            }
            messages[(type, name)] = m;
            return m;
        }

        /// <summary>Calls the message with or without its argument; true when the component has it.
        /// An IEnumerator result runs as a coroutine. An AnimationEvent argument hands on the
        /// parameter that the method takes.</summary>
        internal static bool Send(Component c, string name, object arg)
        {
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                AnimationEvent e = arg as AnimationEvent;
                // An event method taking a string gets stringParameter, and any other single
                // parameter gets floatParameter. Unity can also pass intParameter, an object
                // reference or the AnimationEvent itself, so a method declared with an
                // AnimationEvent parameter is handed a float in this stub.
                if (e != null) arg = ps[0].ParameterType == typeof(string) ? (object)e.stringParameter : e.floatParameter;
                args = new object[] { arg };
            }
            try
            {
                IEnumerator routine = m.Invoke(c, args) as IEnumerator;
                if (routine != null) StartRoutine(new Routine { owner = (MonoBehaviour)c, body = routine });
            }
            catch (TargetInvocationException ex)
            {
                if (throwExceptions) ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                Debug.LogError(ex.InnerException);
            }
            return true;
        }

        /// <summary>Sends to every script on the object.</summary>
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) received |= Send(c, name, arg);
            }
            return received;
        }

        internal static void SendToAll(string name, object arg)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy) SendToObject(go, name, arg);
            }
        }

        private static void StartRoutine(Routine r)
        {
            if (!r.body.MoveNext()) return;
            // Any yielded value other than WaitForSeconds, a nested coroutine included, resumes on
            // the next frame in this stub. Unity waits for a yielded coroutine to finish first.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.resumeAt = scaledTime + (wait != null ? wait.seconds : 0);
            if (!routines.Contains(r)) routines.Add(r);
        }

        // ---- the frame

        internal static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            scaledTime += Time.deltaTime;

            foreach (MonoBehaviour b in pendingStart.ToArray())
            {
                if (b.destroyed) pendingStart.Remove(b);
                else if (b.live)
                {
                    pendingStart.Remove(b);
                    b.started = true;
                    Send(b, "Start", null);
                }
            }

            Triggers();
            ForEachLive(b => { if (b.started) Send(b, "Update", null); });

            foreach (Routine r in routines.ToArray())
            {
                routines.Remove(r);
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) continue;
                if (scaledTime < r.resumeAt) routines.Add(r);
                else StartRoutine(r);
            }

            foreach (GameObject go in objects.ToArray())
            {
                Animation a = go.animation;
                if (a != null && a.live && go.activeInHierarchy) a.Advance(Time.deltaTime);
            }

            ForEachLive(b => { if (b.started) Send(b, "OnGUI", null); });
            Input.touches = new Touch[0];
            DestroyPending();
            if (pendingLoad != null) Load(pendingLoad);
        }

        private static void ForEachLive(Action<MonoBehaviour> act)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.live && !b.destroyed && go.activeInHierarchy) act(b);
                }
            }
        }

        /// <summary>OnTriggerEnter(other) to both objects when two enabled colliders' bounds begin
        /// to overlap.</summary>
        private static void Triggers()
        {
            // Unlike Unity, no Rigidbody is required and no isTrigger flag is consulted. Overlap
            // is judged by axis-aligned bounds alone, the check runs even when timeScale is 0, and
            // neither OnTriggerStay nor OnTriggerExit is ever sent.
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in objects)
            {
                Collider c = go.collider;
                if (c != null && c.enabled && go.activeInHierarchy) colliders.Add(c);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].bounds.Intersects(colliders[j].bounds)) now.Add((colliders[i], colliders[j]));
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider a, Collider b) in now)
            {
                if (before.Contains((a, b))) continue;
                SendToObject(a.gameObject, "OnTriggerEnter", b);
                SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
        }

        private static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                GameObject go = o as GameObject;
                Component c = o as Component;
                if (go != null) DestroyTree(go, true);
                else if (c != null && !(c is Transform))
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        private static void DestroyTree(GameObject go, bool detach)
        {
            if (go.destroyed) return;
            if (detach) go.transform.SetParent(null);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, false);
            Kill(go);
            objects.Remove(go);
        }

        // ---- level loading: objects not kept are destroyed, the host builds the scene, the scene
        // wakes, then every object gets OnLevelWasLoaded

        internal static void Load(string level)
        {
            pendingLoad = null;
            Action build;
            if (!scenes.TryGetValue(level, out build))
            {
                Debug.LogError("Level '" + level + "' is not registered");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept) DestroyTree(go, false);
            }
            pendingDestroy.RemoveAll(o => o.destroyed);
            Application.loadedLevelName = level;
            Build(build);
            SendToAll("OnLevelWasLoaded", sceneOrder.IndexOf(level));
        }

        /// <summary>Builds objects without waking them, then wakes them all, as a loaded scene.</summary>
        internal static void Build(Action build)
        {
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) Wake(go);
            }
        }

        // ---- Instantiate: copies the hierarchy and its serialized fields; references into the
        // copied hierarchy point at the copy

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.transform.localPosition = source.transform.position;
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, typeof(Object), map);
            }
            Wake(copy);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = source.active;
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = NewComponent(go, c.GetType());
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void CopyFields(object source, object target, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) return false;
            return IsSerializable(f.FieldType);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || ((t.Attributes & TypeAttributes.Serializable) != 0 && t.IsClass && !t.IsGenericType && t != typeof(object));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (o != null)
            {
                Object copied;
                return map.TryGetValue(o, out copied) ? copied : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array result = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
                return result;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList result = (IList)Activator.CreateInstance(t);
                foreach (object item in list) result.Add(CopyValue(item, map));
                return result;
            }
            object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, instance, typeof(object), map);
            return instance;
        }
    }
}
