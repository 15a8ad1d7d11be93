/*
 * Watches rot's X angle. Tipping it above 45 degrees stops the song. Bringing it back below starts
 * the song and pauses it at once, so it waits primed to be unpaused; wasUnder45 keeps each action
 * from repeating every frame.
 */
using UnityEngine;
using BepInEx;
using FistVR;

namespace PrineRen {
	public class guitarreset : MonoBehaviour {
		public GameObject rot;
		bool wasUnder45 = false;
		public AudioSource song;
		// Use this for initialization
		void Start() {

		}
		void over45() {
			if (wasUnder45) {
				song.Stop();
			}
			wasUnder45 = false;
		}
		void under45() {
			if(wasUnder45 == false) {
				song.Play();
				song.Pause();
			}
			wasUnder45 = true;
		}

		// Update is called once per frame
		void Update() {
			if (rot.transform.localEulerAngles.x > 45) {
				over45();
			}
			if (rot.transform.localEulerAngles.x < 45) {
				under45();
			}
		}
	}
}
