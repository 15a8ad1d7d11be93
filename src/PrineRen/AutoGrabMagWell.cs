/*
 * Each frame, while a belt-box magazine is loaded and the rot object's local Y angle is under 45
 * degrees, an empty gripping right hand is forced onto the folding-stock interactable and starts
 * interacting with it. Letting go of the grip under the same angle ejects the magazine. The hands
 * are looked up in Start from the player body found in Awake, so a player body must exist before
 * this component starts.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class AutoGrabMagWell : MonoBehaviour
    {
        public GameObject rot;
        public FVRFireArm gun;
        public FVRFoldingStockYAxis fold;
        public bool leftGrab;
        public bool rightGrab;
        private GameObject _player = null;
        private FVRViveHand leftHand = null;
        private FVRViveHand rightHand = null;

        // Use this for initialization
        void Awake()
        {
            // With no FVRPlayerBody in the scene, FindObjectOfType returns null and reading
            // gameObject here throws.
            _player = FindObjectOfType<FVRPlayerBody>().gameObject;
        }
        void Start()
        {
            leftHand = _player.transform.Find("Controller (left)").GetComponent<FVRViveHand>();
            rightHand = _player.transform.Find("Controller (right)").GetComponent<FVRViveHand>();
        }

        // Update is called once per frame
        void Update()
        {
            if (gun.Magazine)
            {
                if (gun.Magazine.IsBeltBox && rightHand.Input.IsGrabbing)
                {
                    if (rot.transform.localEulerAngles.y < 45)
                    {
                        // A hand already holding something keeps it; rightGrab only records
                        // whether this script took the hand over.
                        if (rightHand.CurrentInteractable != null)
                        {
                            rightGrab = rightGrab && rightHand.CurrentInteractable == fold;
                        }
                        else
                        {
                            rightHand.ForceSetInteractable(fold);
                            fold.BeginInteraction(rightHand);
                            rightGrab = true;
                        }
                    }

                }
                else if (gun.Magazine.IsBeltBox && !rightHand.Input.IsGrabbing)
                {
                    if (rot.transform.localEulerAngles.y < 45)
                    {
                        gun.EjectMag(false);
                    }
                }
            }

        }
    }

}
