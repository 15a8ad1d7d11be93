/*
 * Builds a throwaway game folder for each test and runs the mod there the way ScriptHost would.
 * The constructor creates the music folder and tracks, switches the working directory, points
 * WINMM_LOG at a file in that folder and resets WorldModel. Dispose undoes all of these in
 * reverse. Key and Menu each end in one WorldModel tick, so every input a test sends is handled in
 * the tick that follows.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GTA;
using NAudio.Wave;
using ModScript = GuitarMod.GuitarMod;

namespace GuitarModTests
{
    /// <summary>
    /// Runs the mod as ScriptHost does: a fresh world, a game folder with scripts/ and the music
    /// folder as the working directory, key events and menu input each followed by a tick.
    /// </summary>
    public sealed class ModHost : IDisposable
    {
        /// <summary>
        /// The previous working directory and WINMM_LOG value are kept so Dispose can put them back
        /// for the next test.
        /// </summary>
        private readonly string _oldDir = Environment.CurrentDirectory;
        private readonly string _oldWinmmLog = Environment.GetEnvironmentVariable("WINMM_LOG");
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "guitarmod-" + Guid.NewGuid().ToString("N"));

        public ModHost(params string[] tracks)
        {
            // Creating Music also creates scripts and GuitarMod above it.
            Directory.CreateDirectory(Music);
            foreach (string track in tracks) AddTrack(track);
            // The mod's scripts paths are resolved from the working directory, so each host sees
            // only its own folder.
            Environment.CurrentDirectory = Dir;
            Environment.SetEnvironmentVariable("WINMM_LOG", WinmmLog);
            WorldModel.Reset();
        }

        public string Music => Path.Combine(Dir, "scripts", "GuitarMod", "Music");
        public string SettingsFile => Path.Combine(Dir, "scripts", "GuitarMod.ini");
        public string ErrorLog => Path.Combine(Dir, "scripts", "GuitarMod.log");
        public string WinmmLog => Path.Combine(Dir, "winmm.log");
        public string Settings => File.ReadAllText(SettingsFile);

        /// <summary>A fifth of a second of silence.</summary>
        public void AddTrack(string name)
        {
            using (var writer = new WaveFileWriter(Path.Combine(Music, name + ".wav"), new WaveFormat(8000, 16, 1)))
            {
                // 3200 bytes of 16-bit mono at 8000 Hz is 1600 samples, 0.2 seconds.
                writer.Write(new byte[3200], 0, 3200);
            }
        }

        public ModScript Start()
        {
            // One tick right after construction lets the mod run its first update before the test
            // looks at the world.
            var mod = new ModScript();
            WorldModel.Tick();
            return mod;
        }

        public void Key(Keys key)
        {
            WorldModel.KeyDown(key);
            WorldModel.Tick();
        }

        public void Menu(params MenuControl[] inputs)
        {
            // All inputs are applied before a single tick, so inputs passed together share one
            // tick.
            foreach (var input in inputs) WorldModel.Menu(input);
            WorldModel.Tick();
        }

        /// <summary>Waits out the mod's one-second action cooldown.</summary>
        public static void Cooldown() => Thread.Sleep(1050);

        /// <summary>
        /// Checks every 50 ms for up to ten seconds, and returns false if the text never shows up.
        /// </summary>
        public bool WinmmLogged(string call)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 10000)
            {
                if (File.Exists(WinmmLog) && File.ReadAllText(WinmmLog).Contains(call)) return true;
                Thread.Sleep(50);
            }
            return false;
        }

        public void Dispose()
        {
            WorldModel.Reset();
            Environment.CurrentDirectory = _oldDir;
            Environment.SetEnvironmentVariable("WINMM_LOG", _oldWinmmLog);
            // A failed delete is ignored, and the folder is then left in the temp directory.
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
