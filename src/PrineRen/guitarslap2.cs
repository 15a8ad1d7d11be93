/*
 * Plays the next note of a scripted tune whenever something enters this trigger. Four hold objects
 * choose which note list is followed: any hold tipped past 45 degrees steps through its notesN
 * array, moving the foregrip along Z to the note's index and playing the clip at that index. With
 * all four upright, clips[0] plays and the tune restarts.
 */
using UnityEngine;
using BepInEx;
using FistVR;

namespace PrineRen {
	public class guitarslap2 : MonoBehaviour {
		public SphereCollider cols;
		public GameObject foregrip;
		public GameObject hold1;
		public GameObject hold2;
		public GameObject hold3;
		public GameObject hold4;
		public Transform pos;
		public int[] notes1, notes2, notes3, notes4;
		public AudioEvent[] clips;
		public int start = 0;
		// Use this for initialization
		void Start() {

		}

		void OnTriggerEnter(Collider col) {
			col = cols;
			if (hold1.transform.localEulerAngles.x < 45f && hold2.transform.localEulerAngles.x < 45f && hold3.transform.localEulerAngles.x < 45f && hold4.transform.localEulerAngles.x < 45f) {
				SM.PlayGenericSound(clips[0], pos.localPosition);
				start = 0;
			}
			// A zero in a tipped hold's list marks the tune's end. With notes1 = {3,5,0}, touches
			// play clips 3 and 5; on the third, start points at 0, rewinds, and clip 3 plays
			// again.
			if ((hold1.transform.localEulerAngles.x > 45f && notes1[start] == 0) || (hold2.transform.localEulerAngles.x > 45f && notes2[start] == 0) || (hold3.transform.localEulerAngles.x > 45f && notes3[start] == 0) || (hold4.transform.localEulerAngles.x > 45f && notes4[start] == 0)) {
				start = 0;
			}
			if (hold1.transform.localEulerAngles.x > 45f) {
				foregrip.transform.localPosition = new Vector3(0f, 0f, notes1[start]);
				SM.PlayGenericSound(clips[notes1[start]], pos.localPosition);
				// If several holds are tipped, each one plays and advances start, so one touch can
				// sound several notes.
				start += 1;
			}
			if (hold2.transform.localEulerAngles.x > 45f) {
				foregrip.transform.localPosition = new Vector3(0f, 0f, notes2[start]);
				SM.PlayGenericSound(clips[notes2[start]], pos.localPosition);
				start += 1;
			}
			if (hold3.transform.localEulerAngles.x > 45f) {
				foregrip.transform.localPosition = new Vector3(0f, 0f, notes3[start]);
				SM.PlayGenericSound(clips[notes3[start]], pos.localPosition);
				start += 1;
			}
			if (hold4.transform.localEulerAngles.x > 45f) {
				foregrip.transform.localPosition = new Vector3(0f, 0f, notes4[start]);
				SM.PlayGenericSound(clips[notes4[start]], pos.localPosition);
				start += 1;
			}
		}
		void FixedUpdate() {

		}
		// Update is called once per frame
		void Update() {

		}
	}
}
