/*
 * Holds the mod's subtitle texts as compile-time constants.
 */
namespace GuitarMod.Utilities
{
    /// <summary>Subtitle texts; those with {0} are format strings for the value shown.</summary>
    public static class Messages
    {
        public const string ScriptLoaded = "Guitar Mod loaded.";
        public const string CannotUseMenu = "The guitar menu can't be used right now.";
        public const string MusicStarted = "Playing guitar.";
        public const string MusicStopped = "Stopped playing guitar.";
        public const string MusicFolderScanned = "Music folder scanned.";
        public const string TrackSelected = "Track: {0}";
        public const string VolumeChanged = "Volume: {0}%";
        /// <summary>
        /// The 0.00 format shows two decimals, so 0.1234 appears as Position X: 0.12.
        /// </summary>
        public const string PositionX = "Position X: {0:0.00}";
        public const string PositionY = "Position Y: {0:0.00}";
        public const string PositionZ = "Position Z: {0:0.00}";
        /// <summary>
        /// The 0 format shows whole degrees, so 45.6 appears as Rotation X: 46 degrees.
        /// </summary>
        public const string RotationX = "Rotation X: {0:0} degrees";
        public const string RotationY = "Rotation Y: {0:0} degrees";
        public const string RotationZ = "Rotation Z: {0:0} degrees";
        public const string GuitarModelChanged = "Guitar model: {0}";
        public const string AnimationChanged = "Animation: {0}";
    }
}
