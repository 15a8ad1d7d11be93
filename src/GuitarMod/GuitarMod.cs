/*
 * Connects the mod to the script host. The constructor builds the file, guitar, music and menu
 * objects, loads saved settings and tracks, and then subscribes to per-frame ticks and key
 * presses. Each tick processes the menus and closes them if the player character leaves a usable
 * state. While the guitar plays, each tick also blocks movement and combat controls. The
 * configured key either toggles the menu or stops playback, depending on whether the Ctrl state
 * matches the saved setting. CanPerformAction is a one-second cooldown that the menu items also
 * use, through the reference handed to MenuManager.
 */
using GTA;
using GTA.Native;
using System;
using System.Windows.Forms;
using GuitarMod.Core;
using GuitarMod.UI;
using GuitarMod.Utilities;
using Screen = GTA.UI.Screen;

namespace GuitarMod
{
    public class GuitarMod : Script
    {
        private readonly MenuManager _menuManager;
        private readonly GuitarController _guitarController;
        private readonly MusicPlayer _musicPlayer;
        private readonly FileManager _fileManager;
        /// <summary>
        /// Starts at MinValue, so the first action passes the cooldown check.
        /// </summary>
        private DateTime _lastActionTime = DateTime.MinValue;

        public GuitarMod()
        {
            _fileManager = new FileManager();
            _guitarController = new GuitarController();
            _musicPlayer = new MusicPlayer(_fileManager, _guitarController.Settings);
            // Settings and tracks load before the menu manager exists, so the sliders and the
            // current track built in its constructor start from the saved values.
            _fileManager.LoadSettings(_guitarController.Settings);
            _musicPlayer.LoadMusicFiles();
            _menuManager = new MenuManager(_guitarController, _musicPlayer, _fileManager, this);
            
            // Handlers are attached only after every field is assigned, so the first tick or key
            // press finds the menu manager ready.
            Tick += OnTick;
            KeyDown += OnKeyDown;
            
            Screen.ShowSubtitle(Messages.ScriptLoaded, 5000);
        }

        /// <summary>
        /// Returns false and shows a hint when less than one second has passed since the last
        /// accepted action. Only accepted calls move the timestamp, so refused presses don't extend
        /// the wait. Example: accepted at 10.0 s, a call at 10.6 s is refused and one at 11.0 s
        /// passes.
        /// </summary>
        public bool CanPerformAction()
        {
            if ((DateTime.Now - _lastActionTime).TotalSeconds < 1)
            {
                Screen.ShowSubtitle("Please wait a moment before performing another action.", 1000);
                return false;
            }
            _lastActionTime = DateTime.Now;
            return true;
        }

        private void OnTick(object sender, EventArgs e)
        {
            _menuManager.ProcessMenus();
            
            // Checked after processing, so a menu opened this frame still closes if the player is
            // dead, swimming, ragdolled, in a vehicle or in a cutscene.
            if (_menuManager.IsMenuOpen && !IsPlayerInValidState())
            {
                _menuManager.CloseMenu();
                Screen.ShowSubtitle(Messages.CannotUseMenu, 3000);
            }

            // Disable controls that conflict with guitar animations
            if (_guitarController.IsPlaying)
            {
                // Disable weapon wheel, weapon selection, sprinting, jumping
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 22, true); // Jump
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 21, true); // Sprint
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 24, true); // Attack
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 25, true); // Aim
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 140, true); // Melee Attack Light
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 141, true); // Melee Attack Heavy
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 142, true); // Melee Block
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 23, true); // Enter Vehicle (prevent auto-triggering vehicle movements)
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 37, true); // Weapon Wheel
                Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 44, true); // Cover
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            var settings = _guitarController.Settings;
            // With MenuCtrl false, a plain press matches here and toggles the menu. With MenuCtrl
            // true, Ctrl must be held.
            if (e.KeyCode == settings.MenuKey && e.Control == settings.MenuCtrl)
            {
                if (IsPlayerInValidState())
                {
                    _menuManager.ToggleMenu();
                }
                else
                {
                    Screen.ShowSubtitle(Messages.CannotUseMenu, 3000);
                }
            }
            else if (e.KeyCode == settings.MenuKey && !settings.MenuCtrl)
            {
                // Reached only when MenuCtrl is false and Ctrl is held with the menu key, because
                // the plain press is taken by the toggle branch. This path only stops playback and
                // never starts it.
                if (!CanPerformAction()) return;

                if (_guitarController.IsPlaying)
                {
                    _guitarController.Stop();
                    _musicPlayer.Stop();
                    Screen.ShowSubtitle(Messages.MusicStopped, 3000);
                }
            }
        }

        /// <summary>
        /// Used by both the key toggle and the per-tick auto-close, so both apply the same
        /// conditions.
        /// </summary>
        private bool IsPlayerInValidState()
        {
            var player = Game.Player.Character;
            return !Game.IsCutsceneActive && !player.IsDead && !player.IsInVehicle() && !player.IsSwimming && !player.IsRagdoll;
        }
    }
}
