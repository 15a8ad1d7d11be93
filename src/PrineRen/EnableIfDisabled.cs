/*
 * Shows objects tied to one round's state: once the round is spent, Obj is switched on and nothing
 * here switches it off, while Renderer is visible only while the round sits chambered.
 */
using UnityEngine;
using BepInEx;
using FistVR;


namespace PrineRen
{
	public class EnableIfDisabled : MonoBehaviour {

		public FVRFireArmRound Bullet;
		public GameObject Obj;
		public GameObject Renderer;
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			if (Bullet.IsSpent) {
				Obj.SetActive(true);
			}
			if (Bullet.IsChambered) {
				Renderer.SetActive (true);
			}
			if (!Bullet.IsChambered){
				Renderer.SetActive(false);
			}
		}
	}
}
