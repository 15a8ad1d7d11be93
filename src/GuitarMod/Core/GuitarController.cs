using GTA;

namespace GuitarMod.Core
{
    /// <summary>
    /// Puts the guitar prop in the player's left hand and plays the chosen animation looped, and
    /// takes both away again. Model, animation and offsets come from Settings.
    /// </summary>
    public class GuitarController
    {
        private Prop _guitar;

        public GuitarSettings Settings { get; } = new GuitarSettings();
        public bool IsPlaying { get; private set; }

        public void Start()
        {
            CreateGuitar();
            PlayAnimation();
            IsPlaying = true;
        }

        public void Stop()
        {
            StopAnimation();
            RemoveGuitar();
            IsPlaying = false;
        }

        /// <summary>Attaches the guitar again with the current offsets; nothing to move when not playing.</summary>
        public void UpdateGuitarPosition()
        {
            _guitar?.AttachTo(Game.Player.Character.Bones[Bone.SkelLeftHand], Settings.PositionOffset, Settings.RotationOffset);
        }

        public void ChangeModel(string model)
        {
            Settings.GuitarModel = model;
            if (!IsPlaying) return;
            RemoveGuitar();
            CreateGuitar();
        }

        public void ChangeAnimation(string animation)
        {
            if (IsPlaying) StopAnimation();
            Settings.Animation = animation;
            if (IsPlaying) PlayAnimation();
        }

        private void CreateGuitar()
        {
            _guitar = World.CreateProp(new Model(Settings.GuitarModel), Game.Player.Character.Position, false, false);
            UpdateGuitarPosition();
        }

        private void RemoveGuitar()
        {
            _guitar?.Detach();
            _guitar?.Delete();
            _guitar = null;
        }

        private void PlayAnimation()
        {
            string[] anim = Settings.Animation.Split(' ');
            Game.Player.Character.Task.PlayAnimation(anim[0], anim[1], 8f, -1,
                AnimationFlags.Loop | AnimationFlags.UpperBodyOnly | AnimationFlags.AllowPlayerControl);
        }

        private void StopAnimation()
        {
            string[] anim = Settings.Animation.Split(' ');
            Game.Player.Character.Task.ClearAnimation(anim[0], anim[1]);
        }
    }
}
