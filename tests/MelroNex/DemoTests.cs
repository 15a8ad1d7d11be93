/*
 * Tests demo scripts and editor inspectors built on the bone simulation: a setup driven by tags,
 * two inspectors checked through the lines they draw, a body controller, a follow camera, and
 * mouse dragging of a bear and a rope end. MainCamera and Ground give the mouse tests a camera at
 * (0, 5, -5) looking at the origin and a plane whose top is y 0. ScreenCentre is the cursor point
 * that the tests expect to hit the origin, and they offset it in pixels to drag. The tests set the
 * static Input and EditorGUILayout.drawn state directly before running frames or drawing.
 */
using MelroNex;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace MelroNexTests
{
	public class DemoScriptTests
	{
		public DemoScriptTests() => Engine.Reset();

		static Camera MainCamera()
		{
			// The MainCamera tag is what Camera.main looks for.
			var cam = new GameObject("camera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(0, 5, -5);
			cam.transform.LookAt(Vector3.zero);
			return cam.AddComponent<Camera>();
		}

		/// <summary>A thin box whose top is the ground at y 0.</summary>
		static Collider Ground()
		{
			var ground = new GameObject("ground");
			// A centre at -0.05 with a height of 0.1 puts the top at y 0.
			ground.transform.position = new Vector3(0, -0.05f, 0);
			var box = ground.AddComponent<BoxCollider>();
			box.size = new Vector3(20, 0.1f, 20);
			return box;
		}

		static Vector3 ScreenCentre => new Vector3(400, 300, 0);

		[Fact]
		public void DynamicalSetupBuildsTheHairFromTaggedObjects()
		{
			var hair = Build.Chain(new Vector3(0, 2, 0), Quaternion.Euler(0, 0, -90), 3, 0.2f, Vector3.up);
			// The HairTest, Sphere and Wind tags are what DynamicalSetup searches for.
			hair.gameObject.tag = "HairTest";
			// The child's child is b2, renamed so that setup freezes it.
			hair.GetChild(0).GetChild(0).name = "hairPlait_L";
			var sphere = new GameObject("sphere") { tag = "Sphere" };
			var wind = new GameObject("wind") { tag = "Wind" };
			var setup = new GameObject("setup");
			setup.AddComponent<DynamicalSetup>();
			// One frame lets setup add the manager, bone, colliders and wind zone.
			Build.Frames(1);

			var manager = setup.GetComponent<PhysicalBoneManager>();
			var root = hair.GetComponent<PhysicalBone>();
			Assert.Equal(new[] { root }, manager.boneRoots);
			Assert.Equal((10f, 14f, 0.04f), (root.stiffness, root.airFriction, root.radius));
			Assert.True(root.getBoneAttribute("hairPlait_L").freezed);
			Assert.Equal(0.5f, sphere.GetComponent<SphereCollider>().radius);
			Assert.Equal(new[] { sphere.GetComponent<PhysicalBoneCollider>() }, manager.globalColliders);
			Assert.NotNull(wind.GetComponent<PhysicalBoneWindZone>());

			var hair1 = hair.GetChild(0).position;
			Build.Frames(30);
			Assert.True(Vector3.Distance(hair1, hair.GetChild(0).position) > 0.01f, "the hair moves");
			// The frozen plait, b2 renamed, keeps its rest rotation while the rest of the hair
			// moves.
			Assert.True(Quaternion.Angle(Quaternion.identity, hair.Find("b1/hairPlait_L").localRotation) < 0.01f, "the plait stays");
		}

		[Fact]
		public void BoneInspectorDisablesTheGroupsItsTogglesTurnOff()
		{
			var bone = Build.Chain(Vector3.zero, Quaternion.identity, 1, 0.2f, Vector3.up).gameObject.AddComponent<PhysicalBone>();
			bone.Initialize();
			// With smoothTweening off, the fields under it draw disabled; with rotationLimit on,
			// maxRotationAngle draws enabled.
			bone.smoothTweening = false;
			bone.rotationLimit = true;
			var editor = Editor.CreateEditor(bone);
			Assert.IsType<PhysicalBoneInspector>(editor);
			var list = editor.serializedObject.FindProperty("boneAttribute");
			list.isExpanded = true;
			// The list and its first element are expanded so the per-bone fields are drawn,
			// indented two spaces per level.
			list.GetArrayElementAtIndex(0).isExpanded = true;
			editor.OnInspectorGUI();

			var drawn = EditorGUILayout.drawn;
			Assert.Contains("  highStiffnessTweenFix [disabled]", drawn);
			Assert.Contains("  maxRotationAngle", drawn);
			Assert.Contains("  b0", drawn);
			Assert.Contains("    velocityScale [disabled]", drawn);
			// freezed appears once, under b0's element.
			Assert.Single(drawn, s => s.Trim() == "freezed");
			Assert.Equal("localColliders", drawn[drawn.Count - 1]);
		}

		[Fact]
		public void WindZoneInspectorShowsOwnSettingsOnlyWithoutAUnityWindZone()
		{
			var zone = new GameObject("wind").AddComponent<PhysicalBoneWindZone>();
			var editor = Editor.CreateEditor(zone);
			editor.OnInspectorGUI();
			// useUnityWindZone starts on, so only that toggle is drawn.
			Assert.Equal(new[] { "useUnityWindZone" }, EditorGUILayout.drawn);

			zone.useUnityWindZone = false;
			zone.windMode = WindZoneMode.Spherical;
			EditorGUILayout.drawn.Clear();
			editor.OnInspectorGUI();
			// Spherical mode adds radius to the zone's own settings; directional mode leaves it
			// out.
			Assert.Equal(new[] { "useUnityWindZone", "windMode", "radius", "windMain", "windTurbulence", "windPulseFrequency", "windPulseMagnitude" }, EditorGUILayout.drawn);

			zone.windMode = WindZoneMode.Directional;
			EditorGUILayout.drawn.Clear();
			editor.OnInspectorGUI();
			Assert.DoesNotContain("radius", EditorGUILayout.drawn);
		}

		[Fact]
		public void BodyControllerMovesAndTurnsOnAxisInput()
		{
			var body = new GameObject("body");
			var animator = body.AddComponent<Animator>();
			body.AddComponent<Rigidbody>().useGravity = false;
			var windObj = new GameObject("windObj").transform;
			body.AddComponent<BodyController>().windObj = windObj;
			// After 60 frames with full right input the body faces yaw 90 and is more than 3 along
			// x, windObj sits on it, Speed is 1 and gravity is back on.
			Input.SetAxis("Horizontal", 1);
			Build.Frames(60);

			Assert.Equal(90, body.transform.eulerAngles.y, 1);
			Assert.True(body.transform.position.x > 3, $"moved to {body.transform.position}");
			Build.Near(body.transform.position, windObj.position, 0.001f);
			Assert.Equal(1f, animator.GetFloat("Speed"));
			Assert.True(body.GetComponent<Rigidbody>().useGravity);
		}

		[Fact]
		public void Demo02CameraFollowsFromBehindAndLooksAtTheTarget()
		{
			var target = new GameObject("target").transform;
			target.position = new Vector3(3, 0, 10);
			var cam = new GameObject("camera").AddComponent<Demo02Camera>();
			cam.follow = target;
			// 400 frames of 0.02 give 8 seconds to settle at (3, 2, 5), 2 above and 5 behind the
			// target, looking at a point 1.3 above it.
			Engine.Run(400, 0.02f);
			Build.Near(new Vector3(3, 2, 5), cam.transform.position, 0.01f);
			Build.Near((new Vector3(3, 1.3f, 10) - cam.transform.position).normalized, cam.transform.forward, 0.001f);
		}

		[Fact]
		public void BearControlDragsTheBearAndFlingsItUntilItHitsSomething()
		{
			MainCamera();
			var bear = new GameObject("bear");
			bear.AddComponent<Rigidbody>();
			var control = bear.AddComponent<BearControl>();
			control.bearCollider = bear.AddComponent<CapsuleCollider>();
			control.planeCollider = Ground();
			Input.mousePosition = ScreenCentre;
			Input.SetMouseButton(0, true);
			// After two frames with the button held, the bear is picked up: gravity off and the
			// bear at the origin.
			Build.Frames(2);
			Assert.False(bear.GetComponent<Rigidbody>().useGravity);
			Build.Near(Vector3.zero, bear.transform.position, 0.001f);

			// Moving the cursor 40 pixels right drags the bear along +x on the ground.
			Input.mousePosition = ScreenCentre + new Vector3(40, 0, 0);
			Build.Frames(1);
			var dragged = bear.transform.position;
			Assert.True(dragged.x > 0.1f, $"dragged to {dragged}");

			Input.mousePosition = ScreenCentre + new Vector3(80, 0, 0);
			// Releasing after an 80-pixel move flings the bear: the release frame and three more
			// each add the same step, so it ends at dragged + 4 × step.
			Input.SetMouseButton(0, false);
			Build.Frames(1);
			var step = bear.transform.position - dragged;
			Build.Frames(3);
			Build.Near(dragged + step * 4, bear.transform.position, 0.001f);

			// A collision stops the bear, and later frames leave it where it was hit.
			bear.SendMessage("OnCollisionEnter", new Collision(control.planeCollider));
			var hit = bear.transform.position;
			Build.Frames(3);
			Build.Near(hit, bear.transform.position, 0.001f);
		}

		[Fact]
		public void RopeControllerDragsTheRopeEndAndAttachPinsTheBearToIt()
		{
			MainCamera();
			var ropeEnd = new GameObject("ropeEnd");
			var rope = ropeEnd.AddComponent<RopeController>();
			rope.ropeCollider = ropeEnd.AddComponent<SphereCollider>();
			rope.planeCollider = Ground();
			var bear = new GameObject("bear").transform;
			var attach = new GameObject("attach").AddComponent<Attach>();
			attach.ropeEnd = ropeEnd.transform;
			attach.bear = bear;
			attach.offset = new Vector3(0, -1, 0);
			// Even with the cursor 10 pixels off centre, the press frame leaves the rope end at
			// the origin.
			Input.mousePosition = ScreenCentre + new Vector3(10, 0, 0);
			Input.SetMouseButton(0, true);
			Build.Frames(1);
			Build.Near(Vector3.zero, ropeEnd.transform.position, 0.001f);

			// Moving the cursor 100 pixels up pushes the rope end along +z with y held at 0, and
			// Attach keeps the bear at the offset below it.
			Input.mousePosition = ScreenCentre + new Vector3(0, 100, 0);
			Build.Frames(1);
			Assert.True(ropeEnd.transform.position.z > 0.5f, $"dragged to {ropeEnd.transform.position}");
			Assert.Equal(0, ropeEnd.transform.position.y, 3);
			Build.Near(ropeEnd.transform.position + attach.offset, bear.position, 0.001f);

			// After release, moving the cursor no longer moves the rope end.
			Input.SetMouseButton(0, false);
			Build.Frames(1);
			var released = ropeEnd.transform.position;
			Input.mousePosition = ScreenCentre;
			Build.Frames(1);
			Build.Near(released, ropeEnd.transform.position, 0.001f);
		}
	}
}
