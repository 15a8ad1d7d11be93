/*
 * Builds and drives the LemonUI menus. The main menu holds play/stop. A music submenu holds track
 * navigation, a track list and volume. A guitar submenu holds position and rotation sliders plus
 * model and animation lists. Every menu is registered in one ObjectPool: ProcessMenus runs it each
 * tick, and ToggleMenu and CloseMenu show or hide it. Item handlers call GuitarController,
 * MusicPlayer and FileManager and save the settings after each change. Button-style items pass the
 * owning script's one-second cooldown first. Each handler catches its own exceptions, appends them
 * to a log file and shows a subtitle.
 */
using System;
using System.IO;
using GTA;
using GTA.Math;
using LemonUI;
using LemonUI.Menus;
using GuitarMod.Core;
using GuitarMod.Utilities;
using Screen = GTA.UI.Screen;

namespace GuitarMod.UI
{
    /// <summary>
    /// Owned by the script, which calls ProcessMenus each tick and ToggleMenu or CloseMenu on
    /// input. The script reference is kept for its shared cooldown.
    /// </summary>
    public class MenuManager
    {
        private readonly ObjectPool _menuPool;
        private readonly NativeMenu _mainMenu;
        private readonly NativeMenu _musicMenu;
        private readonly NativeMenu _guitarMenu;
        private readonly NativeMenu _trackMenu;
        private readonly GuitarController _guitarController;
        private readonly MusicPlayer _musicPlayer;
        private readonly FileManager _fileManager;
        private readonly GuitarMod _guitarMod;
        /// <summary>
        /// Any menu of the pool counts, so a player who leaves a valid state in a submenu has it
        /// closed too.
        /// </summary>
        public bool IsMenuOpen => _menuPool.AreAnyVisible;
        /// <summary>
        /// A relative path, so it resolves against the process working directory.
        /// </summary>
        private readonly string _logFile = "scripts\\GuitarMod.log";

        public MenuManager(GuitarController guitarController, MusicPlayer musicPlayer, FileManager fileManager, GuitarMod guitarMod)
        {
            _guitarController = guitarController;
            _musicPlayer = musicPlayer;
            _fileManager = fileManager;
            _guitarMod = guitarMod;

            // Every menu, submenus included, goes into the pool, because Process and HideAll act
            // only on menus the pool holds.
            _menuPool = new ObjectPool();
            _mainMenu = new NativeMenu("Guitar Mod", "Mod by Alex_r7");
            _musicMenu = new NativeMenu("Music Controls", "Manage music playback");
            _guitarMenu = new NativeMenu("Guitar Settings", "Adjust guitar position, model, and animation");
            _trackMenu = new NativeMenu("Select Track", "Choose a music track");

            _menuPool.Add(_mainMenu);
            _menuPool.Add(_musicMenu);
            _menuPool.Add(_guitarMenu);
            _menuPool.Add(_trackMenu);

            // Runs last because the handlers it builds capture the fields assigned above.
            SetupMenus();
        }

        /// <summary>
        /// Any exception from the file write is swallowed, so a failing log never turns a handled
        /// error into a new one.
        /// </summary>
        private void LogError(string message)
        {
            try
            {
                File.AppendAllText(_logFile, $"[{DateTime.Now}] ERROR: {message}\n");
            }
            catch
            {
                // Prevent logging failure
            }
        }

