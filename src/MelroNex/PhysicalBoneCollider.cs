using UnityEngine;

namespace MelroNex
{
	/// <summary>
	/// the attach collider class
	/// </summary>
	[ExecuteInEditMode]
	public class PhysicalBoneCollider : MonoBehaviour
	{
		/// <summary>
		/// collider types
		/// </summary>
		public enum ColliderTypes
		{
			Sphere,
			Capsule,
			Box,
			Terrain,
		}

		/// <summary>
		/// the collider
		/// </summary>
		[HideInInspector]
		public Collider
			collider;
		/// <summary>
		/// the physical material
		/// </summary>
		[HideInInspector]
		public PhysicMaterial
			material;
		/// <summary>
		/// the type of collider
		/// </summary>
		[HideInInspector]
		public ColliderTypes
			colliderType;
		/// <summary>
		/// the offset
		/// </summary>
		[HideInInspector]
		public Vector3
			Offset;
		/// <summary>
		/// the position
		/// </summary>
		[HideInInspector]
		public Vector3
			position;
		/// <summary>
		/// the radius of sphere and capsule collider
		/// </summary>
		[HideInInspector]
		public float
			radius = 0.1f;
		/// <summary>
		/// the length of capsule collider
		/// </summary>
		[HideInInspector]
		public float
			length = 1;
		/// <summary>
		/// the max length from center to final corner
		/// </summary>
		[HideInInspector]
		public float
			maxLength;
		/// <summary>
		/// the size of box collider
		/// </summary>
		[HideInInspector]
		public Vector3
			size;
		/// <summary>
		/// the half size of box collider
		/// </summary>
		[HideInInspector]
		public Vector3
			halfSize;
		/// <summary>
		/// is enabled?
		/// </summary>
		[HideInInspector]
		public bool
			enabled = true;
		/// <summary>
		/// the rotation of cylinder
		/// </summary>
		private Quaternion rotation=Quaternion.identity;
		/// <summary>
		/// the PE radius
		/// </summary>
		[HideInInspector]
		public float
			PERadius = 0;

		/// <summary>
		/// the scale
		/// </summary>
		private Vector3 scale;
		/// <summary>
		/// the previous position
		/// </summary>
		Vector3 prevPosition;
		/// <summary>
		/// previous rotation
		/// </summary>
		Quaternion prevRotation;
		/// <summary>
		/// previous lossy scale
		/// </summary>
		Vector3	prevScale;
		/// <summary>
		/// the sphere collider of this collider
		/// </summary>
		private SphereCollider
			sphCollider;
		/// <summary>
		/// the capsule collider of this collider
		/// </summary>
		private CapsuleCollider
			capCollider;
		/// <summary>
		/// the terrain collider of this collider
		/// </summary>
		[HideInInspector]
		public TerrainCollider
			terCollider;
		/// <summary>
		/// the box collider
		/// </summary>
		[HideInInspector]
		public BoxCollider
			boxCollider;
		/// <summary>
		/// the mesh of gizmos
		/// </summary>
		private Mesh
			gizmosMesh;

		void Start ()
		{
			collider = this.GetComponent<Collider> ();
			if (collider == null) {
				return;
			}
			material = this.collider.material;
			if (this.collider.GetType () == typeof(SphereCollider)) {
				this.colliderType = ColliderTypes.Sphere;
				sphCollider = (SphereCollider)this.collider;
				this.radius = sphCollider.radius;
				this.Offset = sphCollider.center;
			} else if (this.collider.GetType () == typeof(CapsuleCollider)) {
				this.colliderType = ColliderTypes.Capsule;
				capCollider = (CapsuleCollider)this.collider;
				this.radius = capCollider.radius;
				this.Offset = capCollider.center;
#if UNITY_EDITOR
				gizmosMesh = (Mesh)UnityEditor.AssetDatabase.LoadAssetAtPath ("Assets/PhysicalBone/Editor/CylinderMesh.fbx", typeof(Mesh));
#endif
			} else if (this.collider.GetType () == typeof(TerrainCollider)) {
				this.colliderType = ColliderTypes.Terrain;
				this.terCollider = (TerrainCollider)this.collider;
			} else if (this.collider.GetType () == typeof(BoxCollider)) {
				this.colliderType = ColliderTypes.Box;
				this.boxCollider = (BoxCollider)this.collider;
#if UNITY_EDITOR
				gizmosMesh = (Mesh)UnityEditor.AssetDatabase.LoadAssetAtPath ("Assets/PhysicalBone/Editor/CubeMesh.fbx", typeof(Mesh));
#endif
			} else {
				this.enabled = false;
				throw new UnityException ("The bone collider just can use SphereCollider, CapsuleCollider," + " BoxCollider and TerrainCollider :" + gameObject.name);
			}
		}

