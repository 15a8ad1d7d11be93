// Stand-in for the script hook's Game, Player, World, entity, model, bone and task types, backed by WorldModel.
using System;
using GTA.Math;

namespace GTA
{
    public static class Game
    {
        public static Player Player => new Player();
        public static bool IsCutsceneActive => WorldModel.IsCutsceneActive;
    }

    public class Player
    {
        public Ped Character => WorldModel.PlayerPed;
    }

    public static class World
    {
        /// <summary>
        /// The dynamic and placeOnGround arguments are ignored here and a prop is always returned;
        /// the game can place the prop on the ground, and the real call gives null when the model
        /// fails to load.
        /// </summary>
        public static Prop CreateProp(Model model, Vector3 position, bool dynamic, bool placeOnGround)
        {
            var prop = new Prop(model.Name, position);
            WorldModel.Props.Add(prop);
            WorldModel.Write($"prop {prop} created at {position}");
            return prop;
        }
    }

    public struct Model
    {
        public Model(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public enum Bone
    {
        SkelLeftHand = 18905
    }

    public class EntityBone
    {
        internal EntityBone(Entity owner, Bone bone)
        {
            Owner = owner;
            Bone = bone;
        }

        public Entity Owner { get; }
        public Bone Bone { get; }
    }

    public class PedBoneCollection
    {
        private readonly Ped _ped;

        internal PedBoneCollection(Ped ped)
        {
            _ped = ped;
        }

        public EntityBone this[Bone bone] => new EntityBone(_ped, bone);
    }

    public abstract class Entity
    {
        public Vector3 Position { get; set; }
        /// <summary>The bone this entity is attached to, or null.</summary>
        public EntityBone AttachedBone { get; private set; }
        public Vector3 AttachOffset { get; private set; }
        public Vector3 AttachRotation { get; private set; }

        /// <summary>
        /// Only records the bone and offsets for the log and never moves Position, whereas the game
        /// attaches the entity to the bone.
        /// </summary>
        public void AttachTo(EntityBone bone, Vector3 position, Vector3 rotation)
        {
            AttachedBone = bone;
            AttachOffset = position;
            AttachRotation = rotation;
            WorldModel.Write($"{this} attached to {bone.Owner} {bone.Bone} offset {position} rotation {rotation}");
        }

        public void Detach()
        {
            if (AttachedBone == null) return;
            AttachedBone = null;
            WorldModel.Write($"{this} detached");
        }

        public void Delete()
        {
            // Only props are removed from the world list here; the real Delete removes any entity
            // from the game.
            if (WorldModel.Props.Remove(this as Prop)) WorldModel.Write($"{this} deleted");
        }
    }

    public class Prop : Entity
    {
        private static int _lastHandle;
        private readonly int _handle = ++_lastHandle;

        internal Prop(string model, Vector3 position)
        {
            ModelName = model;
            Position = position;
        }

        public string ModelName { get; }

        public override string ToString() => $"#{_handle} {ModelName}";
    }

    public enum PlayerState
    {
        Ok,
        Dead,
        Vehicle,
        Swimming,
        Ragdoll
    }

    public class Ped : Entity
    {
        internal Ped()
        {
            Bones = new PedBoneCollection(this);
            Task = new TaskInvoker(this);
        }

        public PlayerState State { get; set; }
        public bool IsDead => State == PlayerState.Dead;
        public bool IsSwimming => State == PlayerState.Swimming;
        public bool IsRagdoll => State == PlayerState.Ragdoll;
        public bool IsInVehicle() => State == PlayerState.Vehicle;
        public PedBoneCollection Bones { get; }
        public TaskInvoker Task { get; }
        /// <summary>The animation playing as "dictionary clip", or null.</summary>
        public string Animation { get; internal set; }
        public AnimationFlags AnimationFlags { get; internal set; }

        public override string ToString() => "player";
    }

    [Flags]
    public enum AnimationFlags
    {
        Loop = 1,
        UpperBodyOnly = 16,
        AllowPlayerControl = 32
    }

    public class TaskInvoker
    {
        private readonly Ped _ped;

        internal TaskInvoker(Ped ped)
        {
            _ped = ped;
        }

        /// <summary>
        /// blendInSpeed and duration are ignored; only the clip name and flags are stored.
        /// </summary>
        public void PlayAnimation(string animDict, string animName, float blendInSpeed, int duration, AnimationFlags flags)
        {
            _ped.Animation = animDict + " " + animName;
            _ped.AnimationFlags = flags;
            WorldModel.Write($"{_ped} plays animation {_ped.Animation} ({flags})");
        }

        public void ClearAnimation(string animDict, string animName)
        {
            if (_ped.Animation != animDict + " " + animName) return;
            _ped.Animation = null;
            WorldModel.Write($"{_ped} stops animation {animDict} {animName}");
        }
    }
}
