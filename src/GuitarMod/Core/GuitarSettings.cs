using System.Collections.Generic;
using System.Windows.Forms;
using GTA.Math;

namespace GuitarMod.Core
{
    /// <summary>
    /// The mod's settings, shared by the guitar controller, the music player and the menu, and
    /// saved by FileManager. Every model and animation has a display name for the menu.
    /// </summary>
    public class GuitarSettings
    {
        public Keys MenuKey { get; set; } = Keys.F5;
        /// <summary>Whether Ctrl must be held with MenuKey to open the menu.</summary>
        public bool MenuCtrl { get; set; }
        /// <summary>Music volume from 0 to 1.</summary>
        public float Volume { get; set; } = 0.5f;
        /// <summary>Guitar offset from the player's left hand.</summary>
        public Vector3 PositionOffset { get; set; } = Vector3.Zero;
        /// <summary>Guitar rotation in degrees, each axis from -180 to 180.</summary>
        public Vector3 RotationOffset { get; set; } = Vector3.Zero;

        public List<string> GuitarModels { get; } = new List<string>
        {
            "prop_acc_guitar_01", "prop_el_guitar_01", "prop_el_guitar_02", "prop_el_guitar_03"
        };
        public Dictionary<string, string> GuitarModelDisplayNames { get; } = new Dictionary<string, string>
        {
            ["prop_acc_guitar_01"] = "Acoustic Guitar",
            ["prop_el_guitar_01"] = "Electric Guitar 1",
            ["prop_el_guitar_02"] = "Electric Guitar 2",
            ["prop_el_guitar_03"] = "Electric Guitar 3"
        };
        /// <summary>Each animation is "dictionary clip".</summary>
        public List<string> Animations { get; } = new List<string>
        {
            "amb@world_human_musician@guitar@male@base base",
            "amb@world_human_musician@guitar@male@idle_a idle_b",
            "switch@trevor@guitar_beatdown 001370_02_trvs_8_guitar_beatdown_idle_busker"
        };
        public Dictionary<string, string> AnimationDisplayNames { get; } = new Dictionary<string, string>
        {
            ["amb@world_human_musician@guitar@male@base base"] = "Busker",
            ["amb@world_human_musician@guitar@male@idle_a idle_b"] = "Busker Strumming",
            ["switch@trevor@guitar_beatdown 001370_02_trvs_8_guitar_beatdown_idle_busker"] = "Street Busker"
        };
        /// <summary>The model in use, one of GuitarModels.</summary>
        public string GuitarModel { get; set; } = "prop_acc_guitar_01";
        /// <summary>The animation in use, one of Animations.</summary>
        public string Animation { get; set; } = "amb@world_human_musician@guitar@male@base base";
    }
}
