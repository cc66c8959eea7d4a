/*
 * Tests for the command framework. A command is created on its own object, starts on the next
 * engine frame, passes its outcome to its responders, releases its resources and is destroyed. Job
 * and Step finish at start with the success their first argument gives, and they count releases so
 * the tests can check cleanup. BoxState keeps its Controller at release. Time moves only through
 * Engine.Frame, so every check before a frame sees a command that has not started yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using UnityEngine;
using Xunit;

namespace FourCrush.Tests.Framework
{
    // Finishes at start with the success its first argument gives; keeps running without one.
    public sealed class Job : MonoCommand<Job>
    {
        /// <summary>
        /// Stays null until OnStart runs, so a test can tell whether the command ever started.
        /// </summary>
        public object[] Args;
        /// <summary>
        /// Counts OnReleaseResources calls: the tests expect exactly one for a command that ran and
        /// none for one terminated before its start.
        /// </summary>
        public int Released;

        protected override void OnStart(object[] args)
        {
            Args = args;
            if (args.Length > 0)
                FinishCommand((bool)args[0]);
        }

        protected override void OnReleaseResources() => Released++;
    }

    /// <summary>
    /// A state command used both by ApplyState and as the members of sequence and group sets; like
    /// Job, it finishes at start only when it is given an outcome.
    /// </summary>
    public class Step : StateCommand
    {
        /// <summary>
        /// Lets a test show that a state applied through ApplyState does not start until the next
        /// frame.
        /// </summary>
        public bool Started;
        public int Released;

        protected override void OnStart(object[] args)
        {
            Started = true;
            if (args.Length > 0)
                FinishCommand((bool)args[0]);
        }

        protected override void OnReleaseResources() => Released++;
    }

    /// <summary>
    /// A state bound to a Box model; it saves Controller at release so a test can check that the
    /// model is still set at that point.
    /// </summary>
    public sealed class BoxState : StateWithTypeCommand<Box>
    {
        public Box SeenAtRelease;

        protected override void OnReleaseResourcesWithModel() => SeenAtRelease = Controller;
    }

    public sealed class CommandTests : EngineTest
    {
        [Fact]
        public void CommandStartsNextFrameAnswersAndIsDestroyed()
        {
            // true makes Job finish successfully at its start; 5 only checks that every argument
            // reaches OnStart in order.
            var command = MonoCommand.Execute<Job>(true, 5);
            var gameObject = command.gameObject;
            Job got = null;
            command.AsyncToken.AddResponder(new Responder<Job>(c => got = c));
            // Execute does not start the command, so Args is still empty here.
            Assert.Null(command.Args);
            // The test expects this one frame to cover the start, the finish, the responder call,
            // the release and the destruction.
            Engine.Frame();
            Assert.Same(command, got);
            Assert.Equal(new object[] { true, 5 }, command.Args);
            Assert.Equal(1, command.Released);
            // Uses == so that the destroyed object counts as null Unity-style, even though the
            // captured reference is still set.
            Assert.True(gameObject == null);
        }

        [Fact]
        public void ThrowingResponderDoesNotStopTheOthers()
        {
            var command = MonoCommand.Execute<Job>(true);
            int calls = 0;
            // This responder throws; the test expects the error to show in the output and the next
            // responder to run anyway.
            command.AsyncToken.AddResponder(new Responder<Job>(c => throw new InvalidOperationException("boom")));
            command.AsyncToken.AddResponder(new Responder<Job>(c =>
            {
                calls++;
                command.AsyncToken.AddResponder(new Responder<Job>(_ => calls += 10)); // refused while firing
            }));
            Engine.Frame();
            // calls is 1, not 11, because the responder added while responders were firing is
            // never called; a single release shows the throw did not skip cleanup.
            Assert.Equal((1, 1), (calls, command.Released));
            Assert.Contains("boom", Output.ToString());
        }

        [Theory]
        [InlineData(false)] // faults at start
        [InlineData(true)]  // terminated before its start
        public void FaultReachesOnlyFaultCallbacks(bool terminate)
        {
            // With no argument Job keeps running until Terminate ends it; with false it finishes
            // with a failure at its start.
            var command = terminate ? MonoCommand.Execute<Job>() : MonoCommand.Execute<Job>(false);
            var calls = new List<string>();
            command.AsyncToken.AddResponder(new Responder<Job>(c => calls.Add("result")));
            // The first responder has no fault callback, so a fault must call nothing on it; only
            // this one may add "fault".
            command.AsyncToken.AddResponder(new Responder<Job>(c => calls.Add("result"), c => calls.Add("fault")));
            if (terminate)
                command.Terminate(false);
            Engine.Frame();
            Assert.Equal(new[] { "fault" }, calls);
            // A command terminated before its start never reaches OnStart, and the test expects no
            // release for it.
            Assert.Equal(terminate ? 0 : 1, command.Released);
            Assert.Equal(terminate, command.Args == null);
            // Destroyed after the frame in both cases.
            Assert.True(command == null);
        }

        [Theory]
        [InlineData(typeof(ExecuteSequenceCommand), new[] { true, false, true }, "fault", 2)]
        [InlineData(typeof(ExecuteGroupCommand), new[] { true, false, true }, "fault", 2)]
        [InlineData(typeof(ExecuteSequenceCommand), new bool[0], "result", 0)]
        [InlineData(typeof(ExecuteGroupCommand), new bool[0], "result", 0)]
        public void SetRecordsEachOutcome(Type type, bool[] outcomes, string expected, int successes)
        {
            var machine = new StateMachine(new GameObject("box").AddComponent<Box>());
            var steps = outcomes.Select(ok => new StateCommandExecutionDescription(machine, typeof(Step), ok)).ToList();
            // A group takes the list as it is, while a sequence takes a queue of the same
            // descriptions.
            object arg = type == typeof(ExecuteGroupCommand) ? steps : new Queue<StateCommandExecutionDescription>(steps);
            var set = (ExecuteSetCommand)machine.Execute(type, arg);
            string outcome = null;
            set.AsyncToken.AddResponder(new Responder<StateCommand>(c => outcome = "result", c => outcome = "fault"));
            // The test expects one frame to settle the whole set, sequence included.
            Engine.Frame();
            Assert.Equal(expected, outcome);
            Assert.Equal(successes, set.SucceedCommands.Count);
            // With true, false, true there are two successes and one fault, and the set answers
            // fault; an empty set answers result with zero of each.
            Assert.Equal(outcomes.Length - successes, set.FaultsCount);
        }

        [Fact]
        public void ApplyStateEndsTheCurrentStateAtOnceAndStartsTheNextOnTheContainer()
        {
            var box = new GameObject("box").AddComponent<Box>();
            var machine = new StateMachine(box);
            // Step with true finishes itself at its start on the next frame.
            machine.ApplyState<Step>(true);
            // The state is added as a component on the Box's object, so it is looked up there.
            var done = box.GetComponent<Step>();
            Engine.Frame();
            machine.ApplyState<BoxState>(box);
            Assert.Equal(1, done.Released); // it had finished itself: not released again
            Engine.Frame();
            var current = box.GetComponent<BoxState>();
            // BoxState gets no outcome, so it is still running after its start.
            Assert.True(current.IsRunning);
            // Ends the running state at once, before any frame: IsRunning turns false and its
            // release still sees the box as Controller.
            machine.ApplyState<Step>();
            Assert.False(current.IsRunning);
            Assert.Same(box, current.SeenAtRelease);
            var next = box.GetComponent<Step>();
            // The next state already exists as a component but starts only on the next frame.
            Assert.False(next.Started);
            Engine.Frame();
            Assert.True(next.Started);
            // The ended state is destroyed as a component only, so the box holding the states
            // stays alive.
            Assert.True(current == null);
            Assert.True(box != null);
        }
    }
}
