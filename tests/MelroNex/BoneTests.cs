/*
 * Tests a physical bone simulation. Build turns plain transforms into chains, puts a PhysicalBone
 * on the root and registers it with a PhysicalBoneManager, then runs frames at a fixed 1/60
 * second. Each test compares the chain's tip, reached by following the first child at each level,
 * with where gravity, colliders, frozen bones, limits and wind should leave it. Each test-class
 * instance resets the engine first, so objects from one test do not remain in the next.
 */
using MelroNex;
using UnityEngine;
using Xunit;

namespace MelroNexTests
{
	static class Build
	{
		/// <summary>A chain of bones, each length along its parent's local axis; the last child is the tip.</summary>
		public static Transform Chain(Vector3 at, Quaternion rotation, int bones, float length, Vector3 axis)
		{
			var root = new GameObject("b0").transform;
			root.position = at;
			root.rotation = rotation;
			var t = root;
			for (int i = 1; i <= bones; i++)
			{
				var child = new GameObject("b" + i).transform;
				// Passing false keeps local values, so each child sits length along axis in its
				// parent's rotated frame, not in world axes.
				child.SetParent(t, false);
				child.localPosition = axis * length;
				t = child;
			}
			return root;
		}

		/// <summary>A chain sticking out along +x from (0, 2, 0), with no stiffness, under a manager.</summary>
		public static PhysicalBone LooseChain(int bones, float length, out PhysicalBoneManager manager)
		{
			// Euler(0, 0, -90) turns local up into world +x, so three bones of 0.2 reach from (0,
			// 2, 0) to (0.6, 2, 0).
			var root = Chain(new Vector3(0, 2, 0), Quaternion.Euler(0, 0, -90), bones, length, Vector3.up);
			var bone = root.gameObject.AddComponent<PhysicalBone>();
			// Zero stiffness leaves gravity alone to shape the chain.
			bone.stiffness = 0;
			manager = new GameObject("manager").AddComponent<PhysicalBoneManager>();
			manager.addBoneRoot(bone);
			return bone;
		}

		public static Transform Tip(Transform t)
		{
			while (t.childCount > 0) t = t.GetChild(0);
			return t;
		}

		/// <summary>
		/// Each frame is 1/60 second, so 60 frames are one second.
		/// </summary>
		public static void Frames(int n) => Engine.Run(n, 1f / 60);

		public static void Near(Vector3 expected, Vector3 actual, float tolerance) =>
			Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");
	}

	public class PhysicalBoneTests
	{
		public PhysicalBoneTests() => Engine.Reset();

		[Fact]
		public void ChainSwingsDownUnderGravityAndSettles()
		{
			var tip = Build.Tip(Build.LooseChain(3, 0.2f, out _).transform);
			Build.Frames(10);
			Assert.True(tip.position.y < 1.95f, "the chain starts to fall");
			Build.Frames(230);
			var settled = tip.position;
			Build.Frames(30);
			// Hanging straight down, the 0.6 chain from y 2 ends at y 1.4 below the root.
			Build.Near(new Vector3(0, 1.4f, 0), tip.position, 0.05f);
			// Moving less than 0.005 over a further 30 frames shows the swing has died out.
			Build.Near(settled, tip.position, 0.005f);
		}

		[Fact]
		public void FrozenBoneKeepsItsPose()
		{
			var bone = Build.LooseChain(3, 0.2f, out _);
			// Initialize creates the per-bone attributes, so it must run before getBoneAttribute
			// can find b1.
			bone.Initialize();
			bone.getBoneAttribute("b1").freezed = true;
			Build.Frames(60);
			Assert.True(Quaternion.Angle(Quaternion.identity, bone.transform.Find("b1").localRotation) < 0.01f);
			// b1 keeps its rest rotation while the root still swings by more than 30 degrees.
			Assert.True(Quaternion.Angle(Quaternion.Euler(0, 0, -90), bone.transform.rotation) > 30);
		}

		[Theory]
		[InlineData("sphere")]
		[InlineData("capsule")]
		[InlineData("box")]
		[InlineData("terrain")]
		public void BoneIsPushedOutOfEachColliderType(string type)
		{
			// Each collider's top is at y 1.8 under the bone, which would hang down to y 1.5.
			var bone = Build.LooseChain(1, 0.5f, out var manager);
			var body = new GameObject(type);
			body.transform.position = new Vector3(0, 1.3f, 0);
			if (type == "sphere")
			{
				// Centre -3.2 plus radius 5 gives a top at 1.8.
				body.transform.position = new Vector3(0, -3.2f, 0);
				body.AddComponent<SphereCollider>().radius = 5;
			}
			else if (type == "capsule")
			{
				var capsule = body.AddComponent<CapsuleCollider>();
				capsule.height = 4;
				// Direction 0 lays the capsule along x; with the default radius 0.5 around y 1.3
				// its top is at 1.8.
				capsule.direction = 0;
			}
			else if (type == "box") body.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
			else
			{
				// The terrain's corner is at (-5, -5), so its 10 by 10 area covers the origin at
				// height 1.8.
				body.transform.position = new Vector3(-5, 1.8f, -5);
				body.AddComponent<TerrainCollider>().terrainData = new TerrainData { size = new Vector3(10, 1, 10) };
			}
			// The PhysicalBoneCollider goes on the same object as the collider it stands for.
			manager.addGlobalCollider(body.AddComponent<PhysicalBoneCollider>());
			Build.Frames(180);
			Assert.True(Build.Tip(bone.transform).position.y > 1.85f, $"tip at {Build.Tip(bone.transform).position}");
		}

