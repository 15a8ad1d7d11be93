/*
 * BepInEx entry point for the guitar mod in h3vr.exe. On Awake it stores the plugin logger
 * statically, applies every Harmony patch in this assembly, and asks OtherLoader to load the
 * "guitar" asset bundle from the plugin's own folder.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using PrineRen;
namespace DalbeTia.Guitar {
    [BepInPlugin("DalbeTia.Guitar", "Guitar", "1.0.2")]
    [BepInProcess("h3vr.exe")]
    [Description("Built with MeatKit")]
    [BepInDependency("h3vr.otherloader","1.3.0")]
    public class GuitarPlugin : BaseUnityPlugin
    {
        internal static new ManualLogSource Logger;        
        
        /// <summary>
        /// The folder holding this DLL, so bundles are found beside the plugin wherever it is
        /// installed.
        /// </summary>
        private static readonly string BasePath =
        System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        public GuitarPlugin() {
        }
        private void Awake() {
            Logger = base.Logger;
            LoadAssets();
        }

        private void LoadAssets() {
            Harmony.CreateAndPatchAll(Assembly.GetExecutingAssembly(), "DalbeTia.Guitar");
            OtherLoader.OtherLoader.RegisterDirectLoad(BasePath, "DalbeTia.Guitar", "", "", "guitar", "");
        }
    }
}
