// Stand-in for the one call the mod loader's own build of Harmony adds to Lib.Harmony.
using System.Reflection;

namespace HarmonyLib
{
    public static class HarmonyLoaderExtensions
    {
        extension(Harmony)
        {
            /// <summary>Makes a Harmony instance with the given id and applies every patch in assembly.</summary>
            public static Harmony CreateAndPatchAll(Assembly assembly, string harmonyInstanceId)
            {
                var harmony = new Harmony(harmonyInstanceId);
                harmony.PatchAll(assembly);
                return harmony;
            }
        }
    }
}
