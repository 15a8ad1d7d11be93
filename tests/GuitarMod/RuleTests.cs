/*
 * Checks the rules the mod's menu actions rely on, each inside its own ModHost. Most tests go
 * through the real menu: the player-state and cutscene checks on opening it, the Ctrl requirement,
 * track wrap-around, actions with no tracks and volume steps. Others call FileManager directly for
 * settings parsing and the music file list, or call CanPerformAction to time the cooldown. A fresh
 * host per test gives default settings and an empty music folder unless the test writes them.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GuitarMod.Core;
using GuitarMod.Utilities;
using Xunit;
using static GTA.MenuControl;

namespace GuitarModTests
{
    /// <summary>The rules the mod's jobs rest on.</summary>
    public class GuitarModRuleTests
    {
        [Fact]
        public void EachInvalidPlayerStateAndACutsceneRefuseTheMenu()
        {
            using (var host = new ModHost())
            {
                host.Start();
                // Four invalid states are tried with no cutscene, then the Ok state with a
                // cutscene active, so each one alone must refuse the menu.
                foreach (var state in new[] { PlayerState.Dead, PlayerState.Vehicle, PlayerState.Swimming, PlayerState.Ragdoll, PlayerState.Ok })
                {
                    WorldModel.PlayerPed.State = state;
                    WorldModel.IsCutsceneActive = state == PlayerState.Ok;
                    // Cleared each round so the Contains check sees only this round's subtitle.
                    WorldModel.Log.Clear();
                    host.Key(Keys.F5);
                    Assert.Equal("", WorldModel.DrawnMenu);
                    Assert.Contains("subtitle: " + Messages.CannotUseMenu, WorldModel.Log);
                }
            }
        }

        [Fact]
        public void WithMenuCtrlOnlyCtrlAndMenuKeyOpensTheMenu()
        {
            using (var host = new ModHost())
            {
                // With MenuCtrl set, the plain menu key is ignored.
                File.WriteAllText(host.SettingsFile, "MenuCtrl=True");
                host.Start();
                host.Key(Keys.F5);
                Assert.Equal("", WorldModel.DrawnMenu);
                host.Key(Keys.Control | Keys.F5);
                Assert.StartsWith("[Guitar Mod]", WorldModel.DrawnMenu);
            }
        }

        [Fact]
        public void PreviousWrapsToLastTrackAndNextWrapsToFirst()
        {
            using (var host = new ModHost("Alpha", "Beta"))
            {
                host.Start();
                host.Key(Keys.F5);
                // In the track menu, item two is Previous: from Alpha it wraps to Beta, the last
                // track.
                host.Menu(Down, Enter, Down, Down, Enter);
                Assert.Contains("Current Track: Beta", WorldModel.DrawnMenu);
                ModHost.Cooldown();
                // The cursor stays on Previous, so one Down reaches Next, which wraps from Beta
                // back to Alpha.
                host.Menu(Down, Enter);
                Assert.Contains("Current Track: Alpha", WorldModel.DrawnMenu);
                Assert.Equal(string.Format(Messages.TrackSelected, "Alpha"), WorldModel.LastSubtitle);
            }
        }

        [Fact]
        public void TrackButtonsDoNothingWithoutTracks()
        {
            using (var host = new ModHost())
            {
                host.Start();
                host.Key(Keys.F5);
                // Next is pressed with no tracks: the track stays None, and no subtitle replaces
                // the load message.
                host.Menu(Down, Enter, Down, Down, Down, Enter);
                Assert.Contains("Current Track: None", WorldModel.DrawnMenu);
                Assert.Equal(Messages.ScriptLoaded, WorldModel.LastSubtitle);
            }
        }

        [Fact]
        public void VolumeSliderStepsAreFractionsAndEachIsSaved()
        {
            using (var host = new ModHost())
            {
                host.Start();
                host.Key(Keys.F5);
                // Up from the first item reaches the volume slider at the bottom.
                host.Menu(Down, Enter, Up);
                // Ten Lefts from the default 0.5 give 40, one hundredth a step.
                for (int i = 0; i < 10; i++) host.Menu(Left);
                Assert.Equal(string.Format(Messages.VolumeChanged, 40), WorldModel.LastSubtitle);
                // The saved text must be exactly 0.4 at the end of a line, and carriage returns
                // are dropped so either line ending matches.
                Assert.Contains("Volume=0.4\n", host.Settings.Replace("\r", ""));
            }
        }

        [Fact]
        public void SettingsRoundTripAndAMissingFileOrBadLinesKeepValues()
        {
            using (var host = new ModHost())
            {
                // No settings file exists yet, so loading leaves the defaults F5 and 0.5.
                var files = new FileManager();
                var loaded = new GuitarSettings();
                files.LoadSettings(loaded);
                Assert.Equal(Keys.F5, loaded.MenuKey);
                Assert.Equal(0.5f, loaded.Volume);

                var saved = new GuitarSettings
                {
                    MenuKey = Keys.F7,
                    MenuCtrl = true,
                    Volume = 0.3f,
                    PositionOffset = new Vector3(0.1f, -0.2f, 0.3f),
                    RotationOffset = new Vector3(90, 0, -45),
                    GuitarModel = "prop_el_guitar_03",
                    Animation = new GuitarSettings().Animations[1]
                };
                files.SaveSettings(saved);
                // The bad lines come after the saved ones: an unparsable volume, a line without a
                // key, and an unknown model name. None of them overrides a saved value.
                File.AppendAllLines(host.SettingsFile, new[] { "Volume=loud", "junk", "GuitarModel=no_such_prop" });
                files.LoadSettings(loaded);
                Assert.Equal(Keys.F7, loaded.MenuKey);
                Assert.True(loaded.MenuCtrl);
                Assert.Equal(0.3f, loaded.Volume);
                Assert.Equal(-0.2f, loaded.PositionOffset.Y);
                Assert.Equal(-45f, loaded.RotationOffset.Z);
                Assert.Equal("prop_el_guitar_03", loaded.GuitarModel);
                Assert.Equal(saved.Animation, loaded.Animation);
            }
        }

        [Fact]
        public void MusicFilesAreTheSortedAudioFilesOfTheMusicFolder()
        {
            using (var host = new ModHost("beta", "Alpha"))
            {
                // A non-audio file in the folder must be left out of the list.
                File.WriteAllText(Path.Combine(host.Music, "notes.txt"), "");
                var files = new FileManager().GetMusicFiles();
                // Only file names are compared, Alpha before beta.
                Assert.Equal(new[] { "Alpha.wav", "beta.wav" }, files.ConvertAll(Path.GetFileName));
            }
        }

        [Fact]
        public void AFailedActionIsLoggedWithASubtitle()
        {
            using (var host = new ModHost())
            {
                // The file has a .wav name but holds text, so starting play fails.
                File.WriteAllText(Path.Combine(host.Music, "Broken.wav"), "not a wave file");
                host.Start();
                host.Key(Keys.F5);
                host.Menu(Enter);
                Assert.Equal("Error toggling play/stop.", WorldModel.LastSubtitle);
                // The failure also goes to GuitarMod.log under scripts, naming the menu item.
                Assert.Contains("ERROR: PlayStopItem failed", File.ReadAllText(host.ErrorLog));
            }
        }

        [Fact]
        public void ARefusedActionDoesNotMoveTheCooldownWindow()
        {
            using (var host = new ModHost())
            {
                var mod = host.Start();
                // The first call opens a one-second window.
                Assert.True(mod.CanPerformAction());
                Thread.Sleep(200);
                // This call is refused 200 ms in.
                Assert.False(mod.CanPerformAction());
                Thread.Sleep(850);
                // At about 1050 ms it passes again; had the refused call at 200 ms restarted the
                // window, the wait would last until 1200 ms.
                Assert.True(mod.CanPerformAction());
            }
        }
    }
}
