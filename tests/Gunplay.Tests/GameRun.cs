using System;
using System.IO;
using Gunplay.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gunplay.Tests
{
    /// <summary>Starts the game as the host does, on a fresh data folder of its own.</summary>
    public abstract class GameRun : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "gunplay-tests-" + Guid.NewGuid().ToString("N"));

        protected GameRun()
        {
            Environment.SetEnvironmentVariable("GUNPLAY_DATA_DIR", DataDir);
            Engine.Reset();
        }

        protected void Start(string scene = Program.FirstScene) { Program.Start(scene); }
        protected void Type(string line) { Program.Send(line); Program.RunSeconds(1f); }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }
    }
}
