using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gunplay.Tests
{
    /// <summary>Runs the game as a player does: the start command with typed input lines, on a data folder of its own.</summary>
    public abstract class GameRun : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "gunplay-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>Starts the game (at a scene, when given), types the lines and returns what it printed.</summary>
        protected string PlayFrom(string scene, params string[] lines)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Gunplay.Host.dll") + "\" " + (scene ?? ""))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["GUNPLAY_DATA_DIR"] = DataDir;
            using (Process game = Process.Start(start))
            {
                var error = game.StandardError.ReadToEndAsync();
                var output = game.StandardOutput.ReadToEndAsync();
                foreach (string line in lines) game.StandardInput.WriteLine(line);
                game.StandardInput.Close();
                Assert.True(game.WaitForExit(120000), "the game did not stop");
                return output.Result + error.Result;
            }
        }

        protected string Play(params string[] lines) { return PlayFrom(null, lines); }

        /// <summary>The emulator's saved value under the key ("player" or "playerActivity").</summary>
        protected JToken Saved(string key)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "SavedData", "Auto-saved.save")))[key];
        }

        protected JObject Prefs { get { return JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json"))); } }

        /// <summary>Writes a PlayerPrefs value before the game starts, as an earlier session would have left it.</summary>
        protected void SetPref(string key, object value)
        {
            string file = Path.Combine(DataDir, "PlayerPrefs.json");
            JObject prefs = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            prefs[key] = JToken.FromObject(value);
            Directory.CreateDirectory(DataDir);
            File.WriteAllText(file, prefs.ToString());
        }

        public void Dispose()
        {
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }
    }
}