		/// <summary>
		/// update the collider parameters
		/// </summary>
		public void DoUpdate ()
		{
			if (enabled && this.collider != null) {
				scale = this.collider.transform.lossyScale;
				scale.x = Mathf.Abs (scale.x);
				scale.y = Mathf.Abs (scale.y);
				scale.z = Mathf.Abs (scale.z);
				if (this.collider.GetType () == typeof(CapsuleCollider)) {
					this.colliderType = ColliderTypes.Capsule;
					capCollider = (CapsuleCollider)this.collider;
					Offset = capCollider.center;
					Offset.x *= collider.transform.lossyScale.x;
					Offset.y *= collider.transform.lossyScale.y;
					Offset.z *= collider.transform.lossyScale.z;
					radius = capCollider.radius;
					length = capCollider.height;
					prevPosition = position;
					position = collider.transform.position + collider.transform.TransformDirection (Offset);
					switch (capCollider.direction) {
					case 0:
						rotation = Quaternion.LookRotation (Vector3.right);
						radius *= Mathf.Max (scale.y, scale.z);
						length = length * scale.x - radius * 2;
						break;
					case 1:
						rotation = Quaternion.LookRotation (Vector3.up);
						radius *= Mathf.Max (scale.x, scale.z);
						length = length * scale.y - radius * 2;
						break;
					case 2:
						rotation = Quaternion.LookRotation (Vector3.forward);
						radius *= Mathf.Max (scale.y, scale.x);
						length = length * scale.z - radius * 2;
						break;
					default:
						rotation = Quaternion.identity;
						break;
					}
					length = length < 0 ? 0 : length;
					rotation = collider.transform.rotation * rotation;
					PERadius = length + radius;
				} else if (this.collider.GetType () == typeof(SphereCollider)) {
					this.colliderType = ColliderTypes.Sphere;
					sphCollider = (SphereCollider)this.collider;
					Offset = sphCollider.center;
					Offset.x *= collider.transform.lossyScale.x;
					Offset.y *= collider.transform.lossyScale.y;
					Offset.z *= collider.transform.lossyScale.z;
					radius = sphCollider.radius * Mathf.Max (new float[] { scale.x, scale.y, scale.z });
					prevPosition = position;
					position = collider.transform.position + collider.transform.TransformDirection (Offset);
					PERadius = radius;
				} else if (this.collider.GetType () == typeof(BoxCollider)) {
					this.colliderType = ColliderTypes.Box;
					boxCollider = (BoxCollider)this.collider;
					Offset = boxCollider.center;
					Offset.x *= collider.transform.lossyScale.x;
					Offset.y *= collider.transform.lossyScale.y;
					Offset.z *= collider.transform.lossyScale.z;
					size = boxCollider.size;
					size.x *= collider.transform.lossyScale.x;
					size.y *= collider.transform.lossyScale.y;
					size.z *= collider.transform.lossyScale.z;
					halfSize = size / 2;
					maxLength = Mathf.Sqrt (size.x * size.x + size.y * size.y + size.z * size.z) / 2;
					prevPosition = position;
					position = collider.transform.position + collider.transform.TransformDirection (Offset);
					rotation = this.collider.transform.rotation;
					PERadius = halfSize.magnitude; 
				} else if (this.collider.GetType () == typeof(TerrainCollider)) {
					this.colliderType = ColliderTypes.Terrain;
					this.terCollider = (TerrainCollider)this.collider;
					position = this.collider.transform.position;
					PERadius = terCollider.terrainData.size.magnitude;
				}
				prevRotation = this.collider.transform.rotation;
				prevScale = this.collider.transform.lossyScale;
			}
		}

		/// <summary>
		/// get the axis of cylinder rotation
		/// </summary>
		/// <returns></returns>
		public Quaternion GetCylinderAxisRotation ()
		{
			return (this.rotation);
		}

		/// <summary>
		/// transform a world point to local point
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Vector3 transformInverse (Vector3 point)
		{
			return (Quaternion.Inverse (rotation) 
				* (point - this.collider.transform.position - this.collider.transform.TransformDirection (Offset)));
		}

		/// <summary>
		/// transform a local point to world point
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Vector3 transform (Vector3 point)
		{
			return (rotation 
				* point + this.collider.transform.position + this.collider.transform.TransformDirection (Offset));
		}

		void OnDrawGizmos ()
		{
			if (collider == null) {
				return;
			}
			if (!Application.isPlaying) {
#if UNITY_EDITOR
				if (gizmosMesh == null) {
					if (this.collider.GetType () == typeof(CapsuleCollider)) {
						gizmosMesh = (Mesh)UnityEditor.AssetDatabase.LoadAssetAtPath ("Assets/PhysicalBone/Editor/CylinderMesh.fbx", typeof(Mesh));
					} else if (this.collider.GetType () == typeof(BoxCollider)) {
						gizmosMesh = (Mesh)UnityEditor.AssetDatabase.LoadAssetAtPath ("Assets/PhysicalBone/Editor/CubeMesh.fbx", typeof(Mesh));
					}
				}
#endif
				DoUpdate ();
			}
			Gizmos.color = Color.blue;
			if (this.collider.GetType () == typeof(SphereCollider)) {
				Gizmos.DrawWireSphere (position, radius);
			} else if (this.collider.GetType () == typeof(CapsuleCollider)) {
				Vector3 dir = (rotation * Vector3.forward).normalized * length;
				Gizmos.DrawWireMesh (gizmosMesh, position - dir / 2, rotation, new Vector3 (radius, radius, length));
				Gizmos.DrawWireSphere (position + dir / 2, radius);
				Gizmos.DrawWireSphere (position - dir / 2, radius);
			} else if (this.collider.GetType () == typeof(BoxCollider)) {
				Gizmos.DrawWireMesh (gizmosMesh, position, rotation, size);
			}
		}
	}
}
