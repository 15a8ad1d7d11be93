/*
 * Watches rot's X angle. Tipping it above 45 degrees stops the song. Bringing it back below starts
 * the song and pauses it at once, so it waits primed to be unpaused; is45 keeps each action from
 * repeating every frame.
 */
using UnityEngine;
using BepInEx;
using FistVR;

namespace PrineRen {
	public class guitarreset : MonoBehaviour {
		public GameObject rot;
		bool is45 = false;
		public AudioSource song;
		// Use this for initialization
		void Start() {

		}
		void over45() {
			if (is45) {
				song.Stop();
			}
			is45 = false;
		}
		void under45() {
			if(is45 == false) {
				song.Play();
				song.Pause();
			}
			is45 = true;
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
