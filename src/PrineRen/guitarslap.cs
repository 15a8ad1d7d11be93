/*
 * Each frame sets the pitch of both audio sources to the slide's local Z position, so moving the
 * slide bends the notes.
 */
using UnityEngine;
using BepInEx;
using FistVR;

namespace PrineRen {
	public class guitarslap : MonoBehaviour {
		public GameObject slide;
		public AudioSource asa1;
		public AudioSource asa2;
		// Use this for initialization
		void Start() {

		}

		// Update is called once per frame
		void Update() {
				asa1.pitch = slide.transform.localPosition.z;
				asa2.pitch = slide.transform.localPosition.z;
		}
	}
}
