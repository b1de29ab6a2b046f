// Stand-in for the Unity player loop: keeps the scene's objects, sends their messages, runs
// frames, fixed steps, coroutines, destruction at the end of the frame and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static List<GameObject> pending;
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static float fixedAccumulator;

        internal static bool Building
        {
            get { return pending != null; }
        }

        internal static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            loads.Clear();
            pending = null;
            fixedAccumulator = 0;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => go.inScene && !go.destroyed).ToArray();
        }

        internal static IEnumerable<Component> SceneComponents(Type type)
        {
            return SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToArray()).Where(type.IsInstanceOfType);
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray())
                .Where(b => b.enabled && b.awoken).ToArray();
        }

        internal static void Build(Action build)
        {
            if (pending != null)
            {
                build();
                return;
            }
            pending = new List<GameObject>();
            try
            {
                build();
            }
            finally
            {
                List<GameObject> activated = pending;
                pending = null;
                foreach (GameObject go in activated)
                {
                    if (go.inScene && go.activeInHierarchy)
                    {
                        Activate(go);
                    }
                }
            }
        }

        private static void Activate(GameObject go)
        {
            if (pending != null)
            {
                if (!pending.Contains(go))
                {
                    pending.Add(go);
                }
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Activate(behaviour);
            }
        }

        private static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.gameObject.activeInHierarchy || behaviour.destroyed)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                Send(behaviour, "OnEnable");
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.awoken && behaviour.enabled)
                {
                    Send(behaviour, "OnDisable");
                }
                behaviour.coroutines.Clear();
            }
        }

        private static IEnumerable<GameObject> ActiveSubtree(GameObject go)
        {
            if (!go.activeSelfValue || go.destroyed)
            {
                yield break;
            }
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject descendant in ActiveSubtree(child.gameObject))
                {
                    yield return descendant;
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (!go.inScene || active == wasActive)
            {
                return;
            }
            bool self = go.activeSelfValue;
            go.activeSelfValue = true;
            GameObject[] subtree = ActiveSubtree(go).ToArray();
            go.activeSelfValue = self;
            foreach (GameObject descendant in subtree)
            {
                if (active)
                {
                    Activate(descendant);
                }
                else
                {
                    Deactivate(descendant);
                }
            }
        }

        internal static void ComponentAdded(Component component)
        {
            GameObject go = component.gameObject;
            if (component is MonoBehaviour behaviour && go.inScene && go.activeInHierarchy)
            {
                if (pending != null)
                {
                    Activate(go);
                    return;
                }
                Activate(behaviour);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour mono && mono.awoken && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy)
            {
                Send(mono, behaviour.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static object Send(Component component, string name, object argument = null)
        {
            MethodInfo method = FindMessage(component.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
                return method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(Behaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
            }
            messages[(type, name)] = found;
            return found;
        }

        internal static void Frame(float deltaTime)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                if (Send(behaviour, "Start") is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }

            Time.realtimeSinceStartup += deltaTime;
            // The frame's deltaTime is not capped here, while Unity limits it to
            // Time.maximumDeltaTime. So after a long frame this stub runs every fixed step it owes
            // rather than a bounded number.
            Time.deltaTime = deltaTime * Time.timeScale;
            float frameTime = Time.time + Time.deltaTime;
            float frameDeltaTime = Time.deltaTime;
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.time = Mathf.Min(Time.time + Time.fixedDeltaTime, frameTime);
                // Inside FixedUpdate Unity's deltaTime is the fixed step.
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
                {
                    Send(behaviour, "FixedUpdate");
                }
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDeltaTime;
            Time.time = frameTime;

            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, "Update");
            }
            // No LateUpdate message is sent at any point in the frame, whereas Unity calls
            // LateUpdate on each enabled script after Update and the animation step.
            foreach (Component component in SceneComponents(typeof(Behaviour)).Where(c => ((Behaviour)c).enabled))
            {
                (component as AI.NavMeshAgent)?.Tick();
                (component as Animator)?.Tick();
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (behaviour.coroutines.Contains(coroutine))
                    {
                        coroutine.Step();
                    }
                }
            }
            Host.Gui.Clear();
            // OnGUI is sent once per frame here, while Unity sends it at least twice per frame,
            // for the layout and repaint events, and again for each input event.
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, "OnGUI");
            }
            EndOfFrame();
        }

        private static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> entry in destroyQueue.Where(e => e.Value <= Time.time).ToArray())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
            foreach (AsyncOperation load in loads.ToArray())
            {
                loads.Remove(load);
                SceneManager.Load(load);
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                bool active = go.inScene && go.activeInHierarchy;
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in go.components.ToArray())
                {
                    DestroyComponent(component, active);
                }
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component, component.gameObject.inScene && component.gameObject.activeInHierarchy);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component component, bool active)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (active && behaviour.awoken && behaviour.enabled)
                {
                    Send(behaviour, "OnDisable");
                }
                if (behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                behaviour.coroutines.Clear();
            }
            component.destroyed = true;
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in SceneObjects().Where(go => go.transform.parent == null && !go.keepOnLoad))
            {
                DestroyNow(go);
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform._parent = parent;
                parent.children.Add(copy.transform);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            else if (worldPositionStays)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            bool inScene = parent == null || parent.gameObject.inScene;
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                go.inScene = inScene;
            }
            if (inScene)
            {
                foreach (GameObject go in ActiveSubtree(copy).ToArray())
                {
                    if (go.activeInHierarchy)
                    {
                        Activate(go);
                    }
                }
            }
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var transform = (Transform)Activator.CreateInstance(source.transform.GetType(), true);
            var copy = new GameObject(source.name, false, transform);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)New(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform._parent = transform;
                transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsNotSerialized &&
                   (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth = 0)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field) && Copyable(field.FieldType))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source) ?? Deserialized(field.FieldType, depth), map, depth));
                    }
                }
            }
        }

        /// <summary>
        /// What Unity's deserialisation leaves in a serialized field that holds nothing: an empty
        /// array or list, a new instance of a serializable class (7 levels deep at most).
        /// </summary>
        private static object Deserialized(Type type, int depth)
        {
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (depth < 7 && !typeof(Object).IsAssignableFrom(type) && !type.IsValueType && type != typeof(string) && !type.IsAbstract)
            {
                return New(type);
            }
            return null;
        }

        internal static void FillSerialized(Component component)
        {
            CopyFields(component, component, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        /// <summary>
        /// A new instance with its field initialisers run: through the parameterless constructor,
        /// or for a script that has none, the shortest one given default arguments.
        /// </summary>
        internal static object New(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            object instance = constructor == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : constructor.Invoke(constructor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
            return instance;
        }

        private static bool Copyable(Type type)
        {
            if (type.IsArray)
            {
                // Recursing into element types lets nested arrays and lists count as copyable, as
                // in List<int[]>. Unity's serializer skips fields of nested container types, so an
                // Instantiate there leaves such fields at their initial values instead of copying
                // them.
                return Copyable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Copyable(type.GetGenericArguments()[0]);
            }
            // Any struct counts as copyable here and is copied whole, so a struct without
            // [Serializable] is duplicated by value. Unity serializes only its own built-in
            // structs and those marked [Serializable], and copies only their serialized fields.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType ||
                   typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            object instance = New(value.GetType());
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
