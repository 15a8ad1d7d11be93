// Does the engine's part for the hair demo: makes the tagged objects DynamicalSetup looks for,
// adds DynamicalSetup, runs frames and prints where the hair bones are.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		int seconds = args.Length > 0 ? int.Parse(args[0]) : 6;
		var bones = new List<Transform>();

		// HairTest: a strand sticking out sideways, each bone 0.2 along its parent's Y axis,
		// with a braid (hairPlait_L) branching off its root.
		var hair = new GameObject("HairTest") { tag = "HairTest" };
		hair.transform.position = new Vector3(0, 2, 0);
		hair.transform.rotation = Quaternion.Euler(0, 0, -90);
		bones.Add(hair.transform);
		foreach (var name in new[] { "hair1", "hair2", "hair3", "hairEnd", "hairPlait_L", "plaitEnd" })
		{
			var bone = new GameObject(name).transform;
			bone.SetParent(name == "hairPlait_L" ? hair.transform : bones[bones.Count - 1], false);
			bone.localPosition = new Vector3(0, 0.2f, 0);
			if (name == "hairPlait_L") bone.localRotation = Quaternion.Euler(0, 0, 90);
			bones.Add(bone);
		}

		var sphere = new GameObject("Sphere") { tag = "Sphere" };
		sphere.transform.position = new Vector3(0.5f, 1.3f, 0);

		var wind = new GameObject("Wind") { tag = "Wind" };
		var zone = wind.AddComponent<WindZone>();
		zone.windMain = 0.05f;
		zone.windTurbulence = 0;

		new GameObject("Setup").AddComponent<DynamicalSetup>();

		const int fps = 60;
		for (int frame = 0; frame <= seconds * fps; frame++)
		{
			if (frame % (fps / 2) == 0)
			{
				Console.Write($"t={frame / (float)fps:F1}s");
				foreach (var b in bones) Console.Write($"  {b.name} {b.position}");
				Console.WriteLine();
			}
			Engine.Step(1f / fps);
		}
	}
}
