/*
 * Each frame, finds a BallisticProjectile in the scene and casts a ray along its flight up to 2000
 * units. If the ray hits an object named "Geo_Head", it slows time almost to a stop and attaches a
 * camera prefab to the projectile. The spawned flag mirrors whether that camera still exists, so a
 * new one is spawned only after the last is destroyed, and timeSinceSpawn keeps spawns at least one
 * second apart.
 */
using BepInEx;
using UnityEngine;
using FistVR;
using Valve.VR;


namespace PrineRen
{
	public class BuletSearcher : MonoBehaviour {
		private BallisticProjectile projectile;
		private bool spawned = false;
		public GameObject booletcam;
		GameObject bullet, bulletCam;
		RaycastHit hit;
		Ray ray;
		public LayerMask mask;
		private float timeSinceSpawn = 1;
		// Use this for initialization
		void Awake () {
			
		}
		
		void Start () {
			
		}
		void Update () {
			timeSinceSpawn += Time.deltaTime;
			projectile = GameObject.FindObjectOfType<BallisticProjectile> ();
			if (projectile != null){
				bullet = projectile.gameObject;}
			if (bullet != null & spawned == false) {
				if (timeSinceSpawn >= 1) {
				ray = new Ray (bullet.transform.position, bullet.transform.forward);

				if (Physics.Raycast (ray, out hit, 2000, mask)) {
				if (hit.collider.gameObject.name == "Geo_Head") {
						// Clamping 0.0001 between 0.0001 and 1 always gives 0.0001, and the
						// physics step is scaled to match the headset's refresh rate.
						Time.timeScale = Mathf.Clamp (0.0001f, 0.0001f, 1f);
						Time.fixedDeltaTime = Time.timeScale / SteamVR.instance.hmd_DisplayFrequency;
						bulletCam = Instantiate (booletcam, bullet.transform.localPosition, Quaternion.identity);
						bulletCam.transform.parent = bullet.transform;
						bulletCam.transform.localEulerAngles = new Vector3 (0, 0, 0);
						timeSinceSpawn = 0f;



							}
						}
					}
				}
			if (bulletCam == null) {
				spawned = false;
			}
			if (bulletCam != null) {
				spawned = true;
			}
			}
		}
	}
