using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace MelroNex
{
	/// <summary>
	/// The wind zone for the bones, all effects the same as the Unity wind zone
	/// </summary>
	[ExecuteInEditMode]
	public class PhysicalBoneWindZone : MonoBehaviour
	{
		/// <summary>
		/// is using unity wind zone to get parameters?
		/// </summary>
		public bool useUnityWindZone = true;
		/// <summary>
		/// the wind mode
		/// </summary>
		public WindZoneMode windMode = WindZoneMode.Directional;
		/// <summary>
		/// the force main
		/// </summary>
		public float windMain = 1;
		/// <summary>
		/// the random force
		/// </summary>
		public float windTurbulence = 1;
		/// <summary>
		/// the pulse frequency
		/// </summary>
		public float windPulseFrequency = 0.5f;
		/// <summary>
		/// the pulse magnitude
		/// </summary>
		public float windPulseMagnitude = 0.01f;

		/// <summary>
		/// the radius of wind zone
		/// </summary>
		public float radius = 20;
		/// <summary>
		/// the unity wind zone
		/// </summary>
		public WindZone windZone;
		/// <summary>
		/// previous random factor
		/// </summary>
		private float prevRand1 = 0f;
		/// <summary>
		/// previous factor 2
		/// </summary>
		private float prevRand2 = 0;
		/// <summary>
		/// the random factor
		/// </summary>
		private float rand1 = 0;
		/// <summary>
		/// factor 2
		/// </summary>
		private float rand2 = 0;
		/// <summary>
		/// the wind force
		/// </summary>
		private float windForce = 0;
		/// <summary>
		/// force rand time 1
		/// </summary>
		private float forceTime1 = 1;
		/// <summary>
		/// the times
		/// </summary>
		private float forceTimer1 = 0;
		private float forceTime2 = 0.1f;
		private float forceTimer2 = 0;
		/// <summary>
		/// the scale of the gizmos mesh
		/// </summary>
		private Vector3 meshScale = new Vector3 (70, 70, 70);
		/// <summary>
		/// gizmos mesh
		/// </summary>
		private Mesh gizmosMesh;

		void Start ()
		{
#if UNITY_EDITOR
			gizmosMesh = (Mesh)UnityEditor.AssetDatabase.LoadAssetAtPath ("Assets/PhysicalBone/Editor/ArrowMesh.fbx", typeof(Mesh));
#endif
			windZone = this.gameObject.GetComponent<WindZone> ();
			if (windZone == null)
				useUnityWindZone = false;
			rand1 = UnityEngine.Random.Range (0f, 0.8f);
			rand2 = UnityEngine.Random.Range (0f, 1f);
		}

		/// <summary>
		/// update the wind force
		/// </summary>
		private void Update ()
		{

			if (useUnityWindZone && windZone != null) { 
				windMode = windZone.mode;
				windMain = windZone.windMain;
				windTurbulence = windZone.windTurbulence;
				windPulseFrequency = windZone.windPulseFrequency;
				windPulseMagnitude = windZone.windPulseMagnitude;
				radius = windZone.radius;
			}

			float factor1 = 0;
			float factor2 = 0;
			forceTimer1 += Time.deltaTime;
			forceTimer2 += Time.deltaTime;
			/*interpolate for factor1*/
			if (forceTimer1 < forceTime1) {
				factor1 = Mathf.Lerp (prevRand1, rand1, forceTimer1 / forceTime1) + 0.2f;
			} else {
				factor1 = rand1 + 0.2f;
				prevRand1 = rand1;
				rand1 = UnityEngine.Random.Range (0f, 0.8f); 
				forceTimer1 = 0;
			}

			/*interpolate for factor 2*/
			if (forceTimer2 < forceTime2 / windPulseFrequency) {
				factor2 = Mathf.Lerp (prevRand2, rand2, forceTimer2 * windPulseFrequency / forceTime2);
			} else {
				factor2 = rand2;
				prevRand2 = rand2;
				rand2 = UnityEngine.Random.Range (0f, 1f);
				forceTimer2 = 0;
			}

			windForce = factor1 * factor1 * windMain * 20 + factor2 * factor2 * factor2
			* windMain * windTurbulence * 20 * windPulseMagnitude;
		}

		/// <summary>
		/// get the force to apply
		/// </summary>
		/// <returns></returns>
		public Vector3 getWindForce (Transform target)
		{
			if (this.windMode == WindZoneMode.Directional) {
				return this.transform.forward * this.windForce;
			} else {
				var dist = Vector3.Distance (this.transform.position, target.position);
				if (dist > this.radius)
					return Vector3.zero;
				return (target.position - this.transform.position).normalized * windForce * (1 - dist / this.radius);
			}
		}

		void OnDrawGizmos ()
		{
			if(!this.useUnityWindZone){
				Gizmos.color = Color.cyan;
				if (this.windMode == WindZoneMode.Directional) {
					Gizmos.DrawWireMesh (this.gizmosMesh, this.transform.position, this.transform.rotation, this.meshScale);
				} else {
					Gizmos.DrawWireSphere (this.transform.position, this.radius);
				}
			}
		}
	}
}
