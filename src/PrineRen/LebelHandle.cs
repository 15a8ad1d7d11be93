/*
 * Moves the player's right hand from a fake bolt to the real bolt handle. While fakebolt is active
 * the transfer is rearmed. In the first frame it is inactive, the right hand ends its interaction
 * with fakeboltt and is forced onto realbolt, once per rearm. Awake must find the player body
 * before Start looks up the hands by name.
 */
using BepInEx;
using UnityEngine;
using FistVR;
using Valve.VR;


namespace PrineRen {
	public class LebelHandle : MonoBehaviour {
		public Mac11_Stock fakeboltt;
		public BoltActionRifle_Handle realbolt;
		GameObject _player = null;
		FVRViveHand leftHand = null;
		FVRViveHand rightHand = null;
		public GameObject rot;
		public GameObject fakebolt;
		public bool istransfterd = true;
		public FVRAlternateGrip foregrip;
		private void Awake() {
			_player = FindObjectOfType<FVRPlayerBody>().gameObject;
		}
		private void Start() {
			leftHand = _player.transform.Find("Controller (left)").GetComponent<FVRViveHand>();
			rightHand = _player.transform.Find("Controller (right)").GetComponent<FVRViveHand>();
		}
		void BoltTransfer() {
			if (istransfterd == false) {
				fakeboltt.EndInteraction(rightHand);
				rightHand.ForceSetInteractable(realbolt);
				realbolt.BeginInteraction(rightHand);
				istransfterd = true;
			}
		}
		private void Update() {
			if (fakebolt.activeInHierarchy == false) {
				BoltTransfer();
			}
			if (fakebolt.activeInHierarchy == true) {
				istransfterd = false;
			}
		}
		}
	}
