/*
 * Each frame, finds a BallisticProjectile in the scene and casts a ray along its flight up to 2000
 * units. If the ray hits an object named "Geo_Head", it slows time almost to a stop and attaches a
 * camera prefab to the projectile. The spawned flag mirrors whether that camera still exists, so a
 * new one is spawned only after the last is destroyed, and timeb keeps spawns at least one second
 * apart.
 */
using BepInEx;
using UnityEngine;
using FistVR;
using Valve.VR;


namespace PrineRen
{
	public class BuletSearcher : MonoBehaviour {
		private BallisticProjectile boolet;
		private bool spawned = false;
		public GameObject booletcam;
		GameObject bullet, bc;
		RaycastHit hit;
		Ray ray;
		public LayerMask mask;
		private float timeb = 1;
		// Use this for initialization
		void Awake () {
			
		}
		
		void Start () {
			
		}
		void Update () {
			timeb += Time.deltaTime;
			boolet = GameObject.FindObjectOfType<BallisticProjectile> ();
			if (boolet != null){
				bullet = boolet.gameObject;}
			if (bullet != null & spawned == false) {
				if (timeb >= 1) {
				ray = new Ray (bullet.transform.position, bullet.transform.forward);

				if (Physics.Raycast (ray, out hit, 2000, mask)) {
				if (hit.collider.gameObject.name == "Geo_Head") {
						// Clamping 0.0001 between 0.0001 and 1 always gives 0.0001, and the
						// physics step is scaled to match the headset's refresh rate.
						Time.timeScale = Mathf.Clamp (0.0001f, 0.0001f, 1f);
						Time.fixedDeltaTime = Time.timeScale / SteamVR.instance.hmd_DisplayFrequency;
						bc = Instantiate (booletcam, bullet.transform.localPosition, Quaternion.identity);
						bc.transform.parent = bullet.transform;
						bc.transform.localEulerAngles = new Vector3 (0, 0, 0);
						timeb = 0f;



							}
						}
					}
				}
			if (bc == null) {
				spawned = false;
			}
			if (bc != null) {
				spawned = true;
			}
			}
		}
	}
