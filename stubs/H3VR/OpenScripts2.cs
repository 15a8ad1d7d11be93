// Stand-in for the OpenScripts2 mod library: its event for each projectile a firearm fires.
using FistVR;

namespace OpenScripts2
{
    public class OpenScripts2_BasePlugin
    {
        public delegate void ProjectileFired(FVRFireArm fireArm, BallisticProjectile projectile);

        public static event ProjectileFired ProjectileFiredEvent;

        /// <summary>Raises ProjectileFiredEvent, as the game does when fireArm fires projectile.</summary>
        public static void RaiseProjectileFired(FVRFireArm fireArm, BallisticProjectile projectile)
        {
            ProjectileFiredEvent?.Invoke(fireArm, projectile);
        }
    }
}
