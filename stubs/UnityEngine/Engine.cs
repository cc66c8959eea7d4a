// Stand-in for the Unity player: the frame loop, messages, coroutines, scenes, placeholders for scene and prefab files, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<string, Type[]> _scenes = new Dictionary<string, Type[]>();
        private static readonly Dictionary<string, Type> _prefabs = new Dictionary<string, Type>();
        private static readonly Dictionary<(Type, string), int> _arrayLengths = new Dictionary<(Type, string), int>();
        private static readonly HashSet<(Type, string)> _pointAtSelf = new HashSet<(Type, string)>();
        private static readonly HashSet<(Type, string)> _leaveEmpty = new HashSet<(Type, string)>();
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Queue<(string, LoadSceneMode)> _sceneRequests = new Queue<(string, LoadSceneMode)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();
        private static Scene _activeScene;
        private static int _building;
        private static int _ticks;

        public static void RegisterScene(string name, params Type[] rootComponents) => _scenes[name] = rootComponents;

        public static void RegisterPrefab(string resourcePath, Type componentType) => _prefabs[resourcePath] = componentType;

        public static void SetArrayLength(Type type, string field, int length) => _arrayLengths[(type, field)] = length;

        public static void PointAtSelf(Type type, string field) => _pointAtSelf.Add((type, field));

        public static void LeaveEmpty(Type type, string field) => _leaveEmpty.Add((type, field));

        public static IEnumerable<GameObject> GameObjects => _objects.ToArray();

        /// <summary>
        /// Time runs at a fixed 60 frames per second of game time, however long a Frame call really
        /// takes, unlike Unity's measured frame time.
        /// </summary>
        internal static float FrameTime => 1f / 60;

        internal static double Now => _ticks / 60.0;

        internal static Scene ActiveScene => _activeScene;

        /// <summary>
        /// One call is one frame: queued scene loads, then Start, Update, coroutines, end-of-frame
        /// coroutines and queued destroys; unlike the Unity player, no FixedUpdate, LateUpdate or
        /// rendering messages are sent.
        /// </summary>
        public static void Frame()
        {
            _ticks++;
            while (_sceneRequests.Count > 0)
            {
                var (name, mode) = _sceneRequests.Dequeue();
                LoadScene(name, mode);
            }
            for (bool any = true; any;)
            {
                any = false;
                foreach (var behaviour in _behaviours.ToArray())
                {
                    if (behaviour._live && !behaviour._started)
                    {
                        any = behaviour._started = true;
                        Send(behaviour, "Start");
                    }
                }
            }
            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._live && behaviour._started)
                {
                    Send(behaviour, "Update");
                }
            }
            RunCoroutines(false);
            RunCoroutines(true);
            _coroutines.RemoveAll(coroutine => coroutine._done);
            while (_destroyQueue.Count > 0)
            {
                var obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        public static void RunSeconds(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60.0); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// Sends OnApplicationPause(true) and then OnApplicationPause(false) at once to every
        /// awoken behaviour in an active hierarchy, enabled or not, whereas the Unity player sends
        /// each only when the application really pauses or resumes.
        /// </summary>
        public static void Pause()
        {
            foreach (bool paused in new[] { true, false })
            {
                foreach (var behaviour in _behaviours.ToArray())
                {
                    if (behaviour._awoken && behaviour.gameObject.activeInHierarchy)
                    {
                        Send(behaviour, "OnApplicationPause", paused);
                    }
                }
            }
        }

        /// <summary>
        /// Only OnApplicationQuit is sent; unlike quitting the Unity player, no OnDisable or
        /// OnDestroy follows and every object stays alive.
        /// </summary>
        public static void Quit()
        {
            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._awoken)
                {
                    Send(behaviour, "OnApplicationQuit");
                }
            }
        }

        public static void Reset()
        {
            foreach (var gameObject in _objects.ToArray())
            {
                if (gameObject.transform.parent == null)
                {
                    DestroyNow(gameObject);
                }
            }
            foreach (var gameObject in _objects)
            {
                gameObject._destroyed = true;
                gameObject._components.ForEach(component => component._destroyed = true);
            }
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _sceneRequests.Clear();
            _assets.Clear();
            _activeScene = default;
            _ticks = 0;
        }

        #region Objects and messages

        internal static void Register(GameObject gameObject) => _objects.Add(gameObject);

        internal static Component AttachComponent(GameObject gameObject, Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (gameObject.GetComponent(required.m_Type0) == null)
                {
                    AttachComponent(gameObject, required.m_Type0);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return gameObject.transform;
            }
            return AddRaw(gameObject, type);
        }

        private static Component AddRaw(GameObject gameObject, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = gameObject;
            gameObject._components.Add(component);
            if (component is MonoBehaviour behaviour && !gameObject._isAsset)
            {
                _behaviours.Add(behaviour);
            }
            return component;
        }

        // Awake and OnEnable for everything that has come alive in this active hierarchy.
        internal static void Wake(GameObject gameObject)
        {
            if (_building > 0 || gameObject._isAsset || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var component in gameObject._components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (!behaviour._awoken)
                    {
                        behaviour._awoken = true;
                        Send(behaviour, "Awake");
                    }
                    if (behaviour._enabled && !behaviour._live && gameObject.activeInHierarchy)
                    {
                        behaviour._live = true;
                        Send(behaviour, "OnEnable");
                    }
                }
            }
            foreach (var child in gameObject.transform._children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        private static void Sleep(GameObject gameObject)
        {
            foreach (var component in gameObject._components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                }
            }
            foreach (var child in gameObject.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    Sleep(child.gameObject);
                }
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour);
            if (behaviour._live)
            {
                behaviour._live = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void ActivityChanged(GameObject gameObject, bool wasActive)
        {
            if (_building > 0 || gameObject.activeInHierarchy == wasActive)
            {
                return;
            }
            if (wasActive)
            {
                Sleep(gameObject);
            }
            else
            {
                Wake(gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour component)
        {
            if (component is MonoBehaviour behaviour && behaviour._awoken && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour._live = behaviour._enabled;
                Send(behaviour, behaviour._enabled ? "OnEnable" : "OnDisable");
            }
        }

        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!_messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = Array.Find(type.GetMethods(Declared), m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                _messages[key] = method;
            }
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null && !_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy)
                {
                    Sleep(gameObject);
                }
                Kill(gameObject);
                gameObject.transform._parent?._children.Remove(gameObject.transform);
            }
            else if (obj is MonoBehaviour behaviour)
            {
                Disable(behaviour);
                if (behaviour._awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                _behaviours.Remove(behaviour);
                behaviour._destroyed = true;
                behaviour.gameObject._components.Remove(behaviour);
            }
        }

        private static void Kill(GameObject gameObject)
        {
            foreach (var component in gameObject._components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour._awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
            }
            foreach (var child in gameObject.transform._children.ToArray())
            {
                Kill(child.gameObject);
            }
            foreach (var component in gameObject._components)
            {
                component._destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    _behaviours.Remove(behaviour);
                }
            }
            gameObject._destroyed = true;
            _objects.Remove(gameObject);
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { _owner = owner, _routine = routine };
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in _coroutines)
            {
                if (ReferenceEquals(coroutine._owner, owner))
                {
                    coroutine._done = true;
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var coroutine in _coroutines.ToArray())
            {
                // A coroutine never resumes in the frame it yielded in, and WaitForSeconds counts
                // game time at 60 frames per second: yielding WaitForSeconds(0.5f) at tick 10 sets
                // the wait until 10/60 + 0.5, first met at tick 40.
                if (!coroutine._done && (coroutine._endOfFrame ? endOfFrame : !endOfFrame && coroutine._frame != _ticks && Now + 1e-6 >= coroutine._until))
                {
                    Step(coroutine);
                }
            }
        }

        // Runs the routine to its next yield: null (next frame), WaitForSeconds or WaitForEndOfFrame.
        private static void Step(Coroutine coroutine)
        {
            try
            {
                coroutine._done = !coroutine._routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                coroutine._done = true;
            }
            // Any other yielded value, a Coroutine or nested IEnumerator included, waits just one
            // frame, whereas Unity waits for a yielded coroutine to finish.
            var current = coroutine._routine.Current;
            coroutine._endOfFrame = current is WaitForEndOfFrame;
            coroutine._frame = _ticks;
            coroutine._until = Now + (current is WaitForSeconds wait ? wait._seconds : 0);
        }

        #endregion

        #region Scenes and assets

        internal static void RequestScene(string name, LoadSceneMode mode) => _sceneRequests.Enqueue((name, mode));

        /// <summary>
        /// Each registered root type becomes a new root object named after the type and filled with
        /// placeholders; a name never registered throws KeyNotFoundException, where Unity logs an
        /// error and loads nothing.
        /// </summary>
        private static void LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var gameObject in _objects.ToArray())
                {
                    if (gameObject.transform.parent == null && !gameObject._dontDestroy)
                    {
                        DestroyNow(gameObject);
                    }
                }
            }
            var scene = new Scene { name = name };
            if (mode == LoadSceneMode.Single)
            {
                _activeScene = scene;
            }
            var built = new List<GameObject>();
            foreach (var type in _scenes[name])
            {
                built.Add(BuildPlaceholder(type, type.Name, false));
            }
            foreach (var gameObject in built)
            {
                Wake(gameObject);
            }
            SceneManager.RaiseSceneLoaded(scene, mode);
        }

        /// <summary>
        /// No file is read: a registered prefab or any Component type gets a placeholder, built on
        /// first load and cached by path, where Unity returns null for a path with no resource.
        /// </summary>
        internal static Object LoadAsset(string path, Type type)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (!_assets.TryGetValue(path, out var asset))
            {
                asset = _prefabs.TryGetValue(path, out var prefabType) || typeof(Component).IsAssignableFrom(type)
                    ? BuildPlaceholder(prefabType ?? type, name, true)
                    : (Object)Make(type, name, null);
                _assets[path] = asset;
            }
            return asset is GameObject prefab ? prefab.GetComponent(type) : asset;
        }

        #endregion

        #region Placeholders

        private static GameObject BuildPlaceholder(Type type, string name, bool isAsset)
        {
            _building++;
            var gameObject = new GameObject(name, isAsset);
            Fill(AttachComponent(gameObject, type), gameObject);
            _building--;
            return gameObject;
        }

        // Gives each null serialized field what a scene file would hold.
        private static void Fill(object target, GameObject owner)
        {
            var type = target.GetType();
            foreach (var field in Fields(type))
            {
                if (field.GetValue(target) != null || Marked(_leaveEmpty, type, field.Name))
                {
                    continue;
                }
                var element = ElementType(field.FieldType);
                object value;
                if (Marked(_pointAtSelf, type, field.Name))
                {
                    value = owner.GetComponent(field.FieldType);
                }
                else if (element != null)
                {
                    int length = 0;
                    for (var t = type; t != null && !_arrayLengths.TryGetValue((t, field.Name), out length); t = t.BaseType)
                    {
                    }
                    var items = Array.CreateInstance(element, length);
                    for (int i = 0; i < length; i++)
                    {
                        items.SetValue(Make(element, $"{field.Name}[{i}]", owner), i);
                    }
                    value = field.FieldType.IsArray ? items : Activator.CreateInstance(field.FieldType, items);
                }
                else
                {
                    value = Make(field.FieldType, field.Name, owner);
                }
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }

        private static object Make(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject))
            {
                return Child(owner, name);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return Child(owner, name).transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var child = Child(owner, name);
                var component = AttachComponent(child, type);
                Fill(component, child);
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (IsSerializableClass(type))
            {
                var instance = Activator.CreateInstance(type, true);
                Fill(instance, owner);
                return instance;
            }
            return null;
        }

        private static GameObject Child(GameObject owner, string name)
        {
            var child = new GameObject(name, owner._isAsset);
            child.transform.SetParent(owner.transform, false);
            return child;
        }

        private static bool Marked(HashSet<(Type, string)> set, Type type, string field)
        {
            for (; type != null; type = type.BaseType)
            {
                if (set.Contains((type, field)))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsSerializableClass(Type type) =>
            type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);

        // Serialized fields of a type and its bases.
        private static List<FieldInfo> Fields(Type type)
        {
            if (_fields.TryGetValue(type, out var fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(Declared))
                {
                    if (!field.IsInitOnly && !field.IsNotSerialized && IsSerializable(field.FieldType)
                        && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        fields.Add(field);
                    }
                }
            }
            _fields[type] = fields;
            return fields;
        }

        // The element type of an array or List<T> field, else null.
        private static Type ElementType(Type type) => type.IsArray ? type.GetElementType()
            : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;

        private static bool IsSerializable(Type type)
        {
            var element = ElementType(type);
            if (element != null)
            {
                return IsSerializable(element);
            }
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsSerializableClass(type);
        }

        #endregion

        #region Cloning

        internal static Object Clone(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            _building++;
            var root = CloneObject(source, map);
            root._name = source._name + "(Clone)";
            foreach (var pair in map)
            {
                foreach (var field in Fields(pair.Key.GetType()))
                {
                    field.SetValue(pair.Value, Copy(field.GetValue(pair.Key), map));
                }
            }
            _building--;
            Wake(root);
            return map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var gameObject = new GameObject(source._name) { _activeSelf = source._activeSelf };
            var from = (RectTransform)source.transform;
            var to = (RectTransform)gameObject.transform;
            // Only these five transform values are copied; Unity's Instantiate copies every
            // serialized setting of the transform.
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            to.sizeDelta = from.sizeDelta;
            to.pivot = from.pivot;
            map[source] = gameObject;
            map[from] = to;
            foreach (var component in source._components)
            {
                if (!(component is Transform))
                {
                    var copy = AddRaw(gameObject, component.GetType());
                    if (component is Behaviour behaviour)
                    {
                        ((Behaviour)copy)._enabled = behaviour._enabled;
                    }
                    map[component] = copy;
                }
            }
            foreach (var child in from._children)
            {
                CloneObject(child.gameObject, map).transform.SetParent(to, false);
            }
            return gameObject;
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var clone) ? clone : obj;
            }
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            var type = value.GetType();
            if (value is IList list)
            {
                var items = type.IsArray ? (IList)((Array)list).Clone() : (IList)Activator.CreateInstance(type, list);
                for (int i = 0; i < items.Count; i++)
                {
                    items[i] = Copy(items[i], map);
                }
                return items;
            }
            var instance = Activator.CreateInstance(type, true);
            foreach (var field in Fields(type))
            {
                field.SetValue(instance, Copy(field.GetValue(value), map));
            }
            return instance;
        }

        #endregion
    }
}
