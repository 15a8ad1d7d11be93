/*
 * Builds a simulated chain from the transform hierarchy under this object, then advances it
 * whenever a caller invokes DoUpdate or DoSimpleUpdate. Start or Initialize walks the hierarchy
 * once, depth first. Each transform that has children is stored with its attribute and a
 * PhysicalBoneBase at the same index of three parallel arrays. The update methods resolve per-bone
 * settings, with a bone's own attribute overriding this component's fields, and pass them to each
 * PhysicalBoneBase in array order. Local colliders are updated before the bones, and when
 * smoothTweening is on a second pass runs after the simulation to prepare tween data.
 */
using UnityEngine;
using System.Collections.Generic;
using MelroNex;

namespace MelroNex {
[ExecuteInEditMode]
public class PhysicalBone : MonoBehaviour {

	/// <summary>
	/// Fixed capacity of the parallel arrays; setupBone throws once this many bones are stored, so
	/// larger hierarchies cannot be set up.
	/// </summary>
	private const int MAX_BONE_COUNT = 500;

	//--------------------------------------

	//--------------------------------------

	private Vector3 globalPos;		// 保存全局坐标显示到Gizmo上，便于调试

	/// <summary>
	/// Not serialized, so it stays empty until setupBone runs; index i here matches
	/// boneTransform[i] and boneAttribute[i].
	/// </summary>
	private PhysicalBoneBase [] softBones = new PhysicalBoneBase[MAX_BONE_COUNT];		// 链条列表. 使用链表存储各个链子, 根据类型(主链/尾链/一般链子)进行处理

	/// <summary>
	/// setBoneAttribute and getBoneAttribute stop searching at the first null entry, so stored
	/// transforms must be packed from index 0.
	/// </summary>
	[SerializeField]
	private Transform [] boneTransform = new Transform[MAX_BONE_COUNT];
	[SerializeField]
	private BoneAttribute [] boneAttribute = new BoneAttribute[MAX_BONE_COUNT];

	/// <summary>
	/// Written only by DoUpdate when both smoothTweening and highStiffnessTweenFix are on; read to
	/// measure how far the first active bone moved since then.
	/// </summary>
	private Vector3 [] prevBonePos = new Vector3[MAX_BONE_COUNT];       // 之前的实际坐标

	private int boneCount = 0;				// 骨骼数量

	public Vector3 globalVelocityScale = new Vector3(1,1,1);	// 重力加速度系数, 每个轴独立分开
	public float gravity = 9.8f;				// 骨骼受到的重力(这个值不要改动，不然看起来很容易出问题)
	public float mass = 1;                      // 骨骼质量
	public bool smoothTweening = true;          // 更具骨骼移动量平滑差值反向还原骨骼. 降低丢失帧后链条的异常
	public bool highStiffnessTweenFix = false;  // 使用更高精度的tween数据. 用于解决高stiffness时的tween行为不正确问题
	[Range(0.0f,1.0f)]
	public float energyDecay = 0.99f;           // 能量衰减系数
	public float stiffness = 10.0f;             // 弯曲易变性
	public float airFriction = 5.0f;            // 空气阻力
	//-----------------
	//碰撞半径
	public float radius = 0.1f;                 // 骨星半径
	public float radiusScale = 1.0f;            // 缩放系数
	//-----------------
	//旋转限制
	public bool rotationLimit = false;          // 限制骨骼旋转
	public float maxRotationAngle = 180f;       // 骨骼最大旋转角度
	public Vector3 rotationAxis = new Vector3(0,0,0);   // 骨骼旋转的法线

	public Vector3 boneAxisValue = new Vector3(0,1,0);  // 内部使用的骨骼方向
	public AxisEnum boneAxis = AxisEnum.y;      // 骨骼方向
	public AxisEnum prevBoneAxis = AxisEnum.y;  // 之前的骨骼方向, 当骨骼方向改变时才重新计算骨骼方向

	public bool selfCollision = false;          // 执行骨骼自身碰撞
	public bool useGlobalColliders = true;
	public bool colliderFriction = true;

	/// <summary>
	/// Doubles as the set-up flag: a root with no children yields 0, so setup runs again on every
	/// call.
	/// </summary>
	private int maxDeep = 0;                    // 最大深度(这个骨骼最长深度多少，不只是子节点), 当maxdeep为0时，则执行初始化

