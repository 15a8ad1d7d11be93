/*
 * Keeps the mod's settings in a key=value text file and lists the music tracks. SaveSettings
 * writes seven of the GuitarSettings properties one per line, floats in the invariant culture and
 * vectors as three comma-separated numbers. LoadSettings reads that same form back, so any key or
 * format changed in one must be changed in the other. Loading overwrites a setting only when its
 * value parses, and takes a model or animation name only if it is already in the settings' own
 * lists. GetMusicFiles keeps the .mp3 and .wav files of the music folder, whatever the case of
 * their extensions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA.Math;

namespace GuitarMod.Core
{
    /// <summary>
    /// Saves and loads the settings file and lists the music files. Like the log file, the paths
    /// are relative to the working directory, the game folder that holds scripts.
    /// </summary>
    public class FileManager
    {
        /// <summary>
        /// Extensions are lowered before the lookup, so each entry here must be lowercase and
        /// include the leading dot.
        /// </summary>
        private static readonly string[] AudioExtensions = { ".mp3", ".wav" };
        private readonly string _settingsFile = Path.Combine("scripts", "GuitarMod.ini");
        private readonly string _musicFolder = Path.Combine("scripts", "GuitarMod", "Music");

        /// <summary>
        /// Applies the saved values to settings. A missing file, or a line that does not parse,
        /// leaves the value as it was.
        /// </summary>
        public void LoadSettings(GuitarSettings settings)
        {
            if (!File.Exists(_settingsFile)) return;
            foreach (string line in File.ReadAllLines(_settingsFile))
            {
                // Splits at the first '=', so a value may itself contain '='; a line with no '='
                // at all, such as a blank one, is skipped.
                int split = line.IndexOf('=');
                if (split < 0) continue;
                string value = line.Substring(split + 1).Trim();
                // Keys are case-sensitive and unknown ones fall through the switch; a key repeated
                // in the file ends with its last value that parses.
                switch (line.Substring(0, split).Trim())
                {
                    case "MenuKey":
                        // Matching ignores case, and Enum.TryParse also accepts a number, so 116
                        // gives Keys.F5.
                        if (Enum.TryParse(value, true, out Keys key)) settings.MenuKey = key;
                        break;
                    case "MenuCtrl":
                        if (bool.TryParse(value, out bool ctrl)) settings.MenuCtrl = ctrl;
                        break;
                    case "Volume":
                        // The invariant culture means 0.75 reads as three quarters whatever the
                        // system's decimal separator is.
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float volume)) settings.Volume = volume;
                        break;
                    case "PositionOffset":
                        if (TryParseVector(value, out Vector3 position)) settings.PositionOffset = position;
                        break;
                    case "RotationOffset":
                        if (TryParseVector(value, out Vector3 rotation)) settings.RotationOffset = rotation;
                        break;
                    case "GuitarModel":
                        // The lookup is case-sensitive, so a name not in GuitarModels exactly as
                        // written leaves the current model.
                        if (settings.GuitarModels.Contains(value)) settings.GuitarModel = value;
                        break;
                    case "Animation":
                        if (settings.Animations.Contains(value)) settings.Animation = value;
                        break;
                }
            }
        }

        public void SaveSettings(GuitarSettings settings)
        {
            // Replaces the whole file; Keys and bool go through ToString, giving F5 and True,
            // which the parsers in LoadSettings accept back.
            File.WriteAllLines(_settingsFile, new[]
            {
                "MenuKey=" + settings.MenuKey,
                "MenuCtrl=" + settings.MenuCtrl,
                "Volume=" + settings.Volume.ToString(CultureInfo.InvariantCulture),
                "PositionOffset=" + FormatVector(settings.PositionOffset),
                "RotationOffset=" + FormatVector(settings.RotationOffset),
                "GuitarModel=" + settings.GuitarModel,
                "Animation=" + settings.Animation
            });
        }

        /// <summary>The audio files of the music folder, full paths sorted by name; empty when the folder is missing.</summary>
        public List<string> GetMusicFiles()
        {
            if (!Directory.Exists(_musicFolder)) return new List<string>();
            var files = Directory.GetFiles(_musicFolder)
                .Where(f => AudioExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .ToList();
            // Ordinal ignoring case, so b.mp3 sorts after A.wav on any culture; the paths share
            // the folder prefix, so this orders by file name.
            files.Sort(StringComparer.OrdinalIgnoreCase);
            return files;
        }

        /// <summary>
        /// A vector (1.5, 0, -2) is written as 1.5,0,-2, the form TryParseVector reads.
        /// </summary>
        private static string FormatVector(Vector3 v) =>
            string.Join(",", new[] { v.X, v.Y, v.Z }.Select(f => f.ToString(CultureInfo.InvariantCulture)));

        private static bool TryParseVector(string text, out Vector3 vector)
        {
            vector = Vector3.Zero;
            var parts = text.Split(',');
            var values = new float[3];
            // Anything but three parts, such as "1,2" or "1,2,3,4", fails with vector left at
            // zero, and LoadSettings then keeps the old value.
            if (parts.Length != 3) return false;
            for (int i = 0; i < 3; i++)
            {
                // One bad number fails the whole vector; NumberStyles.Float allows spaces around
                // each number, so "1, 2, 3" parses.
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) return false;
            }
            vector = new Vector3(values[0], values[1], values[2]);
            return true;
        }
    }
}