        private void SetupMenus()
        {
            // A failure partway through leaves the menus partly built. The error is logged and the
            // constructor still completes.
            try
            {
                var playStopItem = new NativeItem("Play/Stop", "Start or stop playing the guitar and music");
                // The cooldown check comes first, so a refused press changes nothing. On stop the
                // guitar stops before the music; on start the guitar starts before the track
                // plays.
                playStopItem.Activated += (sender, args) =>
                {
                    if (!_guitarMod.CanPerformAction()) return;
                    try
                    {
                        if (_guitarController.IsPlaying)
                        {
                            // Playback state is read from the guitar controller alone, so guitar
                            // and music are always switched together here.
                            _guitarController.Stop();
                            _musicPlayer.Stop();
                            Screen.ShowSubtitle(Messages.MusicStopped, 3000);
                        }
                        else
                        {
                            _guitarController.Start();
                            _musicPlayer.Play();
                            Screen.ShowSubtitle(Messages.MusicStarted, 3000);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogError($"PlayStopItem failed: {ex.Message}");
                        Screen.ShowSubtitle("Error toggling play/stop.", 3000);
                    }
                };
                _mainMenu.Add(playStopItem);

                _mainMenu.AddSubMenu(_musicMenu);
                _mainMenu.AddSubMenu(_guitarMenu);

                // The title is set once here from the current track. It doesn't update itself, so
                // the scan, previous, next and track-list handlers rewrite it. It is disabled so
                // it can't be activated.
                var currentTrackItem = new NativeItem($"Current Track: {_musicPlayer.GetCurrentTrackName()}", "Currently selected track")
                {
                    Enabled = false
                };
                var scanMusicItem = new NativeItem("Scan Music Folder", "Refresh music files");
                var prevTrackItem = new NativeItem("Previous Track", "Select the previous track");
                var nextTrackItem = new NativeItem("Next Track", "Select melronex track");
                // A maximum of 100 maps one step to one percent, so a saved volume of 0.75 starts
                // the slider at 75.
                var volumeSlider = new NativeSliderItem("Volume", 100, (int)Math.Round(_guitarController.Settings.Volume * 100))
                {
                    Description = "Adjust music volume (0-100%)"
                };

                _musicMenu.Add(currentTrackItem);
                _musicMenu.Add(scanMusicItem);
                _musicMenu.Add(prevTrackItem);
                _musicMenu.Add(nextTrackItem);
                _musicMenu.AddSubMenu(_trackMenu);
                _musicMenu.Add(volumeSlider);

                scanMusicItem.Activated += (sender, args) =>
                {
                    if (!_guitarMod.CanPerformAction()) return;
                    try
                    {
                        // Reloads the player's list, rebuilds the track menu from the file
                        // manager's list, then refreshes the title. Track-menu positions are
                        // passed to SelectTrack as indices, so both lists must come out in the
                        // same order.
                        _musicPlayer.LoadMusicFiles();
                        RefreshTrackMenu();
                        currentTrackItem.Title = $"Current Track: {_musicPlayer.GetCurrentTrackName()}";
                        Screen.ShowSubtitle(Messages.MusicFolderScanned, 3000);
                    }
                    catch (Exception ex)
                    {
                        LogError($"ScanItem failed: {ex.Message}");
                        Screen.ShowSubtitle("Error scanning music folder.", 3000);
                    }
                };
                prevTrackItem.Activated += (sender, args) =>
                {
                    if (!_guitarMod.CanPerformAction()) return;
                    try
                    {
                        int trackCount = _musicPlayer.GetTrackCount();
                        // With no tracks the modulo would divide by zero, so nothing is selected.
                        if (trackCount > 0)
                        {
                            // Adding trackCount keeps the value non-negative before the modulo.
                            // With 5 tracks, index 0 wraps to (0 - 1 + 5) % 5 = 4.
                            _musicPlayer.SelectTrack((_musicPlayer.GetCurrentTrackIndex() - 1 + trackCount) % trackCount);
                            currentTrackItem.Title = $"Current Track: {_musicPlayer.GetCurrentTrackName()}";
                            Screen.ShowSubtitle(string.Format(Messages.TrackSelected, _musicPlayer.GetCurrentTrackName()), 3000);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogError($"PrevItem failed: {ex.Message}");
                        Screen.ShowSubtitle("Error selecting previous track.", 3000);
                    }
                };
                nextTrackItem.Activated += (sender, args) =>
                {
                    if (!_guitarMod.CanPerformAction()) return;
                    try
                    {
                        int trackCount = _musicPlayer.GetTrackCount();
                        if (trackCount > 0)
                        {
                            // Wraps past the end. With 5 tracks, index 4 gives (4 + 1) % 5 = 0.
                            _musicPlayer.SelectTrack((_musicPlayer.GetCurrentTrackIndex() + 1) % trackCount);
                            currentTrackItem.Title = $"Current Track: {_musicPlayer.GetCurrentTrackName()}";
                            Screen.ShowSubtitle(string.Format(Messages.TrackSelected, _musicPlayer.GetCurrentTrackName()), 3000);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogError($"NextItem failed: {ex.Message}");
                        Screen.ShowSubtitle("Error selecting next track.", 3000);
                    }
                };
                // There is no cooldown check here, so every slider step applies. Each step
                // converts the value, sets the player volume and rewrites the settings file;
                // slider 40 gives 0.4.
                volumeSlider.ValueChanged += (sender, args) =>
                {
                    try
                    {
                        _guitarController.Settings.Volume = volumeSlider.Value / 100f;
                        _musicPlayer.SetVolume(_guitarController.Settings.Volume);
                        _fileManager.SaveSettings(_guitarController.Settings);
                        Screen.ShowSubtitle(string.Format(Messages.VolumeChanged, volumeSlider.Value), 1000);
                    }
                    catch (Exception ex)
                    {
                        LogError($"VolumeSlider failed: {ex.Message}");
                        Screen.ShowSubtitle("Error adjusting volume.", 1000);
                    }
                };

                SetupGuitarMenu();
                RefreshTrackMenu();
            }
            catch (Exception ex)
            {
                LogError($"SetupMenus failed: {ex.Message}");
                Screen.ShowSubtitle("Error setting up menus.", 3000);
            }
        }

        private void SetupGuitarMenu()
        {
            try
            {
                // An offset of X = 0.5 gives (0.5 + 1) * 100 = 150. Rounding to the nearest
                // step keeps a saved 0.05 (stored as 0.04999995) at 105.
                var posXSlider = new NativeSliderItem("Position X", 200, (int)Math.Round((_guitarController.Settings.PositionOffset.X + 1) * 100))
                {
                    Description = "Adjust guitar X position"
                };
                posXSlider.ValueChanged += (sender, args) =>
                {
                    try
                    {
                        // A new vector replaces the whole offset, so Y and Z are copied from the
                        // current value. Slider 150 gives 150 / 100 - 1 = 0.5. The guitar is
                        // repositioned before the save.
                        _guitarController.Settings.PositionOffset = new Vector3(
                            (posXSlider.Value / 100f) - 1,
                            _guitarController.Settings.PositionOffset.Y,
                            _guitarController.Settings.PositionOffset.Z);
                        _guitarController.UpdateGuitarPosition();
                        _fileManager.SaveSettings(_guitarController.Settings);
                        Screen.ShowSubtitle(string.Format(Messages.PositionX, _guitarController.Settings.PositionOffset.X), 1000);
                    }
                    catch (Exception ex)
                    {
                        LogError($"PosXSlider failed: {ex.Message}");
                        Screen.ShowSubtitle("Error adjusting X position.", 1000);
                    }
                };

                // Same mapping as X: slider 0 to 200 covers offsets -1 to 1.
                var posYSlider = new NativeSliderItem("Position Y", 200, (int)Math.Round((_guitarController.Settings.PositionOffset.Y + 1) * 100))
                {
                    Description = "Adjust guitar Y position"
                };
                posYSlider.ValueChanged += (sender, args) =>
                {
                    try
                    {
                        _guitarController.Settings.PositionOffset = new Vector3(
                            _guitarController.Settings.PositionOffset.X,
                            (posYSlider.Value / 100f) - 1,
                            _guitarController.Settings.PositionOffset.Z);
                        _guitarController.UpdateGuitarPosition();
                        _fileManager.SaveSettings(_guitarController.Settings);
                        Screen.ShowSubtitle(string.Format(Messages.PositionY, _guitarController.Settings.PositionOffset.Y), 1000);
                    }
                    catch (Exception ex)
                    {
                        LogError($"PosYSlider failed: {ex.Message}");
                        Screen.ShowSubtitle("Error adjusting Y position.", 1000);
                    }
                };

                // Same mapping again. Z alone changes in the handler below.
                var posZSlider = new NativeSliderItem("Position Z", 200, (int)Math.Round((_guitarController.Settings.PositionOffset.Z + 1) * 100))
                {
                    Description = "Adjust guitar Z position"
                };
                posZSlider.ValueChanged += (sender, args) =>
                {
                    try
                    {
                        _guitarController.Settings.PositionOffset = new Vector3(
                            _guitarController.Settings.PositionOffset.X,
                            _guitarController.Settings.PositionOffset.Y,
                            (posZSlider.Value / 100f) - 1);
                        _guitarController.UpdateGuitarPosition();
                        _fileManager.SaveSettings(_guitarController.Settings);
                        Screen.ShowSubtitle(string.Format(Messages.PositionZ, _guitarController.Settings.PositionOffset.Z), 1000);
                    }
                    catch (Exception ex)
                    {
                        LogError($"PosZSlider failed: {ex.Message}");
                        Screen.ShowSubtitle("Error adjusting Z position.", 1000);
                    }
                };

                // Slider 0 to 360 maps onto -180 to 180 degrees, so a saved -90 starts at 90. The
                // cast truncates instead of rounding: a saved -89.6 gives (int)90.4 = 90.
                var rotXSlider = new NativeSliderItem("Rotation X", 360, (int)(_guitarController.Settings.RotationOffset.X + 180))
                {
                    Description = "Adjust guitar X rotation"
                };
                rotXSlider.ValueChanged += (sender, args) =>
                {
                    try
                    {
                        // Slider 270 gives 270 - 180 = 90 degrees about X. Y and Z keep their
                        // current values.
                        _guitarController.Settings.RotationOffset = new Vector3(
                            rotXSlider.Value - 180,
                            _guitarController.Settings.RotationOffset.Y,
                            _guitarController.Settings.RotationOffset.Z);
                        _guitarController.UpdateGuitarPosition();
                        _fileManager.SaveSettings(_guitarController.Settings);
                        Screen.ShowSubtitle(string.Format(Messages.RotationX, _guitarController.Settings.RotationOffset.X), 1000);
                    }
                    catch (Exception ex)
                    {
                        LogError($"RotXSlider failed: {ex.Message}");
                        Screen.ShowSubtitle("Error adjusting X rotation.", 1000);
                    }
                };

                var rotYSlider = new NativeSliderItem("Rotation Y", 360, (int)(_guitarController.Settings.RotationOffset.Y + 180))
                {
                    Description = "Adjust guitar Y rotation"
                };
                rotYSlider.ValueChanged += (sender, args) =>
                {
                    try
                    {
                        _guitarController.Settings.RotationOffset = new Vector3(
                            _guitarController.Settings.RotationOffset.X,
                            rotYSlider.Value - 180,
                            _guitarController.Settings.RotationOffset.Z);
                        _guitarController.UpdateGuitarPosition();
                        _fileManager.SaveSettings(_guitarController.Settings);
                        Screen.ShowSubtitle(string.Format(Messages.RotationY, _guitarController.Settings.RotationOffset.Y), 1000);
                    }
                    catch (Exception ex)
                    {
                        LogError($"RotYSlider failed: {ex.Message}");
                        Screen.ShowSubtitle("Error adjusting Y rotation.", 1000);
                    }
                };

                var rotZSlider = new NativeSliderItem("Rotation Z", 360, (int)(_guitarController.Settings.RotationOffset.Z + 180))
                {
                    Description = "Adjust guitar Z rotation"
                };
                rotZSlider.ValueChanged += (sender, args) =>
                {
                    try
                    {
                        _guitarController.Settings.RotationOffset = new Vector3(
                            _guitarController.Settings.RotationOffset.X,
                            _guitarController.Settings.RotationOffset.Y,
                            rotZSlider.Value - 180);
                        _guitarController.UpdateGuitarPosition();
                        _fileManager.SaveSettings(_guitarController.Settings);
                        Screen.ShowSubtitle(string.Format(Messages.RotationZ, _guitarController.Settings.RotationOffset.Z), 1000);
                    }
                    catch (Exception ex)
                    {
                        LogError($"RotZSlider failed: {ex.Message}");
                        Screen.ShowSubtitle("Error adjusting Z rotation.", 1000);
                    }
                };

                _guitarMenu.Add(posXSlider);
                _guitarMenu.Add(posYSlider);
                _guitarMenu.Add(posZSlider);
                _guitarMenu.Add(rotXSlider);
                _guitarMenu.Add(rotYSlider);
                _guitarMenu.Add(rotZSlider);

                // These two menus live only as locals. They are added to the pool so they are
                // processed and hidden with the others.
                var modelMenu = new NativeMenu("Select Guitar Model", "Choose a guitar model");
                var animMenu = new NativeMenu("Select Animation", "Choose a guitar animation");
                _menuPool.Add(modelMenu);
                _menuPool.Add(animMenu);
                _guitarMenu.AddSubMenu(modelMenu);
                _guitarMenu.AddSubMenu(animMenu);

                // The loop variable is captured per iteration, so each item switches to its own
                // model.
                foreach (var model in _guitarController.Settings.GuitarModels)
                {
                    string displayName = _guitarController.Settings.GuitarModelDisplayNames[model];
                    var modelItem = new NativeItem(displayName, $"Switch to {displayName}");
                    modelItem.Activated += (sender, args) =>
                    {
                        if (!_guitarMod.CanPerformAction()) return;
                        try
                        {
                            // The change is applied before the save, so the file records the new
                            // model.
                            _guitarController.ChangeModel(model);
                            _fileManager.SaveSettings(_guitarController.Settings);
                            Screen.ShowSubtitle(string.Format(Messages.GuitarModelChanged, displayName), 3000);
                        }
                        catch (Exception ex)
                        {
                            LogError($"ModelItem failed: {ex.Message}");
                            Screen.ShowSubtitle("Error changing guitar model.", 3000);
                        }
                    };
                    modelMenu.Add(modelItem);
                }

                // Built the same way as the model list, one item per entry in Animations.
                foreach (var anim in _guitarController.Settings.Animations)
                {
                    string displayName = _guitarController.Settings.AnimationDisplayNames[anim];
                    var animItem = new NativeItem(displayName, $"Switch to {displayName}");
                    animItem.Activated += (sender, args) =>
                    {
                        if (!_guitarMod.CanPerformAction()) return;
                        try
                        {
                            _guitarController.ChangeAnimation(anim);
                            _fileManager.SaveSettings(_guitarController.Settings);
                            Screen.ShowSubtitle(string.Format(Messages.AnimationChanged, displayName), 3000);
                        }
                        catch (Exception ex)
                        {
                            LogError($"AnimItem failed: {ex.Message}");
                            Screen.ShowSubtitle("Error changing animation.", 3000);
                        }
                    };
                    animMenu.Add(animItem);
                }
            }
            catch (Exception ex)
            {
                LogError($"SetupGuitarMenu failed: {ex.Message}");
                Screen.ShowSubtitle("Error setting up guitar menu.", 3000);
            }
        }

        /// <summary>
        /// Clears and rebuilds the list from the file manager, so it matches the last scan. It is
        /// called at setup and after each scan.
        /// </summary>
        private void RefreshTrackMenu()
        {
            try
            {
                _trackMenu.Clear();
                var tracks = _fileManager.GetMusicFiles();
                for (int i = 0; i < tracks.Count; i++)
                {
                    string trackName = Path.GetFileNameWithoutExtension(tracks[i]);
                    // Copied to a local so each handler captures its own index. The shared loop
                    // counter would equal tracks.Count by the time any item is activated.
                    int index = i;
                    var trackItem = new NativeItem(trackName, $"Select {trackName}");
                    trackItem.Activated += (sender, args) =>
                    {
                        if (!_guitarMod.CanPerformAction()) return;
                        try
                        {
                            _musicPlayer.SelectTrack(index);
                            // The title item isn't held here, so it is found by its text prefix.
                            // If nothing matches, the selection still happens without a title
                            // update.
                            var currentTrackItem = _musicMenu.Items.Find(x => x.Title.StartsWith("Current Track"));
                            if (currentTrackItem != null) currentTrackItem.Title = $"Current Track: {trackName}";
                            Screen.ShowSubtitle(string.Format(Messages.TrackSelected, trackName), 3000);
                        }
                        catch (Exception ex)
                        {
                            LogError($"TrackItem failed: {ex.Message}");
                            Screen.ShowSubtitle("Error selecting track.", 3000);
                        }
                    };
                    _trackMenu.Add(trackItem);
                }
            }
            catch (Exception ex)
            {
                LogError($"RefreshTrackMenu failed: {ex.Message}");
                Screen.ShowSubtitle("Error refreshing track menu.", 3000);
            }
        }

        /// <summary>
        /// Called from the script on every tick. The pool draws visible menus and handles their
        /// input.
        /// </summary>
        public void ProcessMenus()
        {
            try
            {
                _menuPool.Process();
            }
            catch (Exception ex)
            {
                LogError($"ProcessMenus failed: {ex.Message}");
                Screen.ShowSubtitle("Error processing menus.", 3000);
            }
        }

        public void ToggleMenu()
        {
            try
            {
                // Hiding goes through the whole pool so an open submenu closes too. Opening always
                // shows the main menu, not the last submenu.
                if (IsMenuOpen) _menuPool.HideAll(); else _mainMenu.Visible = true;
            }
            catch (Exception ex)
            {
                LogError($"ToggleMenu failed: {ex.Message}");
                Screen.ShowSubtitle("Error toggling menu.", 3000);
            }
        }

        public void CloseMenu()
        {
            try
            {
                _menuPool.HideAll();
            }
            catch (Exception ex)
            {
                LogError($"CloseMenu failed: {ex.Message}");
                Screen.ShowSubtitle("Error closing menu.", 3000);
            }
        }
    }
}
