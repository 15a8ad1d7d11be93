// Stand-in for the VR game's program h3vr.exe with its mod loader: loads the BepInEx plug-ins, runs frames.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace H3VRHost
{
    public static class Program
    {
        const string ProcessName = "h3vr.exe";

        /// <summary>Loads every plug-in DLL under BepInEx/plugins beside this program whose
        /// BepInProcess is h3vr.exe, puts each plug-in on its own GameObject (Awake runs), has
        /// OtherLoader report the bundles registered, then runs frames (first argument, default 60).</summary>
        public static int Main(string[] args)
        {
            var log = new ManualLogSource("BepInEx");
            var frames = args.Length > 0 ? int.Parse(args[0]) : 60;
            var plugins = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BepInEx", "plugins");
            Harmony.DEBUG = true;
            FileLog.LogWriter = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
            if (!Directory.Exists(plugins))
            {
                log.LogWarning("No plug-in folder " + plugins);
                return 1;
            }
            foreach (var dll in Directory.GetFiles(plugins, "*.dll", SearchOption.AllDirectories).OrderBy(p => p))
            {
                foreach (var type in Assembly.LoadFrom(dll).GetTypes().Where(t => typeof(BaseUnityPlugin).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    var info = type.GetCustomAttribute<BepInPlugin>();
                    var processes = type.GetCustomAttributes<BepInProcess>().Select(p => p.ProcessName).ToArray();
                    if (info == null) continue;
                    if (processes.Length > 0 && !processes.Contains(ProcessName, StringComparer.OrdinalIgnoreCase))
                    {
                        log.LogInfo("Skipping [" + info.Name + " " + info.Version + "]: it is for " + string.Join(", ", processes));
                        continue;
                    }
                    log.LogInfo("Loading [" + info.Name + " " + info.Version + "] (" + info.GUID + ") from " + dll);
                    new GameObject(info.GUID).AddComponent(type);
                    log.LogInfo("[" + info.Name + "] awake");
                }
            }
            OtherLoader.OtherLoader.ReportDirectLoads();
            Engine.Run(frames);
            log.LogInfo("Ran " + frames + " frames");
            return 0;
        }
    }
}
