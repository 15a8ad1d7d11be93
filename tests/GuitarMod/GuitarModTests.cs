/*
 * Drives the whole mod through ModHost, pressing keys and menu inputs each followed by a tick,
 * then reads WorldModel: the drawn menu text, the last subtitle, the spawned props, the player's
 * animation and the disabled controls. Playback is confirmed through the winmm log that ModHost
 * points the mod at. Menu positions are reached by counting Down and Up presses, so the tests
 * depend on the item order of each menu and on the cursor staying on the item last entered. Tests
 * that act twice wait out the cooldown in between, because M8 shows that a second action inside a
 * second is refused.
 */
using System.IO;
using System.Windows.Forms;
using GTA;
using GuitarMod.Utilities;
using Xunit;
using static GTA.MenuControl;

namespace GuitarModTests
{
    /// <summary>Jobs M1 to M8 of the guitar mod, driven as ScriptHost drives it.</summary>
    public class GuitarModTests
    {
        /// <summary>
        /// The animation string the player gets when play starts with default settings; it is
        /// compared whole.
        /// </summary>
        private const string Busker = "amb@world_human_musician@guitar@male@base base";

        [Fact]
        public void M1_LoadReadsSettingsScansMusicAndSaysLoaded()
        {
            using (var host = new ModHost("Alpha", "Beta"))
            {
                // Written before Start so that loading reads it: F6 replaces the default F5, and
                // 0.25 is shown as 25 out of 100.
                File.WriteAllLines(host.SettingsFile, new[] { "MenuKey=F6", "Volume=0.25" });
                host.Start();
                Assert.Equal(Messages.ScriptLoaded, WorldModel.LastSubtitle);

                host.Key(Keys.F6);
                // Down, Enter opens the submenu that shows the current track and the volume, and
                // Alpha is the first of the sorted tracks.
                host.Menu(Down, Enter);
                Assert.Contains("Current Track: Alpha", WorldModel.DrawnMenu);
                Assert.Contains("Volume <25/100>", WorldModel.DrawnMenu);
            }
        }

        [Fact]
        public void M2_MenuKeyTogglesMenuAndLeavingAValidStateClosesIt()
        {
            using (var host = new ModHost())
            {
                host.Start();
                host.Key(Keys.F5);
                Assert.StartsWith("[Guitar Mod]", WorldModel.DrawnMenu);
                // With that submenu open, the menu key still closes the whole menu.
                host.Menu(Down, Enter);
                host.Key(Keys.F5);
                Assert.Equal("", WorldModel.DrawnMenu);

                host.Key(Keys.F5);
                host.Menu(Enter);
                // The player dies while the menu is open, and only ticks follow, so the mod closes
                // the menu from its tick rather than from a key press.
                WorldModel.PlayerPed.State = PlayerState.Dead;
                WorldModel.Tick();
                WorldModel.Tick();
                Assert.Equal("", WorldModel.DrawnMenu);
                Assert.Equal(Messages.CannotUseMenu, WorldModel.LastSubtitle);
            }
        }

        [Fact]
        public void M3_PlayStopPutsGuitarOnPlayerWithAnimationAndMusicThenTakesThemAway()
        {
            using (var host = new ModHost("Alpha"))
            {
                host.Start();
                host.Key(Keys.F5);
                // Enter on the first main-menu item starts playing.
                host.Menu(Enter);

                var guitar = Assert.Single(WorldModel.Props);
                Assert.Equal("prop_acc_guitar_01", guitar.ModelName);
                Assert.Same(WorldModel.PlayerPed, guitar.AttachedBone.Owner);
                Assert.Equal(Busker, WorldModel.PlayerPed.Animation);
                Assert.True(WorldModel.PlayerPed.AnimationFlags.HasFlag(AnimationFlags.Loop));
                // The five control ids must all be among the disabled controls, which may hold
                // more.
                Assert.Subset(WorldModel.DisabledControls, new System.Collections.Generic.HashSet<int> { 21, 22, 24, 25, 37 });
                Assert.Equal(Messages.MusicStarted, WorldModel.LastSubtitle);
                // Polls for up to ten seconds until the audio output has logged a write.
                Assert.True(host.WinmmLogged("waveOutWrite bytes="));

                // Without this wait the stop press would fall inside the cooldown and be refused.
                ModHost.Cooldown();
                host.Menu(Enter);
                Assert.Empty(WorldModel.Props);
                Assert.Null(WorldModel.PlayerPed.Animation);
                Assert.Empty(WorldModel.DisabledControls);
                Assert.Equal(Messages.MusicStopped, WorldModel.LastSubtitle);
                Assert.True(host.WinmmLogged("waveOutClose"));
            }
        }

