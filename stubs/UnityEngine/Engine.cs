// Stand-in for the Unity engine: the player loop that calls the scripts' messages by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class PendingInvoke
        {
            public readonly MonoBehaviour target;
            public readonly string method;
            public float time;
            public readonly float repeatRate;

            public PendingInvoke(MonoBehaviour target, string method, float time, float repeatRate)
            {
                this.target = target;
                this.method = method;
                this.time = time;
                this.repeatRate = repeatRate;
            }
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Walk(GameObject go, Func<GameObject, bool> enter, Action<GameObject> visit)
        {
            if (go.destroyed || !enter(go)) return;
            visit(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, enter, visit);
        }

        internal static List<GameObject> ActiveObjects()
        {
            var found = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Walk(root, go => go.activeSelf, found.Add);
            return found;
        }

        internal static List<T> ActiveBehaviours<T>() where T : Behaviour
        {
            var found = new List<T>();
            foreach (GameObject go in ActiveObjects()) found.AddRange(go.components.OfType<T>().Where(b => b.enabled));
            return found;
        }

        // The most derived method of that name, taking the arguments given or none.
        private static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            if (methods.TryGetValue((type, name, argumentCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (m.GetParameters().Length == argumentCount || m.GetParameters().Length == 0))
                    .OrderBy(m => m.GetParameters().Length == argumentCount ? 0 : 1).FirstOrDefault();
            methods[(type, name, argumentCount)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour behaviour, string name, object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name, args == null ? 0 : args.Length);
            if (method == null || behaviour.destroyed) return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                exceptions.Add(e.InnerException);
                Console.WriteLine("Exception in " + behaviour.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake", null);
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) Send(behaviour, "OnEnable", null);
        }

        // Objects that become active wake in hierarchy order; a script may deactivate others while waking.
        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (active)
            {
                Walk(go, o => o.activeInHierarchy, o =>
                {
                    foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray())
                        if (o.activeInHierarchy && !behaviour.destroyed) Wake(behaviour);
                });
                return;
            }
            Walk(go, o => o == go || o.activeSelf, o =>
            {
                foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    coroutines.RemoveAll(c => c.owner == behaviour);
                    if (behaviour.enabled && behaviour.awoken) Send(behaviour, "OnDisable", null);
                }
            });
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) ActiveChanged(go, false);
            var all = new List<GameObject>();
            Walk(go, o => true, all.Add);
            foreach (GameObject o in all)
                foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray())
                    if (behaviour.awoken) Send(behaviour, "OnDestroy", null);
            if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform); else roots.Remove(go);
            foreach (GameObject o in all)
            {
                o.destroyed = true;
                foreach (Component c in o.components) c.destroyed = true;
            }
        }

        internal static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                coroutines.RemoveAll(c => c.owner == behaviour);
                if (behaviour.enabled && behaviour.awoken && behaviour.gameObject.activeInHierarchy) Send(behaviour, "OnDisable", null);
                if (behaviour.awoken) Send(behaviour, "OnDestroy", null);
            }
            component.gameObject.components.Remove(component);
            component.destroyed = true;
        }

        // Copies a whole object tree; references inside the tree point at the copies.
        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPositionField = position;
            copy.transform.localRotationField = rotation;
            roots.Add(copy);
            if (copy.activeSelf) ActiveChanged(copy, true);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            copy.activeSelfField = source.activeSelfField;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPositionField = source.transform.localPositionField;
            copy.transform.localRotationField = source.transform.localRotationField;
            copy.transform.localScaleField = source.transform.localScaleField;
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = CopyTree(child.gameObject, map).transform;
                childCopy.parentField = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field of the component is copied, private and non-serialized ones
            // included, whereas Unity's Instantiate carries over only serialized fields and leaves
            // the rest at the values the constructor gives them.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(to, Remap(field.GetValue(from), map));
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain class or a dictionary, is shared
            // by the original and the copy here, whereas Unity gives the copy its own instance of
            // a serializable class and does not copy unserialized types.
            return value;
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutine.lastFrame = Time.frameCount;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                exceptions.Add(e);
                Console.WriteLine("Exception in coroutine of " + coroutine.owner.GetType().Name + ": " + e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            if (coroutine.wait is WaitForSeconds wait) coroutine.resumeAt = Time.time + wait.seconds;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine) || coroutine.owner.destroyed) continue;
                if (coroutine.wait is WaitForEndOfFrame)
                {
                    if (endOfFrame) Step(coroutine);
                }
                else if (!endOfFrame && coroutine.lastFrame < Time.frameCount)
                {
                    if (coroutine.wait is WaitForSeconds && Time.time < coroutine.resumeAt) continue;
                    if (coroutine.wait is Coroutine inner && !inner.done) continue;
                    Step(coroutine);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke invoke in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray())
            {
                if (!invokes.Contains(invoke)) continue;
                if (invoke.repeatRate > 0f) invoke.time += invoke.repeatRate; else invokes.Remove(invoke);
                if (invoke.target.destroyed) invokes.Remove(invoke);
                else Send(invoke.target, invoke.method, null);
            }
        }

        internal static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly a sixtieth of a second of unscaled time in this stub, and
            // realtimeSinceStartup advances by that same step, whereas Unity measures the real
            // time that passed between frames.
            Time.unscaledDeltaTime = 1f / 60f;
            Time.realtimeSinceStartup += Time.unscaledDeltaTime;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            float frameDelta = Time.deltaTime;
            Time.fixedAccumulator += frameDelta;
            while (Time.fixedAccumulator >= Time.fixedDeltaTime)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour behaviour in ActiveBehaviours<MonoBehaviour>())
                    if (behaviour.isActiveAndEnabled) Send(behaviour, "FixedUpdate", null);
                foreach (GameObject go in ActiveObjects())
                    foreach (Rigidbody2D body in go.components.OfType<Rigidbody2D>()) body.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;

            foreach (MonoBehaviour behaviour in ActiveBehaviours<MonoBehaviour>())
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
            foreach (MonoBehaviour behaviour in ActiveBehaviours<MonoBehaviour>())
                if (behaviour.started && behaviour.isActiveAndEnabled) Send(behaviour, "Update", null);
            RunInvokes();
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            Input.EndFrame();
        }

        internal static void Broadcast(string message, object[] args)
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours<MonoBehaviour>()) Send(behaviour, message, args);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }
}