	//自定义碰撞器
	public List<PhysicalBoneCollider> localColliders = new List<PhysicalBoneCollider>();
	private int colliderCount = 0;

	//初始化函数
	public void Initialize() {
		// Same guard as Start, so a caller can set up before Start runs; resetting boneCount makes
		// setupBone refill from index 0.
		if (maxDeep == 0) {
			boneCount = 0;
			maxDeep = setupBone(transform, 0);
		}
	}

	void Start() {
		if (maxDeep == 0) {
			boneCount = 0;
			maxDeep = setupBone(transform, 0);
		}
	}

	//获取骨骼最大深度
	//当传入的骨骼为叶子节点时，则返回结果为传入值
	int setupBone(Transform tf, int deep) {
		// Leaves get no entry; a bone's simulated point is the average of its children's
		// positions, e.g. children at (0,1,0) and (0,3,0) give (0,2,0).
		if (tf.childCount == 0) return deep;

		// Checked before storing, so indices 0 to 499 fill and the next non-leaf transform throws.
		if (boneCount >= MAX_BONE_COUNT) throw new UnityException("Warning: The bone count can't greater than " + MAX_BONE_COUNT + " :" + gameObject.name);

		Vector3 pos = Vector3.zero;
		for (int i=0; i<tf.childCount; i++) {
			if (tf.GetChild(i) != null) pos += tf.GetChild(i).position;
		}
		int childCount = tf.childCount;
		if (childCount == 0) {			// 不会执行这里，上面已经处理了
			pos = Vector3.zero;
			softBones[boneCount] = null;
			return deep;
		} else {
			pos /= childCount;
		}
		// Depth counts non-leaf levels from 1; for root, A, leaf B the root gets 1, A gets 2, B
		// returns 2, so maxDeep is 2.
		deep++;
		boneTransform[boneCount] = tf;
		// An existing serialized attribute is kept, so inspector settings stay with the same index
		// while the hierarchy order is unchanged.
		if (boneAttribute[boneCount] == null) boneAttribute[boneCount] = new BoneAttribute(); // 绑定骨骼属性
		// Pre-order storage gives every parent a lower index than its descendants, and
		// softBones[0] is the root.
		softBones[boneCount] = new PhysicalBoneBase(tf, boneAttribute[boneCount], pos, deep, boneCount);
		boneCount++;

		int maxdeep = 0;
		for (int i=0; i<tf.childCount; i++) {
			if (tf.GetChild(i) != null) {
				int d = setupBone(tf.GetChild(i), deep);
				if (d > maxdeep) maxdeep = d;
			}
		}
		// Every non-leaf node has a child, so the result is never below this node's own depth.
		return maxdeep;
	}

	//简单的插值函数. 需要自行控制globalPos
	//使用方法:
	//physicalBone.DoSimpleUpdate(globalPos, dt)
	public void DoSimpleUpdate(Vector3 globalPos, float dt) {
		this.globalPos = globalPos;

		Vector3 offsetPos = Vector3.zero;  //用于辅助tween修正
		for (int i=0, setPos =0; i<boneCount; i++) {
			if (softBones[i] == null) {
				continue;
			}
			if (!boneAttribute[i].freezed) {
				// setPos limits the offset to the first non-frozen bone; that same offset is then
				// passed to every later bone.
				if (highStiffnessTweenFix && setPos == 0) {
					offsetPos = boneTransform[i].position - prevBonePos[i];
					setPos = 1;
				}
				//计算骨骼的旋转极限
				Vector3 ra = boneAttribute[i].rotationLimit ? boneAttribute[i].rotationAxis : ((rotationLimit) ? rotationAxis : Vector3.zero );
				float rm = boneAttribute[i].rotationLimit ? boneAttribute[i].maxRotationAngle : ((rotationLimit) ? maxRotationAngle : 360.0f);
				Vector3 velocityScale = boneAttribute[i].useIndividualVelocityScale ? boneAttribute[i].velocityScale : globalVelocityScale;
				//---------------------------
				if (smoothTweening) softBones[i].smoothUpdate(transform.TransformDirection(ra.normalized), rm, boneAxisValue, globalPos, velocityScale, offsetPos, dt);
				else softBones[i].simpleUpdate(transform.TransformDirection(ra.normalized), rm, boneAxisValue, globalPos, velocityScale);
			}
		}
	}

