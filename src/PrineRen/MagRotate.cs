/*
 * While a magazine is loaded and rot's local Y angle is under 30 degrees, each gripping hand that
 * holds nothing is forced onto the folding-stock interactable and its grab flag is set. When the
 * left hand is not gripping, the magazine is ejected under the same angle limit, whatever the
 * right hand does. Once no magazine remains, rot snaps back to zero rotation. The hands come from
 * the player body found in Awake, so a player must exist before Start.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class MagRotate : MonoBehaviour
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
                if (rightHand.Input.IsGrabbing)
                {
                    if (rot.transform.localEulerAngles.y < 30)
                    {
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
                if (leftHand.Input.IsGrabbing)
                {
                    if (rot.transform.localEulerAngles.y < 30)
                    {
                        if (leftHand.CurrentInteractable != null)
                        {
                            leftGrab = leftGrab && leftHand.CurrentInteractable == fold;
                        }
                        else
                        {
                            leftHand.ForceSetInteractable(fold);
                            fold.BeginInteraction(leftHand);
                            leftGrab = true;
                        }
                    }
                }

                else if (!rightHand.Input.IsGrabbing)
                {
                    if (rot.transform.localEulerAngles.y < 30)
                    {
                        gun.EjectMag(false);
                    }
                }
                else if (!leftHand.Input.IsGrabbing)
                {
                    if (rot.transform.localEulerAngles.y < 30)
                    {
                        gun.EjectMag(false);
                    }
                }
            }
            else if (!gun.Magazine)
            {
                // Zero reads as under 30, so the grab and eject checks above apply as soon as a
                // new magazine is seated.
                rot.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

            }

        }
    }


}
