/*
 * Treats reset's X rotation as a play control: below 25 degrees the song unpauses, and at 25 or
 * more, clamped to 25, it pauses. Any trigger contact snaps it back to 0 so playback resumes.
 * Volume is 1 minus resetvolume's X angle times 0.04, so 0 gives full volume, 10 gives 0.6 and 25
 * gives silence.
 */
using UnityEngine;
using BepInEx;
using FistVR;

namespace PrineRen {
	public class guitarscript : MonoBehaviour {
		public GameObject reset;
		public AudioSource song;
		public GameObject resetvolume;
		bool slaponce;
		// Use this for initialization
		void Start() {
		}
		private void OnTriggerEnter(Collider other) {
			// Only sets a flag; the snap back to 0 happens at the end of Update, after that
			// frame's angle checks.
			slaponce = true;
		}
		// Update is called once per frame
		void Update() {
			if (reset.transform.localEulerAngles.x > 15f) {
				resetvolume.SetActive(true);
				if (resetvolume.transform.localEulerAngles.x > 25) {
					resetvolume.transform.localEulerAngles = new Vector3(25, 0, 0);
					resetvolume.SetActive(false);
				}
			}
			if (reset.transform.localEulerAngles.x < 15f) {
				resetvolume.SetActive(false);
				resetvolume.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
			if (reset.transform.localEulerAngles.x < 25) {
				song.UnPause();
			}
			if (reset.transform.localEulerAngles.x > 25) {
				reset.transform.localEulerAngles = new Vector3(25, 0, 0);
			}
			if (reset.transform.localEulerAngles.x >= 25) {
				song.Pause();
			}
			song.volume = 1 - (resetvolume.transform.localEulerAngles.x * 0.04f);
			if (slaponce) {
				reset.transform.localEulerAngles = new Vector3(0, 0, 0);
				slaponce = false;
			}
		}
	}
}