	//更新骨骼链条. 所有的力, 衰减, 碰撞都在这里实现
	public void DoUpdate(Vector3 force, List<PhysicalBoneCollider> globalColliders, float loop, Vector3 globalPos, float dt) {

		//-----------------------------
		// 更新碰撞器信息，优先使用必要性少的计算步骤， 尽量其他功能使用，当没有使用时，可以最大化减少调度开支
		for (int i=0; i<localColliders.Count; i++) {
			PhysicalBoneCollider c = localColliders[i];
			// Unity's object truth test is false for destroyed colliders, so stale entries are
			// skipped, not removed.
			if (c && c.isActiveAndEnabled) c.DoUpdate();
		}
		//----
		this.globalPos = globalPos;

		// 更新骨骼方向
		if (boneAxis != prevBoneAxis) {
			if (boneAxis == AxisEnum.x)             boneAxisValue = Vector3.right;
			else if (boneAxis == AxisEnum.xReverse) boneAxisValue = Vector3.left;
			else if (boneAxis == AxisEnum.y)        boneAxisValue = Vector3.up;
			else if (boneAxis == AxisEnum.yReverse) boneAxisValue = Vector3.down;
			else if (boneAxis == AxisEnum.z)        boneAxisValue = Vector3.forward;
			else if (boneAxis == AxisEnum.zReverse) boneAxisValue = Vector3.back;
			prevBoneAxis = boneAxis;
		}

		for (int i=0; i<boneCount; i++) {
			if (softBones[i] == null) {
				continue;
			}
			if (!boneAttribute[i].freezed) {
				//计算骨骼的旋转极限
				Vector3 ra = boneAttribute[i].rotationLimit ? boneAttribute[i].rotationAxis : ((rotationLimit) ? rotationAxis : Vector3.zero );
				float rm = boneAttribute[i].rotationLimit ? boneAttribute[i].maxRotationAngle : ((rotationLimit) ? maxRotationAngle : 360.0f);
				Vector3 velocityScale = boneAttribute[i].useIndividualVelocityScale ? boneAttribute[i].velocityScale : globalVelocityScale;
				// Each bone receives the whole softBones array for self-collision and the root's
				// position; global colliders become null when useGlobalColliders is off.
				softBones[i].DoUpdate(gravity, energyDecay, mass, stiffness, airFriction, radius, radiusScale, 
					transform.TransformDirection(ra.normalized), rm,    // 旋转极限角度,旋转极限方法
					boneAxisValue,                                      // boneaxis
					force, velocityScale, selfCollision, softBones, colliderFriction,
					useGlobalColliders ? globalColliders : null, localColliders,
					loop, globalPos, softBones[0].transform.position, dt);

			}
		}

		//更新tween操作
		if (smoothTweening) {
			Vector3 offsetPos = Vector3.zero;   // 用于辅助
			// Runs only after every bone has been simulated, so tween data sees this step's final
			// positions.
			for (int i=0, setPos =0; i<boneCount; i++) {
				if (softBones[i] == null) {
					continue;
				}
				if (!boneAttribute[i].freezed) {
					if (highStiffnessTweenFix && setPos == 0) {
						offsetPos = boneTransform[i].position - prevBonePos[i];
						setPos = 1;
					}
					//计算骨骼的旋转极限
					Vector3 ra = boneAttribute[i].rotationLimit ? boneAttribute[i].rotationAxis : ((rotationLimit) ? rotationAxis : Vector3.zero );
					float rm = boneAttribute[i].rotationLimit ? boneAttribute[i].maxRotationAngle : ((rotationLimit) ? maxRotationAngle : 360.0f);
					Vector3 velocityScale = boneAttribute[i].useIndividualVelocityScale ? boneAttribute[i].velocityScale : globalVelocityScale;
					//---------------------------
					softBones[i].preSmoothUpdate(transform.TransformDirection(ra.normalized), rm,
						boneAxisValue, velocityScale,
						globalPos, offsetPos);
				}
			}

			// Positions are captured after the update, frozen bones included, so the next call's
			// offset measures movement between calls.
			if (highStiffnessTweenFix) {
				for (int i=0; i<boneCount; i++) {
					prevBonePos[i] = boneTransform[i].position;
				}
			}
		}
	}

