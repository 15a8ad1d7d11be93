// Stand-in for the game engine: animator, audio, camera, renderer, wind zone, gizmos, placeholder assets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Keeps its parameters; the current state's tag is set by the host (no state machine).</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public string stateTag = "";

		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(stateTag);
	}

	public struct AnimatorStateInfo
	{
		readonly string tag;

		public AnimatorStateInfo(string tag) { this.tag = tag; }

		public bool IsTag(string name) => tag == name;
	}

	/// <summary>Plays nothing: keeps the play state, volume and pitch.</summary>
	public class AudioSource : Behaviour
	{
		bool paused;

		public float volume = 1;
		public float pitch = 1;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
		public void Stop() { isPlaying = paused = false; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int pixelWidth = 800;
		public int pixelHeight = 600;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		/// <summary>The ray from the camera through a screen point (pixels from the bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float nx = position.x / pixelWidth * 2 - 1, ny = position.y / pixelHeight * 2 - 1;
			var local = new Vector3(nx * tan * pixelWidth / pixelHeight, ny * tan, 1);
			return new Ray(transform.position, transform.TransformDirection(local));
		}
	}

	/// <summary>Keeps the values set on it.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
	}

	public class Renderer : Component
	{
		Material instance;

		public Material material => instance ?? (instance = new Material());
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>A blank placeholder mesh.</summary>
	public class Mesh : Object
	{
	}

	public enum WindZoneMode { Directional, Spherical }

	public class WindZone : Component
	{
		public WindZoneMode mode = WindZoneMode.Directional;
		public float radius = 20;
		public float windMain = 1;
		public float windTurbulence = 1;
		public float windPulseMagnitude = 0.5f;
		public float windPulseFrequency = 0.01f;
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	/// <summary>Draws nothing: each call is written to drawn, one line each.</summary>
	public static class Gizmos
	{
		public static readonly List<string> drawn = new List<string>();

		public static Color color = Color.white;

		public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add($"WireSphere {color} {center} {radius:F3}");
		public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add($"Line {color} {from} {to}");
		public static void DrawWireMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) =>
			drawn.Add($"WireMesh {color} {mesh?.name} {position} {rotation} {scale}");
	}
}
