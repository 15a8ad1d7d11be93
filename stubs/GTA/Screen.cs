// Stand-in for GTA.UI.Screen: subtitles go to the world model's log.
namespace GTA.UI
{
    public static class Screen
    {
        public static void ShowSubtitle(string message, int duration)
        {
            WorldModel.LastSubtitle = message;
            WorldModel.Write("subtitle: " + message);
        }
    }
}