	//设置骨骼属性
	public bool setBoneAttribute(string boneName, BoneAttribute attr) {
		// Linear name search: the first match wins for duplicate names, and a null attribute or an
		// unknown name returns false.
		if (attr == null) return false;
		for (int i=0; i<boneTransform.Length; i++) {
			if (boneTransform[i] == null) {
				return false;
			}
			if (boneTransform[i].name == boneName) {
				boneAttribute[i] = attr;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Same search as setBoneAttribute; returns null when no stored transform has that name.
	/// </summary>
	public BoneAttribute getBoneAttribute(string boneName) {
		for (int i=0; i<boneTransform.Length; i++) {
			if (boneTransform[i] == null) {
				return null;
			}
			if (boneTransform[i].name == boneName) {
				return boneAttribute[i];
			}
		}
		return null;
	}
	//-----------------------------------
	// 自定义碰撞器
	public void addLocalCollider(PhysicalBoneCollider collider) {
		// Duplicates are allowed, and List.Remove below takes out only the first matching entry.
		localColliders.Add(collider);
	}

	public void removeLocalCollider(PhysicalBoneCollider collider) {
		localColliders.Remove(collider);
	}

	//------------------------------------
	void OnDrawGizmos() {
		if (softBones == null) return;
		for (int i=0; i<boneCount; i++) {
			if (softBones[i] == null) {
				continue;
			}
			float curRadius = radiusScale * (boneAttribute[i].useIndividualRadius ? boneAttribute[i].radius : radius);
			if (Application.isPlaying && !boneAttribute[i].freezed) {
				// Draw point is bonePos plus globalPos times (1 - scale): scale (1,0,1) with
				// globalPos (2,3,4) shifts by (0,3,0), and scale (1,1,1) draws at bonePos.
				Vector3 tpos = globalPos;
				Vector3 velocityScale = boneAttribute[i].useIndividualVelocityScale ? boneAttribute[i].velocityScale : globalVelocityScale;
				tpos.x *= velocityScale.x;
				tpos.y *= velocityScale.y;
				tpos.z *= velocityScale.z;
				Vector3 p = softBones[i].bonePos - tpos + globalPos;
				// Green marks a bone currently touching at least one collider.
				Gizmos.color = (softBones[i].contactColliderCount > 0) ? Color.green : Color.red;
				float r = radiusScale * ((softBones[i].attribute.useIndividualRadius) ? softBones[i].attribute.radius : radius);
				Gizmos.DrawWireSphere(p, r);

				// 绘制骨骼旋转极限
				Vector3 rotAxis = boneAttribute[i].rotationLimit ? boneAttribute[i].rotationAxis : ((rotationLimit) ? rotationAxis : Vector3.zero );
				if (rotAxis != Vector3.zero) {
					Gizmos.color = Color.yellow;
					// The axis line spans ten radii on each side of the bone.
					Vector3 offset = transform.TransformDirection(rotAxis.normalized) * ((boneAttribute[i].useIndividualRadius) ? boneAttribute[i].radius : radius) * 10;
					Gizmos.DrawLine(p - offset, p + offset);
				}
			} else {
				// Outside play mode, and for frozen bones, the sphere is drawn at the children's
				// average position.
				drawChildGizmo(boneTransform[i], curRadius, boneAttribute[i]);
			}
		}
	}

	void drawChildGizmo(Transform tf, float radius, BoneAttribute attri) {
		if (tf.childCount <= 0) return;

		Vector3 pos = Vector3.zero;
		for (int i=0; i<tf.childCount; i++) {
			pos += tf.GetChild(i).position;
		}
		pos /= tf.childCount;
		Gizmos.color = !attri.freezed ? Color.red : Color.gray;
		Gizmos.DrawWireSphere(pos, radius);

		if (!attri.freezed) {
			Gizmos.color = Color.yellow;
			Vector3 rotAxis = attri.rotationLimit ? attri.rotationAxis : ((rotationLimit) ? rotationAxis : Vector3.zero );
			if (rotAxis != Vector3.zero) {
				// A fixed 0.1 on each side, unlike the radius-based length used during play.
				Vector3 offset = transform.TransformDirection(rotAxis.normalized) * 0.1f;
				Gizmos.DrawLine(pos - offset, pos + offset);
			}
		}
	}
};


} // end namespace
