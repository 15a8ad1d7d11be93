/*
 * Each frame sets a camera's field of view from SlideRot's local x angle, and a material's
 * _RedDotSize from SlideRot2's local x angle.
 */
using UnityEngine;

namespace PrineRen
{
    public class SlideScope : MonoBehaviour
    {
        public GameObject SlideRot;

        public GameObject SlideRot2;

        public Camera Cam;

        public MeshRenderer Rend;

        private void Start()
        {
        }

        private void Update()
        {
            Cam.fieldOfView = SlideRot.transform.localEulerAngles.x;
            // The angle is cubed, so 2 degrees gives 8.
            Rend.material.SetFloat("_RedDotSize", SlideRot2.transform.localEulerAngles.x * SlideRot2.transform.localEulerAngles.x * SlideRot2.transform.localEulerAngles.x);
        }
    }
}