        [Fact]
        public void M4_CtrlAndMenuKeyStopsPlayingAndLeavesTheMenu()
        {
            using (var host = new ModHost("Alpha"))
            {
                host.Start();
                host.Key(Keys.F5);
                host.Menu(Enter);
                ModHost.Cooldown();

                // Ctrl with the menu key stops playback, but the main menu stays drawn.
                host.Key(Keys.Control | Keys.F5);
                Assert.Empty(WorldModel.Props);
                Assert.Null(WorldModel.PlayerPed.Animation);
                Assert.Equal(Messages.MusicStopped, WorldModel.LastSubtitle);
                Assert.StartsWith("[Guitar Mod]", WorldModel.DrawnMenu);
            }
        }

        [Fact]
        public void M5_ScanFindsNewTrackAndTrackListPicksIt()
        {
            using (var host = new ModHost("Alpha", "Beta"))
            {
                host.Start();
                host.Key(Keys.F5);
                host.Menu(Down, Enter);
                // Both tracks are added after Start, so the mod knows of them only once the folder
                // is scanned again.
                host.AddTrack("Gamma");
                host.AddTrack("Aardvark");
                // The second item rescans, and the current track stays Alpha even though Aardvark
                // now sorts before it.
                host.Menu(Down, Enter);
                Assert.Equal(Messages.MusicFolderScanned, WorldModel.LastSubtitle);
                Assert.Contains("Current Track: Alpha", WorldModel.DrawnMenu);

                // The cursor stays on the scan item, so three Downs reach the track list.
                host.Menu(Down, Down, Down, Enter);
                Assert.StartsWith("[Select Track]", WorldModel.DrawnMenu);
                ModHost.Cooldown();
                // Up from the list's first entry lands on the last of the four sorted names,
                // Gamma, and Back returns to the track menu.
                host.Menu(Up, Enter, Back);
                Assert.Equal(string.Format(Messages.TrackSelected, "Gamma"), WorldModel.LastSubtitle);
                Assert.Contains("Current Track: Gamma", WorldModel.DrawnMenu);
            }
        }

        [Fact]
        public void M6_PositionAndRotationSlidersMoveTheAttachedGuitarAndAreSaved()
        {
            using (var host = new ModHost())
            {
                host.Start();
                host.Key(Keys.F5);
                // Enter starts play, and Down, Down, Enter opens the menu with the position and
                // rotation sliders.
                host.Menu(Enter, Down, Down, Enter);
                // Five Rights give an X offset of 0.05. The saved text is matched only by its
                // prefix, and the offset only to three decimals.
                host.Menu(Right, Right, Right, Right, Right);
                // Three Downs reach rotation X, and two Lefts make it -2, one degree a step.
                host.Menu(Down, Down, Down, Left, Left);

                var guitar = Assert.Single(WorldModel.Props);
                Assert.Equal(0.05f, guitar.AttachOffset.X, 3);
                Assert.Equal(-2f, guitar.AttachRotation.X);
                Assert.Contains("PositionOffset=0.04", host.Settings);
                Assert.Contains("RotationOffset=-2,0,0", host.Settings);
                Assert.Equal(string.Format(Messages.RotationX, -2f), WorldModel.LastSubtitle);
            }
        }

        [Fact]
        public void M7_ModelAndAnimationPicksApplyWhilePlayingAndAreSaved()
        {
            using (var host = new ModHost())
            {
                host.Start();
                host.Key(Keys.F5);
                host.Menu(Enter, Down, Down, Enter);
                ModHost.Cooldown();
                // The model is swapped while playing, and a single prop remains, of the picked
                // model.
                host.Menu(Up, Up, Enter, Down, Enter);
                Assert.Equal("prop_el_guitar_01", Assert.Single(WorldModel.Props).ModelName);

                ModHost.Cooldown();
                // The new animation is applied to the playing ped, and the subtitle uses the
                // display name, not the animation string.
                host.Menu(Back, Down, Enter, Down, Down, Enter);
                string animation = "switch@trevor@guitar_beatdown 001370_02_trvs_8_guitar_beatdown_idle_busker";
                Assert.Equal(animation, WorldModel.PlayerPed.Animation);
                Assert.Equal(string.Format(Messages.AnimationChanged, "Street Busker"), WorldModel.LastSubtitle);
                Assert.Contains("GuitarModel=prop_el_guitar_01", host.Settings);
                Assert.Contains("Animation=" + animation, host.Settings);
            }
        }

        [Fact]
        public void M8_SecondActionWithinASecondIsRefused()
        {
            using (var host = new ModHost())
            {
                host.Start();
                host.Key(Keys.F5);
                // Both Enters fall before one tick: the first starts play and the second is
                // refused, so a single prop stays.
                host.Menu(Enter, Enter);
                Assert.Single(WorldModel.Props);
                Assert.Equal("Please wait a moment before performing another action.", WorldModel.LastSubtitle);
            }
        }
    }
}
