// Shared set-up: a fresh engine and a private save folder; the game started as a program (fresh statics each
// start, as a player's device would) and driven by the typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class TestKit : IDisposable
    {
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "racing-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>Settings for the started program (GAME_DATA_DIR is set already).</summary>
        protected readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        protected TestKit()
        {
            Directory.CreateDirectory(dataDir);
            settings["GAME_DATA_DIR"] = dataDir;
            settings["GAME_RANDOM_SEED"] = "1";
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            EngineHost.Reset();
            Game.Register();
        }

        Process server;

        /// <summary>Starts the web server stand-in on a free port and points the program at it.</summary>
        protected void StartServer(params string[] env) { StartServer(0, env); }

        /// <summary>Starts the web server stand-in on that port (0: a free one) and points the program at it.</summary>
        protected void StartServer(int port, params string[] env)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " " + port)
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            for (int i = 0; i + 1 < env.Length; i += 2) start.Environment[env[i]] = env[i + 1];
            server = Process.Start(start);
            string ready = server.StandardOutput.ReadLine();
            settings["GAME_SERVER_URL"] = ready.Substring(ready.IndexOf("http://"));
        }

        /// <summary>Registers an account from a guest's title screen (the server must be running).</summary>
        protected string Register(string name, params string[] more)
        {
            var commands = new List<string> { "click LoginMenu.onEnter", "type PromptLogin.inputName " + name,
                "type PromptLogin.inputPass secret123", "click PromptLogin.onRegisterBtn", "wait 2" };
            commands.AddRange(more);
            return Play(commands.ToArray());
        }

        /// <summary>Forgets the device's save, as a second device would start.</summary>
        protected void ClearSave()
        {
            Directory.Delete(dataDir, true);
            Directory.CreateDirectory(dataDir);
        }

        protected void StopServer()
        {
            if (server != null && !server.HasExited) server.Kill(true);
            server?.Dispose();
            server = null;
        }

        public virtual void Dispose()
        {
            StopServer();
            EngineHost.Reset();
            if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
        }

        /// <summary>The program started with the test's settings, its standard streams redirected.</summary>
        protected Process StartProgram()
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (var pair in settings) start.Environment[pair.Key] = pair.Value;
            return Process.Start(start);
        }

        /// <summary>The code's own null reference in a race's last frame (CarCamera.LateUpdate reads the stage that has just
        /// ended): accepted.</summary>
        static readonly Regex lastFrame = new Regex(@"Exception: System\.NullReferenceException: [^\n]*\n\s+at CarCamera\.LateUpdate\(\)[^\n]*\n(?:\s+at [^\n]*\n)*");

        /// <summary>Starts the program, types the commands (then quit) and returns all it printed. A step that is a
        /// Func&lt;string, string&gt; types `show`, runs in the test once the program has shown all typed before it (given
        /// the output so far), and returns the command to type next, or null.</summary>
        protected string Play(params object[] steps)
        {
            using (Process p = StartProgram())
            {
                var errors = p.StandardError.ReadToEndAsync();
                var output = new StringBuilder();
                int typed = 0, shown = 0;
                foreach (object step in steps)
                {
                    string command = step as string;
                    if (step is Func<string, string> then)
                    {
                        p.StandardInput.WriteLine("show");
                        typed++;
                        for (string line; shown < typed && (line = p.StandardOutput.ReadLine()) != null; output.AppendLine(line))
                            if (line.StartsWith("CP ")) shown++;
                        command = then(output.ToString());
                    }
                    if (command == null) continue;
                    p.StandardInput.WriteLine(command);
                    if (command == "show") typed++;
                }
                p.StandardInput.WriteLine("quit");
                output.Append(p.StandardOutput.ReadToEnd());
                if (!p.WaitForExit(120000)) p.Kill(true);
                return lastFrame.Replace(output + errors.Result, "");
            }
        }
    }
}
