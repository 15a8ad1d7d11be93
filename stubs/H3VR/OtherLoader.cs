// Stand-in for the OtherLoader mod library: records asset bundles that plug-ins register to load.
using System.Collections.Generic;
using System.IO;
using BepInEx.Logging;

namespace OtherLoader
{
    public class OtherLoader
    {
        /// <summary>One registered bundle: the plug-in that asked, and where its file should be.</summary>
        public class DirectLoad
        {
            public string Guid;
            public string Bundle;
            public string Path;
        }

        public static readonly List<DirectLoad> DirectLoads = new List<DirectLoad>();

        private static readonly ManualLogSource Log = new ManualLogSource("OtherLoader");

        /// <summary>Records each bundle named in the three comma-separated lists, as a file in
        /// folderPath, to be loaded for the plug-in guid.</summary>
        public static void RegisterDirectLoad(string folderPath, string guid, string dependencies,
            string loadFirst, string loadAny, string loadLast)
        {
            foreach (var list in new[] { loadFirst, loadAny, loadLast })
            {
                foreach (var name in list.Split(','))
                {
                    if (name.Trim().Length == 0) continue;
                    var load = new DirectLoad { Guid = guid, Bundle = name.Trim(), Path = System.IO.Path.Combine(folderPath, name.Trim()) };
                    DirectLoads.Add(load);
                    Log.LogInfo("Registered bundle " + load.Bundle + " for " + guid);
                }
            }
        }

        /// <summary>Logs each registered bundle with its path and whether its file is there.</summary>
        public static void ReportDirectLoads()
        {
            foreach (var load in DirectLoads)
            {
                if (File.Exists(load.Path))
                    Log.LogInfo("Bundle " + load.Bundle + " (" + load.Guid + "): " + load.Path + " found");
                else
                    Log.LogWarning("Bundle " + load.Bundle + " (" + load.Guid + "): " + load.Path + " not found");
            }
        }
    }
}
