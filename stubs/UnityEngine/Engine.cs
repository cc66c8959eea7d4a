// Stand-in for the Unity player: the frame loop, messages, coroutines, scenes, placeholders for scene and prefab files, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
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
        private static readonly Queue<(string, LoadSceneMode, AsyncOperation)> _sceneRequests = new Queue<(string, LoadSceneMode, AsyncOperation)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<(Type, bool), List<FieldInfo>> _fields = new Dictionary<(Type, bool), List<FieldInfo>>();
        private static Scene _activeScene;
        private static int _building;
        private static long _ticks;
        private static Camera _mainCamera;

        public static void RegisterScene(string name, params Type[] rootComponents) => _scenes[name] = rootComponents;

        public static void RegisterPrefab(string resourcePath, Type componentType) => _prefabs[resourcePath] = componentType;

        public static void SetArrayLength(Type type, string field, int length) => _arrayLengths[(type, field)] = length;

        public static void PointAtSelf(Type type, string field) => _pointAtSelf.Add((type, field));

        public static void LeaveEmpty(Type type, string field) => _leaveEmpty.Add((type, field));

        public static IEnumerable<GameObject> GameObjects => _objects.FindAll(gameObject => !gameObject._destroyed);

        internal static float FrameTime => 1f / 60;

        internal static double Now => _ticks / 60.0;

        internal static Scene ActiveScene => _activeScene;

        internal static Camera MainCamera
        {
            get
            {
                if (_mainCamera == null)
                {
                    _mainCamera = (Camera)AttachComponent(new GameObject("Main Camera", true), typeof(Camera));
                }
                return _mainCamera;
            }
        }

        public static void Frame()
        {
            _ticks++;
            while (_sceneRequests.Count > 0)
            {
                var (name, mode, operation) = _sceneRequests.Dequeue();
                LoadScene(name, mode, operation);
            }
            for (bool any = true; any;)
            {
                any = false;
                foreach (var behaviour in _behaviours.ToArray())
                {
                    if (behaviour._live && !behaviour._started && !behaviour._destroyed)
                    {
                        any = behaviour._started = true;
                        Send(behaviour, "Start");
                    }
                }
            }
            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._live && behaviour._started && !behaviour._destroyed)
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

        public static void Pause()
        {
            foreach (bool paused in new[] { true, false })
            {
                foreach (var behaviour in _behaviours.ToArray())
                {
                    if (behaviour._awoken && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
                    {
                        Send(behaviour, "OnApplicationPause", paused);
                    }
                }
            }
        }

        public static void Quit()
        {
            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._awoken && !behaviour._destroyed)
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
            _mainCamera = null;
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
            if (_building > 0 || gameObject._isAsset || gameObject._destroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var component in gameObject._components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour._destroyed)
                {
                    if (!behaviour._awoken)
                    {
                        behaviour._awoken = true;
                        Send(behaviour, "Awake");
                    }
                    if (behaviour._enabled && !behaviour._live && !behaviour._destroyed && gameObject.activeInHierarchy)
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
                    StopCoroutines(behaviour);
                    if (behaviour._live)
                    {
                        behaviour._live = false;
                        Send(behaviour, "OnDisable");
                    }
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

        internal static void ActivityChanged(GameObject gameObject, bool wasActive)
        {
            if (_building > 0 || gameObject._isAsset || gameObject.activeInHierarchy == wasActive)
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
                if (gameObject.activeInHierarchy && !gameObject._isAsset)
                {
                    Sleep(gameObject);
                }
                Kill(gameObject);
                gameObject.transform._parent?._children.Remove(gameObject.transform);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour behaviour)
                {
                    StopCoroutines(behaviour);
                    if (behaviour._live)
                    {
                        behaviour._live = false;
                        Send(behaviour, "OnDisable");
                    }
                    if (behaviour._awoken)
                    {
                        Send(behaviour, "OnDestroy");
                    }
                    _behaviours.Remove(behaviour);
                }
                component._destroyed = true;
                component.gameObject._components.Remove(component);
            }
            else if (!(obj is Component))
            {
                obj._destroyed = true;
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
                    StopCoroutines(behaviour);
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
            var coroutine = new Coroutine { _owner = owner };
            coroutine._stack.Push(routine);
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
                if (coroutine._done || coroutine._owner._destroyed || !coroutine._owner.gameObject.activeInHierarchy)
                {
                    coroutine._done = true;
                }
                else if (coroutine._waitFor is WaitForEndOfFrame
                    ? endOfFrame
                    : !endOfFrame && coroutine._frame != _ticks && coroutine._waitFor switch
                    {
                        WaitForSeconds _ => Now + 1e-6 >= coroutine._until,
                        Coroutine other => other._done,
                        AsyncOperation operation => operation.isDone,
                        _ => true
                    })
                {
                    Step(coroutine);
                }
            }
        }

        private static void Step(Coroutine coroutine)
        {
            while (!coroutine._done)
            {
                var routine = coroutine._stack.Peek();
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine._done = true;
                    return;
                }
                if (!more)
                {
                    coroutine._stack.Pop();
                    coroutine._done = coroutine._stack.Count == 0;
                    continue;
                }
                if (routine.Current is IEnumerator nested)
                {
                    coroutine._stack.Push(nested);
                    continue;
                }
                coroutine._waitFor = routine.Current;
                coroutine._frame = (int)_ticks;
                coroutine._until = Now + (routine.Current is WaitForSeconds wait ? wait._seconds : 0);
                return;
            }
        }

        #endregion

        #region Scenes and assets

        internal static void RequestScene(string name, LoadSceneMode mode, AsyncOperation operation)
        {
            _sceneRequests.Enqueue((name, mode, operation));
        }

        private static void LoadScene(string name, LoadSceneMode mode, AsyncOperation operation)
        {
            if (!_scenes.TryGetValue(name, out var roots))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it is not registered.");
                return;
            }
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
            foreach (var type in roots)
            {
                built.Add(BuildPlaceholder(type, type.Name, false));
            }
            foreach (var gameObject in built)
            {
                Wake(gameObject);
            }
            operation.isDone = true;
            SceneManager.RaiseSceneLoaded(scene, mode);
        }

        internal static Object LoadAsset(string path, Type type)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (!_assets.TryGetValue(path, out var asset) || asset == null)
            {
                if (_prefabs.TryGetValue(path, out var prefabType) || typeof(Component).IsAssignableFrom(type))
                {
                    asset = BuildPlaceholder(prefabType ?? type, name, true);
                }
                else if (type == typeof(GameObject))
                {
                    asset = new GameObject(name, true);
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = name;
                }
                _assets[path] = asset;
            }
            return asset is GameObject prefab && type != typeof(GameObject) ? prefab.GetComponent(type) : asset;
        }

        #endregion

        #region Placeholders

        private static GameObject BuildPlaceholder(Type type, string name, bool isAsset)
        {
            _building++;
            var gameObject = new GameObject(name, isAsset);
            var component = AttachComponent(gameObject, type);
            Fill(component, gameObject, new List<Type> { type });
            _building--;
            return gameObject;
        }

        // Gives each null serialized field what a scene file would hold.
        private static void Fill(object target, GameObject owner, List<Type> branch)
        {
            var type = target.GetType();
            foreach (var field in Fields(type, false))
            {
                if (field.GetValue(target) != null || Marked(_leaveEmpty, type, field.Name))
                {
                    continue;
                }
                var value = Marked(_pointAtSelf, type, field.Name)
                    ? Self(owner, target, field.FieldType)
                    : Make(field.FieldType, field.Name, type, field.Name, owner, branch);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }

        private static object Self(GameObject owner, object target, Type type)
        {
            if (type == typeof(GameObject))
            {
                return owner;
            }
            return type.IsInstanceOfType(target) ? target : owner.GetComponent(type);
        }

        private static object Make(Type type, string name, Type holder, string field, GameObject owner, List<Type> branch)
        {
            if (type == typeof(string))
            {
                return "";
            }
            var element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                int length = 0;
                for (var t = holder; t != null && !_arrayLengths.TryGetValue((t, field), out length); t = t.BaseType)
                {
                }
                var items = type.IsArray ? (IList)Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < length; i++)
                {
                    var item = element.IsValueType ? Activator.CreateInstance(element) : Make(element, $"{field}[{i}]", holder, field, owner, branch);
                    if (type.IsArray)
                    {
                        items[i] = item;
                    }
                    else
                    {
                        items.Add(item);
                    }
                }
                return items;
            }
            if (type == typeof(GameObject))
            {
                return Child(owner, name);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return Child(owner, name).transform;
            }
            if (type.IsAbstract || branch.Contains(type))
            {
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var child = Child(owner, name);
                var component = AttachComponent(child, type);
                branch.Add(type);
                Fill(component, child, branch);
                branch.RemoveAt(branch.Count - 1);
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (IsSerializableClass(type) && type.GetConstructor(Declared, null, Type.EmptyTypes, null) != null)
            {
                var instance = Activator.CreateInstance(type, true);
                branch.Add(type);
                Fill(instance, owner, branch);
                branch.RemoveAt(branch.Count - 1);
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

        // Serialized fields of a type and its bases; a stand-in's own types keep all their state.
        private static List<FieldInfo> Fields(Type type, bool cloning)
        {
            if (_fields.TryGetValue((type, cloning), out var fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Declared))
                {
                    bool own = cloning && t.Assembly == typeof(Object).Assembly;
                    if (!field.IsInitOnly && !field.IsNotSerialized && IsSerializable(field.FieldType, own)
                        && (field.IsPublic || own || field.IsDefined(typeof(SerializeField), false)))
                    {
                        fields.Add(field);
                    }
                }
            }
            _fields[(type, cloning)] = fields;
            return fields;
        }

        private static bool IsSerializable(Type type, bool own)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType(), own);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0], own);
            }
            return (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsSerializableClass(type)
                || own && type.IsClass && type.Assembly == typeof(Object).Assembly) && !typeof(Delegate).IsAssignableFrom(type);
        }

        #endregion

        #region Cloning

        internal static Object Clone(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            _building++;
            var root = CloneObject(source, map);
            root._name = source._name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    foreach (var field in Fields(pair.Key.GetType(), true))
                    {
                        field.SetValue(pair.Value, Copy(field.GetValue(pair.Key), map, 0));
                    }
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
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
            to._localPosition = from._localPosition;
            to._localScale = from._localScale;
            to._localRotation = from._localRotation;
            to._sizeDelta = from._sizeDelta;
            to._pivot = from._pivot;
            to._anchorMin = from._anchorMin;
            to._anchorMax = from._anchorMax;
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
                var clone = CloneObject(child.gameObject, map);
                clone.transform._parent = to;
                to._children.Add(clone.transform);
            }
            return gameObject;
        }

        private static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var clone) ? clone : obj;
            }
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (depth > 10)
            {
                return null;
            }
            var type = value.GetType();
            if (value is IList list)
            {
                var items = type.IsArray ? (IList)Array.CreateInstance(type.GetElementType(), list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    if (type.IsArray)
                    {
                        items[i] = Copy(list[i], map, depth + 1);
                    }
                    else
                    {
                        items.Add(Copy(list[i], map, depth + 1));
                    }
                }
                return items;
            }
            var instance = type.GetConstructor(Declared, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var field in Fields(type, true))
            {
                field.SetValue(instance, Copy(field.GetValue(value), map, depth + 1));
            }
            return instance;
        }

        #endregion
    }
}
