/*
 * Subscribes to the OpenScripts2 projectile-fired event while the component is alive, and on each
 * shot casts a ray forward from the projectile up to Range. A hit on an object named "Geo_Head"
 * spawns the bullet camera prefab as a child of the projectile. The static SpawnedBulletCamera
 * allows only one such camera at a time across all searchers, and CameraAutoOn clears it when the
 * slow-motion ends.
 */
using System;
using BepInEx;
using UnityEngine;
using FistVR;
using Valve.VR;


namespace PrineRen
{
	public class BulletSearcher : MonoBehaviour
	{
		public GameObject BulletCamPrefab;
		public LayerMask RaycastHitMask;
		[HideInInspector] 
		public static GameObject SpawnedBulletCamera;
		public float Range = 2000f;
		
		public void Awake()
		{
            
			OpenScripts2.OpenScripts2_BasePlugin.ProjectileFiredEvent += ProjectileFiredEvent;
		}

		public void OnDestroy()
		{
			OpenScripts2.OpenScripts2_BasePlugin.ProjectileFiredEvent -= ProjectileFiredEvent;
		}
        
		private void ProjectileFiredEvent(FVRFireArm fireArm, BallisticProjectile projectile)
		{
            
			if (SpawnedBulletCamera != null)
			{
				return;
			}
			
			var ray = new Ray(projectile.transform.position, projectile.transform.forward);
			if (Physics.Raycast(ray, out var result, Range, RaycastHitMask))
			{
				if (result.collider.gameObject.name == "Geo_Head")
				{
					SpawnedBulletCamera = Instantiate(BulletCamPrefab, projectile.transform.position,  Quaternion.identity);
					SpawnedBulletCamera.transform.SetParent(projectile.transform);

					SpawnedBulletCamera.transform.localEulerAngles = new Vector3(0,0,0);
				}
				else
				{
					Debug.Log("Head Not Hit!");
				}
				
			}
			else
			{
				Debug.Log("Missed Sosig entirely!");
			}
		}

		/// <summary>
		/// Picks a point distance units straight out of the muzzle and raises it by the round's
		/// drop curve, sampled at distance times 0.001 (500 gives 0.5), or by zero if the round
		/// type has no display data. It returns the unnormalised vector from the projectile to that
		/// point.
		/// </summary>
		private Vector3 GetZeroDirection(FVRFireArm fireArm, BallisticProjectile projectile ,float distance)
		{
			var roundType = fireArm.RoundType;
			var bulletDrop = 0f;
			if (AM.SRoundDisplayDataDic.ContainsKey(roundType))
			{
				var displayData = AM.SRoundDisplayDataDic[roundType];
				bulletDrop = displayData.BulletDropCurve.Evaluate(distance * 0.001f);
			}
			
			var targetPos = fireArm.MuzzlePos.position + fireArm.GetMuzzle().forward * distance + Vector3.up * bulletDrop;
			return targetPos - projectile.transform.position;
		}
	}
}
