/*
 * Each frame, rot's local X angle picks the receiver's belt display data: data1 below 45 degrees,
 * data2 from 45 up. Both mount transforms are then set on the receiver again.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class BeltChange : MonoBehaviour
    {
        public OpenBoltReceiver gun2;
        public FVRFirearmBeltDisplayData data1;
        public FVRFirearmBeltDisplayData data2;
        public GameObject rot;
        public Transform _Magpos;
        public Transform _Boxpos;

        void Start()
        {

        }

        void Update()
        {
            // Unity reports Euler angles from 0 to 360, so a tilt of -10 degrees reads as 350 and
            // selects data2.
            if (rot.transform.localEulerAngles.x < 45)
            {
                gun2.BeltDD = data1;

            }
            if (rot.transform.localEulerAngles.x >= 45)
            {
                gun2.BeltDD = data2;
            }
            gun2.BeltBoxMountPos = _Boxpos;
            gun2.MagazineMountPos = _Magpos;
        }
    }






}
