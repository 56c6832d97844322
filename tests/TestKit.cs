// Shared set-up: a fresh engine, a private save folder and the game's scenes registered as example builds them.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class TestKit : IDisposable
    {
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "racing-test-" + Guid.NewGuid().ToString("N"));

        protected TestKit()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            EngineHost.Reset();
            UnityEngine.Random.InitState(1);
            Game.Register();
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
        }

        /// <summary>Runs the typed commands as the player would and returns what they printed.</summary>
        protected static string Run(params string[] commands)
        {
            var output = new StringWriter();
            var host = new Host(output);
            foreach (string c in commands) host.Execute(c);
            return output.ToString();
        }
    }
}