		[Fact]
		public void BoneColliderWithoutAColliderIsSkipped()
		{
			var bone = Build.LooseChain(1, 0.5f, out var manager);
			// With no Collider on its object, this entry is ignored and the 0.5 bone hangs to y
			// 1.5 as if nothing were there.
			manager.addGlobalCollider(new GameObject("empty").AddComponent<PhysicalBoneCollider>());
			Build.Frames(120);
			Build.Near(new Vector3(0, 1.5f, 0), Build.Tip(bone.transform).position, 0.05f);
		}

		[Fact]
		public void SelfCollisionKeepsBonesApartByBothScaledRadii()
		{
			// A frozen root whose tip, between its two children, sits at (0.55, 1.5, 0); the bone from
			// (0.4, 2, 0) falls from +x onto it and rests against it.
			var root = new GameObject("root").transform;
			root.position = new Vector3(0, 2, 0);
			new GameObject("x").transform.SetParent(root, false);
			// The child of root and the root of y sit at (0.7, 1, 0) and (0.4, 2, 0), whose
			// midpoint is (0.55, 1.5, 0).
			root.GetChild(0).localPosition = new Vector3(0.7f, -1, 0);
			var y = Build.Chain(new Vector3(0.4f, 2, 0), Quaternion.Euler(0, 0, -90), 1, 0.5f, Vector3.up);
			// Passing true keeps y's world pose, so it still starts at (0.4, 2, 0) pointing along
			// +x.
			y.SetParent(root, true);
			var bone = root.gameObject.AddComponent<PhysicalBone>();
			bone.stiffness = 0;
			bone.selfCollision = true;
			bone.radiusScale = 2;
			bone.Initialize();
			// The root is frozen after Initialize, so only y's bone can move.
			bone.getBoneAttribute("root").freezed = true;
			new GameObject("manager").AddComponent<PhysicalBoneManager>().addBoneRoot(bone);
			Build.Frames(240);
			// The falling tip must come to rest between 0.38 and 0.42 from that point.
			Assert.InRange(Vector3.Distance(new Vector3(0.55f, 1.5f, 0), Build.Tip(y).position), 0.38f, 0.42f);
		}

		[Fact]
		public void RotationLimitHoldsTheBoneWithinItsAngle()
		{
			var bone = Build.LooseChain(1, 0.5f, out _);
			bone.rotationLimit = true;
			bone.rotationAxis = Vector3.forward;
			// Gravity would swing the bone 90 degrees down from +x; the limit about the z axis
			// must keep it between 20 and 31 degrees.
			bone.maxRotationAngle = 30;
			Build.Frames(120);
			var dir = Build.Tip(bone.transform).position - bone.transform.position;
			Assert.InRange(Quaternion.Angle(Quaternion.identity, Quaternion.FromToRotation(Vector3.right, dir)), 20, 31);
		}

		[Fact]
		public void BoneAxisXLetsAChainBuiltAlongXHangStraight()
		{
			var root = Build.Chain(new Vector3(0, 2, 0), Quaternion.identity, 3, 0.2f, Vector3.right);
			var bone = root.gameObject.AddComponent<PhysicalBone>();
			bone.stiffness = 0;
			// The chain runs along local +x with no rotation, so boneAxis x is needed for it to
			// hang to (0, 1.4, 0).
			bone.boneAxis = AxisEnum.x;
			new GameObject("manager").AddComponent<PhysicalBoneManager>().addBoneRoot(bone);
			Build.Frames(240);
			Build.Near(new Vector3(0, 1.4f, 0), Build.Tip(root).position, 0.05f);
		}

		[Fact]
		public void WindZoneBlowsAlongItsForwardOrOutFromItsCentre()
		{
			var wind = new GameObject("wind");
			wind.transform.position = new Vector3(0, 2, -1);
			var unityZone = wind.AddComponent<WindZone>();
			// Zero turbulence keeps the push steady; the zone sits at (0, 2, -1) with its forward
			// along +z.
			unityZone.windTurbulence = 0;
			var zone = wind.AddComponent<PhysicalBoneWindZone>();
			var bone = Build.LooseChain(1, 0.5f, out _);
			Build.Frames(120);
			Assert.True(Build.Tip(bone.transform).position.z > 0.05f, "directional wind along +z moves the bone");

			unityZone.mode = WindZoneMode.Spherical;
			unityZone.radius = 5;
			// One frame lets the zone pick up the changed mode before it is queried.
			Build.Frames(1);
			var near = new GameObject("near").transform;
			near.position = new Vector3(0, 2, 1);
			var far = new GameObject("far").transform;
			far.position = new Vector3(0, 2, 10);
			Build.Near(Vector3.forward, zone.getWindForce(near).normalized, 0.001f);
			// near is 2 from the centre, inside the radius of 5, and is pushed away along +z; far
			// is 11 away, outside it, and gets no force.
			Assert.Equal(Vector3.zero, zone.getWindForce(far));
		}
	}
}
