// Stand-in for the game itself: the world state the script hook API reads and changes, driven by ScriptHost and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace GTA
{
    public enum MenuControl
    {
        Up,
        Down,
        Left,
        Right,
        Enter,
        Back
    }

    public static class WorldModel
    {
        private static HashSet<int> _lastDisabled = new HashSet<int>();
        private static readonly StringBuilder _drawing = new StringBuilder();

        public static readonly List<Script> Scripts = new List<Script>();
        public static readonly List<Prop> Props = new List<Prop>();
        /// <summary>Controls disabled during the current (or last) tick.</summary>
        public static readonly HashSet<int> DisabledControls = new HashSet<int>();
        /// <summary>Menu input waiting for the next menu pool Process.</summary>
        public static readonly Queue<MenuControl> MenuInputs = new Queue<MenuControl>();
        /// <summary>Everything the world did, one line each: subtitles, props, attachments, animations, controls.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Called with each new log line (the host prints them).</summary>
        public static Action<string> Output;
        public static Ped PlayerPed { get; private set; } = new Ped();
        public static bool IsCutsceneActive { get; set; }
        public static string LastSubtitle { get; internal set; }
        /// <summary>The menus drawn in the last tick, or "" when none is open.</summary>
        public static string DrawnMenu { get; private set; } = "";

        public static void Reset()
        {
            Scripts.Clear();
            Props.Clear();
            DisabledControls.Clear();
            _lastDisabled.Clear();
            MenuInputs.Clear();
            Log.Clear();
            _drawing.Clear();
            Output = null;
            PlayerPed = new Ped();
            IsCutsceneActive = false;
            LastSubtitle = null;
            DrawnMenu = "";
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            Output?.Invoke(line);
        }

        internal static void DrawMenu(string text) => _drawing.Append(text);

        /// <summary>One game frame: each script's Tick; logs the disabled controls when they change.</summary>
        public static void Tick()
        {
            DisabledControls.Clear();
            _drawing.Clear();
            foreach (var script in Scripts.ToArray()) Run(script, script.RaiseTick);
            DrawnMenu = _drawing.ToString();
            if (!DisabledControls.SetEquals(_lastDisabled))
            {
                Write("controls disabled: " + (DisabledControls.Count == 0 ? "none" : string.Join(" ", DisabledControls.OrderBy(c => c))));
                _lastDisabled = new HashSet<int>(DisabledControls);
            }
        }

        /// <summary>A key press (with modifiers, e.g. Keys.Control | Keys.F5) sent to each script's KeyDown.</summary>
        public static void KeyDown(Keys keyData)
        {
            foreach (var script in Scripts.ToArray()) Run(script, () => script.RaiseKeyDown(new KeyEventArgs(keyData)));
        }

        /// <summary>A script that throws is aborted, as the script hook does.</summary>
        private static void Run(Script script, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Scripts.Remove(script);
                Write($"script {script.GetType().Name} aborted: {ex}");
            }
        }

        /// <summary>Menu input read by the open menu during the next tick, which is run here.</summary>
        public static void Menu(MenuControl control)
        {
            MenuInputs.Enqueue(control);
            Tick();
        }
    }
}
