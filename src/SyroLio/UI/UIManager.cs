/*
 * Drives the UI layer through static state. Controllers register on a stack as they come up, and
 * the newest scene controller becomes CurrentSceneController with SceneLoaded fired. Callers push
 * an argument array (PushArgs, Load or OpenPopUp) just before a scene or pop-up is created, and
 * the new controller takes it back with PollArgs, so pushes and polls must pair up in last-in,
 * first-out order. Scenes are found from the UISceneNameAttribute on a controller type, while
 * pop-ups are built from prefabs, tracked in a list and stacked by sorting order. Input blocking
 * disables the shared EventSystem and is routed through BlockerHandler.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace SyroLio.UI
{
    /// <summary>
    /// Tags a controller type with the scene that Load, LoadAdditive and LoadImmediately open for
    /// it. IsAdditive picks additive rather than single loading in Load and LoadImmediately.
    /// </summary>
    public sealed class UISceneNameAttribute : Attribute
    {
        public readonly string Name;
        public readonly bool IsAdditive;

        /// <summary>
        /// With no flag given, the scene loads in single mode.
        /// </summary>
        public UISceneNameAttribute(string name)
        {
            Name = name;
            IsAdditive = false;
        }

        public UISceneNameAttribute(string name, bool isAdditive)
        {
            Name = name;
            IsAdditive = isAdditive;
        }
    }

    /// <summary>
    /// Static facade over shared UI state: a stack of live controllers, a stack of argument arrays
    /// handed to new controllers, and the list of open pop-ups. Blocker calls go through
    /// BlockerHandler, or the manager itself while no handler is assigned.
    /// </summary>
    public sealed class UIManager : BlockerHandler
    {
        #region Singletone

        private static UIManager _instance;

        private UIManager()
        {
            // Runs on first access to Instance. A handler assigned to BlockerHandler before is
            // kept, and one assigned afterwards replaces this one for ShowBlocker, HideBlocker and
            // IsShowedBlocker.
            BlockerHandler = BlockerHandler ?? this;
        }

        /// <summary>
        /// Created lazily on first use. Its instance holds the pop-up list and PopUpCamera, while
        /// all other state lives in static fields.
        /// </summary>
        internal static UIManager Instance
        {
            get { return _instance ?? (_instance = new UIManager()); }
        }

        #endregion

        #region Statics

        /// <summary>
        /// Checked on each blocker call; when it is null, the calls fall back to the manager
        /// itself.
        /// </summary>
        public static BlockerHandler BlockerHandler;

        private static SceneLoadedEventDelegate _sceneLoaded;
        private static SceneUnloadedEventDelegate _sceneUnloaded;
        private static PopUpIsOpenEventDelegate _popUpIsOpen;
        private static ButtonClickedEventDelegate _buttonClicked;

        /// <summary>
        /// Title and body passed to the native progress dialog when ShowBlocker is asked for a
        /// loading message.
        /// </summary>
        public static string TitleText = "Title";
        public static string LoadingText = "Loading...";

        /// <summary>
        /// Base value from which UIPopUpController subtracts each canvas's sorting order to get its
        /// plane distance.
        /// </summary>
        public static int StartingSortingOrder = 100;

        /// <summary>
        /// Set by the first UISceneController to initialize while this is still null. Disabling it
        /// is how the default blocker stops input.
        /// </summary>
        public static EventSystem EventSystem;

        public static event SceneLoadedEventDelegate SceneLoaded
        {
            add { _sceneLoaded += value; }
            remove { _sceneLoaded -= value; }
        }

        public static event SceneUnloadedEventDelegate SceneUnloaded
        {
            add { _sceneUnloaded += value; }
            remove { _sceneUnloaded -= value; }
        }

        public static event PopUpIsOpenEventDelegate PopUpIsOpen
        {
            add { _popUpIsOpen += value; }
            remove { _popUpIsOpen -= value; }
        }


        public static event ButtonClickedEventDelegate ButtonClicked
        {
            add { _buttonClicked += value; }
            remove { _buttonClicked -= value; }
        }

        /// <summary>
        /// Removes the pop-up from the tracked list, deactivates its object at once and queues it
        /// for destruction.
        /// </summary>
        private static void OnPopUpClose(UIPopUpController popUp)
        {
            if (Instance._popUps.Contains(popUp))
            {
                Instance._popUps.Remove(popUp);
            }

            popUp.gameObject.SetActive(false);

            UnityEngine.Object.Destroy(popUp.gameObject);
        }

        public static UISceneController CurrentSceneController
        {
            get { return _currentSceneController; }
        }

        /// <summary>
        /// Pop-ups are pushed too but fire no event. Only a scene controller replaces
        /// CurrentSceneController and raises SceneLoaded.
        /// </summary>
        internal static void RegisterController(UIController controller)
        {
            _controllers.Push(controller);
            if (controller is UISceneController)
            {
                _currentSceneController = controller as UISceneController;
                if (_sceneLoaded != null)
                    _sceneLoaded.Invoke();
            }
        }

        /// <summary>
        /// Takes no argument and pops whatever is on top, so controllers must unregister in the
        /// reverse order they registered. SceneUnloaded fires only for a popped scene controller.
        /// If the new top is not a scene controller, CurrentSceneController is left unchanged.
        /// </summary>
        internal static void UnregisterController()
        {
            if (_controllers.Count > 0)
            {
                var lastController = _controllers.Pop();
                if (_sceneUnloaded != null && lastController is UISceneController)
                {
                    _sceneUnloaded.Invoke(lastController as UISceneController);
                }
            }
            if (_controllers.Count > 0 && _controllers.Peek() is UISceneController)
            {
                _currentSceneController = _controllers.Peek() as UISceneController;
            }
        }

        /// <summary>
        /// Relays a button click to ButtonClicked subscribers and does nothing when there are none.
        /// </summary>
        internal static void FireButtonClicked(ExtendedButton button)
        {
            if (_buttonClicked != null)
                _buttonClicked.Invoke(button);
        }

        #endregion

        #region Events

        public delegate void SceneLoadedEventDelegate();

        public delegate void SceneUnloadedEventDelegate(UISceneController controller);

        public delegate void PopUpIsOpenEventDelegate(UIPopUpController popUpController);

        public delegate void ButtonClickedEventDelegate(ExtendedButton button);

        #endregion

        #region Fields

        private static UISceneController _currentSceneController;

        /// <summary>
        /// Live controllers, newest on top.
        /// </summary>
        private static readonly Stack<UIController> _controllers = new Stack<UIController>();
        /// <summary>
        /// Argument arrays waiting for the next controller to poll them, newest on top.
        /// </summary>
        private static readonly Stack<object[]> _args = new Stack<object[]>();
        /// <summary>
        /// Open pop-ups in opening order; its count sets the sorting order of each new pop-up.
        /// </summary>
        private readonly List<UIPopUpController> _popUps = new List<UIPopUpController>();
        private static Type _currentSceneType;


        /// <summary>
        /// Camera that every pop-up canvas renders to when it is enabled.
        /// </summary>
        internal Camera PopUpCamera;

        #endregion

        #region API

        /// <summary>
        /// Also makes a scene controller current, since Load cleared that field. Returns the newest
        /// pushed array, or an empty array when none is waiting, so callers never get null.
        /// Example: after Load(type, {5}) the new scene's controller polls {5}, and a second poll
        /// returns an empty array.
        /// </summary>
        public static object[] PollArgs(UIController controller)
        {
            if (controller is UISceneController)
                _currentSceneController = controller as UISceneController;
            if (_args.Count > 0)
                return _args.Pop();
            return new object[0];
        }

        /// <summary>
        /// The params array is pushed as one entry, so PushArgs() with no arguments still pushes an
        /// empty array.
        /// </summary>
        public static void PushArgs(params object[] args)
        {
            _args.Push(args);
        }

        public static AsyncOperation Load(Type type)
        {
            return Load(type, new object[0]);
        }

        /// <summary>
        /// CurrentSceneController stays null from here until the new scene's controller polls or
        /// registers. The attribute check throws before anything is pushed, so a failed load leaves
        /// the argument stack untouched. The scene loads asynchronously, and the returned operation
        /// can be watched for completion.
        /// </summary>
        public static AsyncOperation Load(Type type, object[] args)
        {
            _currentSceneController = null;
            _currentSceneType = type;

            var sceneName = GetSceneNameAttribute(_currentSceneType);
            if (sceneName == null)
            {
                throw new Exception(string.Format("Scene name for type {0} not defined. Use UISceneNameAttribute",
                    _currentSceneType));
            }
            _args.Push(args);

            Log.MonoLog.Log(Log.MonoLogChannel.Scene, "Load scene " + sceneName.Name);

            // A scene without the additive flag replaces every loaded scene.
            var mode = sceneName.IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single;
            return SceneManager.LoadSceneAsync(sceneName.Name, mode);
        }

        /// <summary>
        /// Same steps as Load, but always loads additively, whatever the attribute says.
        /// </summary>
        public static AsyncOperation LoadAdditive(Type type, object[] args)
        {
            _currentSceneController = null;
            _currentSceneType = type;

            var sceneName = GetSceneNameAttribute(_currentSceneType);
            if (sceneName == null)
            {
                throw new Exception(string.Format("Scene name for type {0} not defined. Use UISceneNameAttribute",
                    _currentSceneType));
            }
            _args.Push(args);

            Log.MonoLog.Log(Log.MonoLogChannel.Scene, "Load scene " + sceneName.Name);
            return SceneManager.LoadSceneAsync(sceneName.Name, LoadSceneMode.Additive);
        }
        
        /// <summary>
        /// Same steps as Load, but loads synchronously through SceneManager.LoadScene and returns
        /// nothing to wait on.
        /// </summary>
        public static void LoadImmediately(Type type, object[] args)
        {
            _currentSceneController = null;
            _currentSceneType = type;

            var sceneName = GetSceneNameAttribute(_currentSceneType);
            if (sceneName == null)
            {
                throw new Exception(string.Format("Scene name for type {0} not defined. Use UISceneNameAttribute",
                    _currentSceneType));
            }
            _args.Push(args);

            Log.MonoLog.Log(Log.MonoLogChannel.Scene, "Load scene " + sceneName.Name);

            var mode = sceneName.IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single;
            SceneManager.LoadScene(sceneName.Name, mode);
        }

        /// <summary>
        /// Unlike OnPopUpClose, this leaves the object active until Unity destroys it at the end of
        /// the frame.
        /// </summary>
        public static void ClosePopUp(UIPopUpController controller)
        {
            if (Instance._popUps.Contains(controller))
                Instance._popUps.Remove(controller);
            UnityEngine.Object.Destroy(controller.gameObject);
        }

        public static int CountOpenedPopUps
        {
            // Unity's overloaded null check also skips entries whose objects have already been
            // destroyed.
            get { return System.Linq.Enumerable.Count(Instance._popUps, popUp => null != popUp); }
        }

        /// <summary>
        /// Searches inherited attributes too, so a subclass without its own attribute loads its
        /// base class's scene. Returns the first match, or null.
        /// </summary>
        public static UISceneNameAttribute GetSceneNameAttribute(Type type)
        {
            var members = type.GetCustomAttributes(true);
            foreach (var attr in members)
            {
                if (attr is UISceneNameAttribute)
                    return attr as UISceneNameAttribute;
            }

            return null;
        }


        public static T OpenPopUp<T>() where T : UIPopUpController
        {
            return OpenPopUp<T>(new object[0]);
        }


        /// <summary>
        /// If SingletoneAttribute is declared directly on T (inherited ones are not checked), an
        /// active instance found in the scene is closed first. The arguments are pushed before the
        /// prefab is created so the new controller can poll them. PopUpIsOpen fires before the
        /// pop-up joins the list, and its sorting order is then ten times the new list size; for
        /// example, the third open pop-up gets 30.
        /// </summary>
        public static T OpenPopUp<T>(params object[] args) where T : UIPopUpController
        {
            var preventFromCopyingAttributes = typeof (T).GetCustomAttributes(false);

            var singletone = false;

            foreach (var attr in preventFromCopyingAttributes)
            {
                if (attr is SingletoneAttribute)
                {
                    singletone = true;
                    break;
                }
            }

            if (singletone)
            {
                var instance = UnityEngine.Object.FindObjectOfType<T>();
                if (instance != null)
                    ClosePopUp(instance);
            }

            _args.Push(args);
            var comp = PrefabFactory.CreateInstance<T>();

            if (_popUpIsOpen != null)
                _popUpIsOpen.Invoke(comp);

            Instance._popUps.Add(comp);
            comp.SortingOrder = Instance._popUps.Count * 10;
            return comp;
        }


        /// <summary>
        /// Non-generic form of OpenPopUp&lt;T&gt; with the same steps, for callers that hold a
        /// Type. The created component is cast with as.
        /// </summary>
        public static UIPopUpController OpenPopUp(Type type, params object[] args)
        {
            var preventFromCopyingAttributes = type.GetCustomAttributes(false);

            var singletone = false;

            foreach (var attr in preventFromCopyingAttributes)
            {
                if (attr is SingletoneAttribute)
                {
                    singletone = true;
                    break;
                }
            }

            if (singletone)
            {
                var instance = (UIPopUpController) UnityEngine.Object.FindObjectOfType(type);
                if (instance != null)
                    ClosePopUp(instance);
            }

            _args.Push(args);
            var comp = PrefabFactory.CreateInstance(type) as UIPopUpController;

            if (_popUpIsOpen != null)
                _popUpIsOpen.Invoke(comp);

            Instance._popUps.Add(comp);
            comp.SortingOrder = Instance._popUps.Count * 10;
            return comp;
        }

        /// <summary>
        /// Routes to BlockerHandler, or to the manager when none is set. The manager's own handler
        /// disables the EventSystem.
        /// </summary>
        public static void ShowBlocker(bool withLoadingMessage = false)
        {
            (BlockerHandler ?? Instance).HandleShowBlocker(withLoadingMessage);
        }

        public static void HideBlocker()
        {
            (BlockerHandler ?? Instance).HandleHideBlocker();
        }

        public static bool IsShowedBlocker
        {
            get { return (BlockerHandler ?? Instance).GetIsShowedBlocker(); }
        }

        /// <summary>
        /// Logs the message as a UI warning, runs a PromptDialogCommand with it and registers the
        /// callback as a responder on the command's async token.
        /// </summary>
        public static void ShowWarningDialog(string message, Action<Commands.PromptDialogCommand> onPromtDialogClose)
        {
            Log.MonoLog.LogWarning(Log.MonoLogChannel.UI, message);

            var command =
                MonoCommand.Execute<Commands.PromptDialogCommand>(
                    new Commands.PromptDialogCommand.Parameters(message));

            command.AsyncToken.AddResponder(new Responder<Commands.PromptDialogCommand>(onPromtDialogClose));


        }

        /// <summary>
        /// Same dialog and log, with no callback.
        /// </summary>
        public static void ShowWarningDialog(string message)
        {
            Log.MonoLog.LogWarning(Log.MonoLogChannel.UI, message);
            MonoCommand.Execute<Commands.PromptDialogCommand>(new Commands.PromptDialogCommand.Parameters(message));
        }
        #endregion

        
        #region IBlockerHanler
        /// <summary>
        /// The loading dialog appears only when it is requested, input is not already blocked and
        /// an EventSystem is known. IsShowedBlocker is read before the EventSystem is disabled,
        /// because afterwards it would report true. Without an EventSystem the call does nothing.
        /// </summary>
        public void HandleShowBlocker(bool withLoadingMessage = false)
        {
            lock (_instance)
            {

                if (withLoadingMessage && !IsShowedBlocker && null != EventSystem)
                    Etcetera.EtceteraProxyPlugin.showProgressDialog(TitleText, LoadingText);
                if (null != EventSystem)
                    EventSystem.enabled = false;
            }
        }

        /// <summary>
        /// Hides the progress dialog whether or not one was shown, then re-enables input.
        /// </summary>
        public void HandleHideBlocker()
        {

            lock (_instance)
            {

                Etcetera.EtceteraProxyPlugin.hideProgressDialog();
                if (null != EventSystem)
                    EventSystem.enabled = true;
            }
        }


        /// <summary>
        /// Input counts as blocked only when an EventSystem is known and disabled; with none
        /// assigned this is false.
        /// </summary>
        public   bool GetIsShowedBlocker()
        {

            return null != EventSystem && !EventSystem.enabled;
        }
        #endregion

    }
}
