// Stand-in for the game running its script hook: loads scripts/*.dll, runs each Script's Tick and feeds it commands from standard input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA;

namespace ScriptHost
{
    public static class Program
    {
        public static int Main()
        {
            WorldModel.Output = Console.WriteLine;
            string scripts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scripts");
            foreach (string file in Directory.Exists(scripts) ? Directory.GetFiles(scripts, "*.dll").OrderBy(f => f).ToArray() : new string[0])
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"skipped {Path.GetFileName(file)}: {ex.Message}");
                    continue;
                }
                foreach (var type in types.Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract))
                {
                    try
                    {
                        Activator.CreateInstance(type);
                        Console.WriteLine($"script {type.FullName} started");
                    }
                    catch (TargetInvocationException ex)
                    {
                        Console.WriteLine($"script {type.FullName} failed: {ex.InnerException}");
                    }
                }
            }
            string menu = "";
            WorldModel.Tick();
            string line;
            // Frames run only around input, one before the first command and two after each line,
            // while the real script hook raises each script's Tick every game frame on its own; so
            // any code that depends on elapsed time only moves forward as commands arrive here.
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Run(line.Trim());
                }
                catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
                {
                    Console.WriteLine($"unknown command '{line}': {ex.Message}");
                }
                // The game goes on: one frame to act on the command's effects, one to draw the result.
                WorldModel.Tick();
                WorldModel.Tick();
                if (WorldModel.DrawnMenu != menu)
                {
                    menu = WorldModel.DrawnMenu;
                    Console.Write(menu == "" ? "menu closed\n" : "menu:\n" + menu);
                }
            }
            // Ends NAudio's playback threads with the process.
            Environment.Exit(0);
            return 0;
        }

        /// <summary>`F5`, `Ctrl+F5`: a key; `Up 3` ... `Back`: menu input; `player dead|vehicle|swimming|ragdoll|ok`.</summary>
        private static void Run(string command)
        {
            string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            if (words[0] == "player" && words.Length == 2)
            {
                WorldModel.PlayerPed.State = (PlayerState)Enum.Parse(typeof(PlayerState), words[1], true);
                Console.WriteLine($"player {WorldModel.PlayerPed.State}");
            }
            else if (Enum.TryParse(words[0], true, out MenuControl control) && Enum.IsDefined(typeof(MenuControl), control))
            {
                int count = words.Length > 1 ? int.Parse(words[1]) : 1;
                for (int i = 0; i < count; i++) WorldModel.Menu(control);
            }
            else
            {
                var key = Keys.None;
                foreach (string part in words[0].Split('+'))
                {
                    key |= part.Equals("Ctrl", StringComparison.OrdinalIgnoreCase) ? Keys.Control : (Keys)Enum.Parse(typeof(Keys), part, true);
                }
                WorldModel.KeyDown(key);
            }
        }
    }
}
