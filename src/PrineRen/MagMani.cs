/*
 * Drives the magazine and belt parts of an open-bolt receiver each frame from the magazine's round
 * count and the local Z tilt of magmount. An empty magazine enables col and is ejected once the
 * mount is back under 5 degrees. A loaded magazine disables col only at 45 degrees. With no
 * magazine, the well and this object are reset under the same 5 degree test, col2 is enabled and
 * beltFollower returns to the origin. The belt object follows HasBelt.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class MagMani : MonoBehaviour
    {
        public OpenBoltReceiver gun;
        public GameObject magmount;
        public GameObject well;
        public GameObject latch;
        public GameObject belt;
        public Collider col;
        public GameObject beltFollower;
        public Collider col2;
        void Start()
        {
        }
        void Update()
        {
            if (gun.Magazine)
            {
                if (gun.Magazine.m_numRounds == 0)
                {
                    col.enabled = true;
                    if (magmount.transform.localEulerAngles.z < 5)
                    {
                        gun.EjectMag(true);
                    }
                }
                else if (gun.Magazine.m_numRounds > 0)
                {
                    // Only an angle that reads exactly 45 disables col; any other angle leaves it
                    // as it was.
                    if (magmount.transform.localEulerAngles.z == 45)
                    {
                        col.enabled = false;
                    }
                }
            }
            else
            {
                if (!gun.Magazine)
                {
                    if (magmount.transform.localEulerAngles.z < 5)
                    {
                        well.transform.localEulerAngles = new Vector3(0f, 0f, 20f);
                        transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
                }
            }


            if (gun.HasBelt)
            {
                belt.SetActive(true);
            }
            else if (!gun.HasBelt)
            {
                belt.SetActive(false);
            }
            if (gun.Magazine)
            {
                col2.enabled = false;
                // Copies the loaded magazine follower's local position onto beltFollower, so the
                // two move together frame by frame.
                beltFollower.transform.localPosition = gun.Magazine.Follower.transform.localPosition;
            }
            if (!gun.Magazine)
            {
                col2.enabled = true;
                beltFollower.transform.localPosition = new Vector3(0f,0f,0f);
            }
        }
    }

}
