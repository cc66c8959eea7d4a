// Each framework test: a fresh engine, an empty save folder and the console captured.
using System;
using System.IO;
using SyroLio.Core;
using UnityEngine;

namespace FourCrush.Tests.Framework
{
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// The real console writer is saved before any test replaces it, so Dispose can restore it.
        /// </summary>
        private readonly TextWriter _console = Console.Out;
        protected readonly StringWriter Output = new StringWriter();
        /// <summary>
        /// A unique folder under the system temp path for each test instance, so tests never share
        /// save files.
        /// </summary>
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "fw-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(DataPath);
            // The folder reaches the game through an environment variable, which Dispose clears
            // again.
            Environment.SetEnvironmentVariable("FOURCRUSH_DATA_PATH", DataPath);
            Console.SetOut(Output);
            Engine.Reset();
        }

        public void Dispose()
        {
            Engine.Reset();
            Console.SetOut(_console);
            Environment.SetEnvironmentVariable("FOURCRUSH_DATA_PATH", null);
            Directory.Delete(DataPath, true);
        }
    }

    /// <summary>
    /// A minimal state machine container whose Next does nothing.
    /// </summary>
    public sealed class Box : MonoBehaviour, IStateMachineContainer
    {
        public GameObject GameObject => gameObject;

        public void Next(StateCommand previousState)
        {
        }
    }
}
