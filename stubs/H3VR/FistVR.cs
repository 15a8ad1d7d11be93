// Stand-in for the VR game's own types (namespace FistVR) that the item scripts call.
using System.Collections.Generic;
using UnityEngine;

namespace FistVR
{
    /// <summary>Something a hand can take hold of and let go.</summary>
    public class FVRInteractiveObject : MonoBehaviour
    {
        public FVRViveHand HeldBy;

        public void BeginInteraction(FVRViveHand hand)
        {
            HeldBy = hand;
        }

        public void EndInteraction(FVRViveHand hand)
        {
            if (HeldBy == hand)
            {
                HeldBy = null;
            }
            if (hand.CurrentInteractable == this)
            {
                hand.ForceSetInteractable(null);
            }
        }
    }

    public class FVRFoldingStockYAxis : FVRInteractiveObject { }

    public class Mac11_Stock : FVRInteractiveObject { }

    public class BoltActionRifle_Handle : FVRInteractiveObject { }

    public class FVRAlternateGrip : FVRInteractiveObject { }

    public class HandInput
    {
        public bool IsGrabbing;
    }

    public class FVRViveHand : MonoBehaviour
    {
        public HandInput Input = new HandInput();

        public FVRInteractiveObject CurrentInteractable { get; private set; }

        public void ForceSetInteractable(FVRInteractiveObject interactable)
        {
            CurrentInteractable = interactable;
        }
    }

    /// <summary>The player's rig; its two hands are the children "Controller (left)" and
    /// "Controller (right)".</summary>
    public class FVRPlayerBody : MonoBehaviour
    {
        private void Awake()
        {
            foreach (var name in new[] { "Controller (left)", "Controller (right)" })
            {
                if (transform.Find(name) == null)
                {
                    var hand = new GameObject(name);
                    hand.transform.parent = transform;
                    hand.AddComponent<FVRViveHand>();
                }
            }
        }
    }

    /// <summary>
    /// This enum has no members, so every RoundType is 0 unless a value is cast. The game's enum
    /// names each cartridge type.
    /// </summary>
    public enum FireArmRoundType { }

    public class FVRFireArm : FVRInteractiveObject
    {
        public FVRFireArmMagazine Magazine;
        public FireArmRoundType RoundType;
        public Transform MuzzlePos;

        public Transform GetMuzzle()
        {
            return MuzzlePos;
        }

        /// <summary>Takes the magazine out of the gun, leaving its slot empty.</summary>
        public void EjectMag(bool physicalRelease = false)
        {
            // physicalRelease is ignored and only the field is cleared; the magazine object stays
            // where it was. In the game the magazine is also released from the gun.
            Magazine = null;
        }
    }

    public class OpenBoltReceiver : FVRFireArm
    {
        public FVRFirearmBeltDisplayData BeltDD;
        public Transform BeltBoxMountPos;
        public Transform MagazineMountPos;
        public bool HasBelt;
    }

    public class Handgun : FVRFireArm
    {
        public bool m_isSafetyEngaged;
    }

    public class FVRFireArmMagazine : FVRInteractiveObject
    {
        public bool IsBeltBox;
        public int m_numRounds;
        public Transform Follower;
    }

    public class FVRFirearmBeltDisplayData : MonoBehaviour { }

    public class FVRFireArmAttachmentMount : MonoBehaviour
    {
        public List<GameObject> Attachments = new List<GameObject>();

        public bool HasAttachmentsOnIt()
        {
            return Attachments.Count > 0;
        }
    }

    public class FVRFireArmRound : MonoBehaviour
    {
        public bool IsSpent;
        public bool IsChambered;
    }

    public class BallisticProjectile : MonoBehaviour { }

    public class FVRFireArmRoundDisplayData
    {
        public AnimationCurve BulletDropCurve;
    }

    /// <summary>Ammunition data by round type.</summary>
    public static class AM
    {
        /// <summary>
        /// This dictionary starts empty, so indexing it throws KeyNotFoundException until a caller
        /// adds an entry. The game fills it with data for its round types.
        /// </summary>
        public static readonly Dictionary<FireArmRoundType, FVRFireArmRoundDisplayData> SRoundDisplayDataDic =
            new Dictionary<FireArmRoundType, FVRFireArmRoundDisplayData>();
    }

    public class AudioEvent { }

    /// <summary>Sound manager: plays nothing, but records each sound asked for and where.</summary>
    public static class SM
    {
        public static readonly List<KeyValuePair<AudioEvent, Vector3>> Played = new List<KeyValuePair<AudioEvent, Vector3>>();

        public static void PlayGenericSound(AudioEvent clipSet, Vector3 pos)
        {
            Played.Add(new KeyValuePair<AudioEvent, Vector3>(clipSet, pos));
        }
    }

    /// <summary>Spins its object each frame by angularVelocity degrees a second.</summary>
    public class RotateOverTime : MonoBehaviour
    {
        public Vector3 angularVelocity;

        private void Update()
        {
            transform.localEulerAngles += angularVelocity * Time.deltaTime;
        }
    }
}
