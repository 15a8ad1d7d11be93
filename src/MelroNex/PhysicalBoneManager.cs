using System;
using UnityEngine;
using System.Collections.Generic;

namespace MelroNex
{
	/// <summary>
	/// this class manage the physical bones
	/// </summary>
	public class PhysicalBoneManager : MonoBehaviour
	{
		/// <summary>
		/// the root list which contain all roots
		/// </summary>
		public List<PhysicalBone> boneRoots = new List<PhysicalBone>();
		/// <summary>
		/// the wind force
		/// </summary>
		public Vector3 force = Vector3.zero;
		/// <summary>
		/// wind zone random force
		/// </summary>
		public Vector3 randomForce = Vector3.zero;
		/// <summary>
		/// if receive wind force
		/// </summary>
		public bool receiveWind = true;
		/// <summary>
		/// wind zone scale
		/// </summary>
		public float windZoneScale = 1;
		/// <summary>
		/// the array of global colliders
		/// </summary>
		public List<PhysicalBoneCollider> globalColliders = new List<PhysicalBoneCollider>();
		/// <summary>
		/// the rate of solve the bones
		/// </summary>
		public int solveRate = 60;

		/// <summary>
		/// the total time that the manager need to update
		/// </summary>
		private float time;
		/// <summary>
		/// the delt time of update the manager
		/// </summary>
		private float dt;
		public RangeAttribute attibute;
		void Start ()
		{
			time = 0f;
		}

		/// <summary>
		/// solve the rotation hierarchy
		/// </summary>
		void LateUpdate ()
		{
			dt = 1f / solveRate;
			for (int i = 0; i < globalColliders.Count; i++) {
				PhysicalBoneCollider col = globalColliders [i];
				if (col && col.isActiveAndEnabled) {
					col.DoUpdate ();
				}
			}

			time += Time.deltaTime;
			int substeps = 0;
			for (substeps = 0; time >= dt; time -= dt) {
				substeps++;
			}

			if (substeps > 0) {
				Vector3 force = this.force + Vector3.Lerp (Vector3.zero, randomForce, UnityEngine.Random.Range (0f, 1f));
				if (this.receiveWind) {
					force += getWindZoneForce () * windZoneScale;
				}
				for (int i = 0; i < boneRoots.Count; i++) {
					PhysicalBone bone = boneRoots [i];
					if (bone != null && bone.isActiveAndEnabled) {
						bone.DoUpdate (force, globalColliders, substeps, transform.position, dt);
					}
				}
			} else {
				for (int i = 0; i < boneRoots.Count; i++) {
					PhysicalBone bone = boneRoots [i];
					if (bone != null && bone.isActiveAndEnabled) {
						bone.DoSimpleUpdate (transform.position, time / dt);
					}
				}
			}
		}

		/// <summary>
		/// add a recieving wind bone
		/// </summary>
		/// <param name="bone"></param>
		public void addBoneRoot (PhysicalBone bone)
		{
			boneRoots.Add (bone);
		}

		/// <summary>
		/// remove a bone
		/// </summary>
		/// <param name="bone"></param>
		public void removeBoneRoot (PhysicalBone bone)
		{
			boneRoots.Remove (bone);
		}

		/// <summary>
		/// add a collider
		/// </summary>
		/// <param name="collider"></param>
		public void addGlobalCollider (PhysicalBoneCollider collider)
		{
			globalColliders.Add (collider);
		}

		/// <summary>
		/// remove a collider
		/// </summary>
		/// <param name="collider"></param>
		public void removeGlobalCollider (PhysicalBoneCollider collider)
		{
			globalColliders.Remove (collider);
		}

		/// <summary>
		/// get the wind zone force that affect this manager
		/// </summary>
		Vector3 getWindZoneForce ()
		{
			PhysicalBoneWindZone[] zones = FindObjectsOfType<PhysicalBoneWindZone> ();
			if (zones.Length == 0) {
				return Vector3.zero;
			}
			Vector3 finalForce = Vector3.zero;
			for (int i = 0; i < zones.Length; i++) {
				PhysicalBoneWindZone zone = zones [i];
				if (zone.isActiveAndEnabled) {
					finalForce += zone.getWindForce (transform);
				}
			}
			return finalForce;
		}
	}
}
