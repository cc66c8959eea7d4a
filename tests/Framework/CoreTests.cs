/*
 * Unit tests for the framework's core pieces: an identity map that merges items sharing a key,
 * thread jobs whose answer is posted to a main-thread dispatcher, observable models and the views
 * bound to them, and cloning helpers that copy whole object graphs or copy matching members
 * between two types. The small types above the test class are fixtures. ItemMap keys items by Key
 * and merges only Value. Watcher counts notifications and can unsubscribe itself during one, and
 * ModelView counts model changes. Node and Other share member names with differing types for the
 * member-copy test.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SyroLio.Core;
using SyroLio.Core.Jobs;
using SyroLio.Data.Serialization;
using SyroLio.Utils;
using UnityEngine;
using Xunit;

namespace FourCrush.Tests.Framework
{
    public sealed class Item
    {
        public string Key;
        public int Value;
    }

    public sealed class ItemMap : IdentityMap<Item>
    {
        /// <summary>
        /// Items are keyed by their Key field, so two items with the same Key count as one entry.
        /// </summary>
        protected override string MakeKey(Item item) => item.Key;

        /// <summary>
        /// On a duplicate key only Value is copied into the stored item, and the stored instance
        /// keeps its identity; that is why the second Add in the test returns the first object.
        /// </summary>
        protected override void Merge(Item currentItem, Item updatedItem) => currentItem.Value = updatedItem.Value;
    }

    [Serializable]
    public class Model : Observable
    {
        public int Value;
    }

    // Not serializable, so serializing a model with it attached would throw.
    public sealed class Watcher : IObserver
    {
        public int Calls;
        public bool Leave;

        /// <summary>
        /// The watcher with Leave set removes itself while it is being notified, which makes the
        /// observable cope with a change to its observer list in the middle of a notification.
        /// </summary>
        public void OnObjectChanged(Observable observable)
        {
            Calls++;
            if (Leave)
                observable.RemoveObserver(this);
        }
    }

    public sealed class ModelView : MGMonoBehaviourWithModel<Model>
    {
        public int Changes;

        protected override void OnModelChanged(Model model) => Changes++;
    }

    /// <summary>
    /// Fixed is a getter-only property, so it can only be read as a source; Child makes the graph
    /// more than one level deep for the clone test.
    /// </summary>
    [Serializable]
    public class Node
    {
        public int Count;
        public string Name;
        public List<int> Items = new List<int>();
        public Node Child;
        public long Id { get; set; }
        public int Fixed => 1;
    }

    /// <summary>
    /// Shares member names with Node, but Name is an int here, so a copy by name and type must skip
    /// it; the test expects Fixed to keep its own value 7.
    /// </summary>
    public class Other
    {
        public int Count;
        public int Name;
        public List<int> Items;
        public long Id { get; set; }
        public int Fixed { get; set; }
    }

    public sealed class CoreTests : EngineTest
    {
        [Fact]
        public void IdentityMapMergesOnAddAndWarnsOnAMissingKey()
        {
            var map = new ItemMap();
            var stored = map.Add(new Item { Key = "a", Value = 1 });
            // Adding a second item under key "a" merges into the first: Add returns the stored
            // object, whose Value has become 2.
            Assert.Same(stored, map.Add(new Item { Key = "a", Value = 2 }));
            Assert.Equal(2, stored.Value);
            Assert.Same(stored, map.Get("a"));
            // A missing key yields null and writes a warning to the console, which EngineTest
            // captures in Output.
            Assert.Null(map.Get("b"));
            Assert.Contains("Object with key b does not exists", Output.ToString());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ThreadJobAnswersOnTheMainThreadAtALaterUpdate(bool fail)
        {
            // The dispatcher is a component, so it needs a GameObject; queued actions only run
            // when the engine advances a frame.
            var dispatcher = new GameObject("dispatcher").AddComponent<MGMainThreadDispatcher>();
            var done = new ManualResetEventSlim();
            object answer = null;
            int thread = 0;
            // Both outcomes go through this callback: the value is queued for the main thread and
            // then the event is set, so the test can wait for the worker without yet seeing the
            // answer.
            Action<object> answerWith = value =>
            {
                dispatcher.Enqueue(() => { answer = value; thread = Environment.CurrentManagedThreadId; });
                done.Set();
            };
            // With fail set the job throws and the error path passes on the message "bad 21";
            // otherwise it returns 21 * 2 = 42.
            ThreadJobs.ExecuteAsyncJob(input => fail ? throw new InvalidOperationException("bad " + input) : (object)((int)input * 2), 21,
                new ThreadJobResponder(answerWith, e => answerWith(e.Message)));
            Assert.True(done.Wait(5000));
            // The worker has finished, but the queued assignment has not run yet because no frame
            // has passed.
            Assert.Null(answer);
            Engine.Frame();
            Assert.Equal(fail ? "bad 21" : (object)42, answer);
            // The queued action ran on the test's own thread, the one that drives Engine.Frame.
            Assert.Equal(Environment.CurrentManagedThreadId, thread);
        }

        [Fact]
        public void ObserversAreNotifiedUntilRemovedAndNeverSerialized()
        {
            var model = new Model { Value = 3 };
            var leaving = new Watcher { Leave = true };
            var staying = new Watcher();
            model.AddObserver(leaving);
            model.AddObserver(staying);
            // Two changes: the leaving watcher removes itself on the first, so it counts 1, and
            // the staying one counts 2.
            model.SetChanged();
            model.SetChanged();
            Assert.Equal((1, 2), (leaving.Calls, staying.Calls));
            // The clone keeps Value but not the observers, so a change on the copy leaves the
            // staying watcher at 2.
            var copy = CloneUtils.Clone(model);
            copy.SetChanged();
            Assert.Equal((3, 2), (copy.Value, staying.Calls));
            // The JSON holds only Value; the observer list does not appear.
            Assert.Equal("{\"Value\":3}", new JsonSerializationPolicy().StoreToString(model));
        }

        [Fact]
        public void ViewFollowsOnlyItsCurrentModel()
        {
            var view = new GameObject("view").AddComponent<ModelView>();
            var old = new Model();
            view.Model = old;
            old.SetChanged();
            // Assigning a new model detaches the view from the old one, so only the first change
            // on the old model and the change on the current one count, 2 in all.
            var current = view.Model = new Model();
            old.SetChanged();
            current.SetChanged();
            Assert.Equal(2, view.Changes);
            // Once the view is destroyed and a frame has passed, changes to its last model no
            // longer reach it.
            UnityEngine.Object.Destroy(view.gameObject);
            Engine.Frame();
            current.SetChanged();
            Assert.Equal(2, view.Changes);
        }

        [Fact]
        public void CloneCopiesTheWholeGraph()
        {
            // Child and Items are references, so changes on the copy must not reach the original.
            var node = new Node { Count = 1, Items = { 5 }, Child = new Node { Count = 2 } };
            var copy = CloneUtils.Clone(node);
            copy.Items.Add(6);
            copy.Child.Count = 3;
            // The copy's Count is still 1, the original child keeps Count 2, and the original list
            // still holds only 5.
            Assert.Equal((1, 2, 1), (copy.Count, node.Child.Count, node.Items.Count));
            Assert.Equal(new[] { 5, 6 }, copy.Items);
        }

        [Fact]
        public void ApplyCopiesMembersOfTheSameNameAndType()
        {
            var source = new Node { Count = 4, Name = "n", Id = 9 };
            var target = new Other { Name = 1, Fixed = 7 };
            // Count, Items and the Id property match by name and type and are copied; Name differs
            // in type (string against int) and stays 1, and Fixed keeps 7.
            CloneUtils.ApplyAvailableFields(target, source);
            CloneUtils.ApplyAvailableProperties(target, source);
            Assert.Equal((4, 1, 9L, 7), (target.Count, target.Name, target.Id, target.Fixed));
            // Items is copied by reference, not cloned: both objects now share one list.
            Assert.Same(source.Items, target.Items);
        }
    }
}
