// Stand-in for the VR runtime (Valve.VR): one headset with a fixed refresh rate.
namespace Valve.VR
{
    public class SteamVR
    {
        public static SteamVR instance { get; } = new SteamVR();

        public float hmd_DisplayFrequency = 90f;
    }
}
