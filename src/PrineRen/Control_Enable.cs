/*
 * Copies one object's effective visibility to another every frame: objToAffect is active exactly
 * when objToRead is active in the hierarchy, parents included.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class Control_Enable : MonoBehaviour
    {
        public GameObject objToRead;
        public GameObject objToAffect;
        void Start()
        {
        }
        void Update()
        {
            if (objToRead.activeInHierarchy)
            {
                objToAffect.SetActive(true);
            }
            else
            {
                objToAffect.SetActive(false);
            }
        }
    }


}
