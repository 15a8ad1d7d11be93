/*
 * Keeps one of two objects active based on which side of 45 degrees Rot's local x angle is on:
 * Comp2 above, Comp below. A switch runs only when the angle crosses 45, and the first Update
 * always applies one.
 */
using UnityEngine;

namespace PrineRen
{
    public class control_component : MonoBehaviour
    {
        public GameObject Comp;

        public GameObject Comp2;

        public GameObject Rot;

        /// <summary>
        /// True lets over45 switch and false lets under45 switch, and each of these calls sets it
        /// to the other value.
        /// </summary>
        private bool is45;

        public bool changed;

        private void Start()
        {
            if (Rot.transform.localEulerAngles.x > 45f)
            {
                is45 = true;
            }

            if (Rot.transform.localEulerAngles.x < 45f)
            {
                is45 = false;
            }
        }

        private void over45()
        {
            if (is45)
            {
                Comp.SetActive(false);
                Comp2.SetActive(true);
                changed = true;
                changed = false;
            }

            is45 = false;
        }

        private void under45()
        {
            if (!is45)
            {
                Comp2.SetActive(false);
                Comp.SetActive(true);
                changed = true;
                changed = false;
            }

            is45 = true;
        }

        private void Update()
        {
            // Unity reports this angle from 0 to 360, so a tilt of -10 reads as 350 and counts as
            // over 45.
            if (Rot.transform.localEulerAngles.x > 45f)
            {
                over45();
            }

            if (Rot.transform.localEulerAngles.x < 45f)
            {
                under45();
            }
        }
    }
}
