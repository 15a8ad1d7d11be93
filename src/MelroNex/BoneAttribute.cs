/*
 * Serializable per-bone settings: a freeze flag, optional per-bone overrides for velocity scale,
 * stiffness, air friction and radius, a mass, and an optional rotation limit about an axis.
 */
using UnityEngine;

namespace MelroNex {
	[System.Serializable]
	public class BoneAttribute
	{
		public bool freezed = false;

		public bool useIndividualAttribute = false;
		public bool useIndividualVelocityScale = false;

		public Vector3 velocityScale = Vector3.one;
		
		public float mass = 1f;
		public float stiffness = 20f;
		public float airFriction = 5f;

		public bool useIndividualRadius = false;
		public float radius = 0.1f;

		public bool rotationLimit = false;
		public Vector3 rotationAxis = Vector3.zero;
		public float maxRotationAngle = 180;
	}

}
