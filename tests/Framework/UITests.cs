/*
 * Tests for the UI layer: scene loading with arguments passed to the new scene's controller,
 * pop-ups opened through bound prefab paths, the blocker that disables input and shows a progress
 * dialog, the warning dialog and the extended button. FwScene stores the arguments its OnStart
 * receives, and NamelessScene has no scene name attribute, so loading it must fail. FwPopUp
 * records the arguments given to Initialize and to OnStart separately. FwSingle carries the
 * Singletone attribute, so opening it again replaces the open one. Each test registers FwScene
 * with the engine in its constructor.
 */
using System;
using System.Reflection;
using SyroLio.UI;
using SyroLio.UI.Commands;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace FourCrush.Tests.Framework
{
    /// <summary>
    /// The name must match the one registered in the test constructor.
    /// </summary>
    [UISceneName("FwScene")]
    public sealed class FwScene : UISceneController
    {
        public object[] Args;

        protected override void OnStart(object[] args) => Args = args;

        /// <summary>
        /// Lets the test load the next scene from inside the current controller.
        /// </summary>
        public void Go(params object[] args) => LoadScene<FwScene>(args);
    }

    public sealed class NamelessScene : UISceneController
    {
    }

    /// <summary>
    /// Initialize runs as the pop-up is opened and OnStart on a later frame, so the two arrays show
    /// when each step happened.
    /// </summary>
    public sealed class FwPopUp : UIPopUpController
    {
        public object[] Initialized;
        public object[] Started;

        public override void Initialize(params object[] args) => Initialized = args;

        protected override void OnStart(object[] args) => Started = args;
    }

    [Singletone]
    public sealed class FwSingle : UIPopUpController
    {
    }

    public sealed class UITests : EngineTest
    {
        public UITests()
        {
            // Maps the scene name to its controller type before any load in the tests.
            Engine.RegisterScene("FwScene", typeof(FwScene));
        }

        [Fact]
        public void SceneArgumentsReachTheNewSceneController()
        {
            UIManager.Load(typeof(FwScene), new object[] { "first" });
            Engine.Frame();
            var first = (FwScene)UIManager.CurrentSceneController;
            Assert.Equal(new object[] { "first" }, first.Args);
            first.Go(2, "b");
            Engine.Frame();
            var second = (FwScene)UIManager.CurrentSceneController;
            // The scene change destroys the old controller, and Unity's overloaded == makes a
            // destroyed object equal to null.
            Assert.True(first == null);
            Assert.Equal(new object[] { 2, "b" }, second.Args);
        }

        [Fact]
        public void SceneTypeWithoutANameThrowsAndLeavesNoArguments()
        {
            // All three ways of loading are tried: normal, additive and immediate.
            Action<Type, object[]>[] loads = { (t, a) => UIManager.Load(t, a), (t, a) => UIManager.LoadAdditive(t, a), UIManager.LoadImmediately };
            foreach (var load in loads)
            {
                UIManager.PushArgs("mine");
                Assert.Throws<Exception>(() => load(typeof(NamelessScene), new object[] { "stale" }));
                // The arguments pushed beforehand are still there after the failed load, so the
                // load throws before it stores its own arguments.
                Assert.Equal(new object[] { "mine" }, UIManager.PollArgs(null));
            }
        }

        [Fact]
        public void PopUpsOpenCountCloseAndSingletonsReplace()
        {
            PopUpManager.Instance.BindPopUp<FwPopUp>("Fw/PopUp");
            PopUpManager.Instance.BindPopUp<FwSingle>("Fw/Single");
            // The count is taken first because other pop-ups may already be open.
            int before = UIManager.CountOpenedPopUps;
            var a = PopUpManager.Instance.OpenPopUp<FwPopUp>("a");
            var b = PopUpManager.Instance.OpenPopUp<FwPopUp>("b");
            // Initialize has already run at open time, but OnStart runs only after the frame.
            Assert.Equal(new object[] { "a" }, a.Initialized);
            Engine.Frame();
            Assert.Equal(new object[] { "a" }, a.Started);
            Assert.Equal(new object[] { "b" }, b.Started);
            Assert.Equal(before + 2, UIManager.CountOpenedPopUps);
            UIPopUpController closed = null;
            b.Closed += p => closed = p;
            // Clicking the pop-up's child button closes it; Closed receives the pop-up, which is
            // destroyed by the next frame.
            b.GetComponentInChildren<Button>().OnPointerClick(null); // its close button
            Engine.Frame();
            Assert.Same(b, closed);
            Assert.True(b == null);
            Assert.Equal(before + 1, UIManager.CountOpenedPopUps);
            var single = PopUpManager.Instance.OpenPopUp<FwSingle>();
            Engine.Frame();
            PopUpManager.Instance.OpenPopUp<FwSingle>();
            Engine.Frame();
            // Opening the singleton again destroys the first instance: a is still open, so the
            // count stays at two above its earlier value.
            Assert.True(single == null);
            Assert.Equal(before + 2, UIManager.CountOpenedPopUps);
        }

        [Fact]
        public void BlockerDisablesTheEventSystemAndShowsOneProgressDialog()
        {
            _ = UIManager.CountOpenedPopUps; // the manager sets itself as the handler on first use
            var events = new GameObject("EventSystem").AddComponent<EventSystem>();
            // Kept across the scene load so the blocker still has an event system to disable.
            UnityEngine.Object.DontDestroyOnLoad(events.gameObject);
            UIManager.Load(typeof(FwScene));
            Engine.Frame();
            UIManager.ShowBlocker(true);
            // Shown twice, yet the output has a single progress line: a second show while the
            // blocker is already shown adds no dialog.
            UIManager.ShowBlocker(true);
            Assert.True(UIManager.IsShowedBlocker);
            Assert.False(events.enabled);
            UIManager.HideBlocker();
            Assert.True(events.enabled);
            Assert.False(UIManager.IsShowedBlocker);
            UIManager.EventSystem = null;
            // With no event system the blocker is not shown at all.
            UIManager.ShowBlocker(true); // nothing to block
            Assert.False(UIManager.IsShowedBlocker);
            var lines = Output.ToString().Split('\n');
            Assert.Single(lines, line => line.StartsWith("Progress: Title: Loading..."));
            Assert.Contains(lines, line => line.StartsWith("Progress: hidden"));
        }

        /// <summary>
        /// A handler that only records its state, used to check that an assigned handler is kept
        /// instead of the default one.
        /// </summary>
        private sealed class Handler : BlockerHandler
        {
            public bool Shown;
            public void HandleShowBlocker(bool withLoadingMessage) => Shown = true;
            public void HandleHideBlocker() => Shown = false;
            public bool GetIsShowedBlocker() => Shown;
        }

        [Fact]
        public void BlockerWorksBeforeTheManagersFirstUseAndKeepsAnAssignedHandler()
        {
            // The singleton field is reached by reflection and cleared, so the blocker calls run
            // as if the manager did not exist yet.
            var manager = typeof(UIManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            manager.SetValue(null, null); // as before anything has used the manager
            UIManager.BlockerHandler = null;
            // The event system is assigned directly, since no manager has looked for one.
            var events = UIManager.EventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            UIManager.ShowBlocker(true);
            Assert.True(UIManager.IsShowedBlocker);
            Assert.False(events.enabled);
            UIManager.HideBlocker();
            Assert.False(UIManager.IsShowedBlocker);
            Assert.Single(Output.ToString().Split('\n'), line => line.StartsWith("Progress: Title: Loading..."));
            manager.SetValue(null, null);
            var handler = new Handler();
            // A handler set before the manager is made is kept: it sees the show, and the event
            // system stays enabled because this handler leaves it alone.
            UIManager.BlockerHandler = handler;
            _ = UIManager.CountOpenedPopUps; // the manager is made now
            UIManager.ShowBlocker();
            Assert.True(handler.Shown);
            Assert.True(events.enabled);
            // Both statics are cleared so later tests start without them.
            UIManager.BlockerHandler = null;
            UIManager.EventSystem = null;
        }

        [Fact]
        public void WarningDialogFinishesWhenTheAlertIsDismissed()
        {
            PromptDialogCommand closed = null;
            UIManager.ShowWarningDialog("careful", c => closed = c);
            Engine.Frame();
            Assert.Contains("Alert: Title: careful [OK]", Output.ToString());
            Assert.Null(closed);
            // The callback is not called on the frame that prints the alert; it arrives one frame
            // later.
            Engine.Frame();
            Assert.NotNull(closed);
        }

        [Fact]
        public void ExtendedButtonRaisesButtonClicked()
        {
            var button = new GameObject("button").AddComponent<ExtendedButton>();
            ExtendedButton got = null;
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            UIManager.ButtonClickedEventDelegate handler = b => got = b;
            // The handler is removed before the asserts, so a failing assert leaves no subscriber
            // on the static event.
            UIManager.ButtonClicked += handler;
            // Null event data is enough here: both the onClick listener and the static
            // ButtonClicked event are expected to fire once.
            button.OnPointerClick(null);
            UIManager.ButtonClicked -= handler;
            Assert.Same(button, got);
            Assert.Equal(1, clicks);
        }
    }
}
