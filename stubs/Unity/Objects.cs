// Stand-in for the game engine: objects, game objects, components, transforms, attributes, logging.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>A destroyed object compares equal to null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj)
		{
			// Destruction is immediate in this stub, and destroying a Transform is silently
			// ignored; Unity defers destruction to the end of the frame and refuses to destroy a
			// Transform with an error.
			if (obj is GameObject go) go.DestroyAll();
			else if (obj is Component c) { if (!(c is Transform)) c.gameObject?.RemoveComponent(c); }
			else if (obj != null) obj.destroyed = true;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = Instantiate(original);
			var tf = copy is GameObject go ? go.transform : ((Component)(Object)copy).transform;
			tf.position = position;
			tf.rotation = rotation;
			return copy;
		}

		/// <summary>Clones a game object (or a component's game object) with its children and
		/// components; references inside the clone to the original's parts point at the clone's.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = source.CloneTree(null, map);
			foreach (var copy in map.Values.OfType<Component>())
				foreach (var f in Engine.Fields(copy.GetType()))
					if (f.GetValue(copy) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(copy, mapped);
			clone.name = source.name + "(Clone)";
			clone.AwakeTree();
			return (T)map[original];
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.Scene.SelectMany(go => go.components).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeSelfValue = true;
		bool isAssetValue;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this, awoken = true });
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Stand-in only: an asset (a prefab) is kept out of the scene: its components get
		/// no Awake and no frames, and searches skip it; Instantiate makes scene copies of it.</summary>
		public bool isAsset
		{
			get => isAssetValue || (transform.parent != null && transform.parent.gameObject.isAsset);
			set { isAssetValue = value; if (value) Engine.objects.Remove(this); else if (!Engine.objects.Contains(this)) Engine.objects.Add(this); }
		}

		public void SetActive(bool value)
		{
			activeSelfValue = value;
			// Deactivating only clears the flag and calls nothing here, unlike Unity, which sends
			// OnDisable to the scripts of the deactivated objects.
			if (value) AwakeTree();
		}

		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && !isAsset) Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				found.AddRange(components.OfType<T>());
				for (int i = 0; i < transform.childCount; i++) found.AddRange(transform.GetChild(i).gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return found.ToArray();
		}

		/// <summary>Calls the named method, with the value if it takes one, on every script here.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.OfType<MonoBehaviour>().ToArray())
				if (!c.destroyed) Engine.Call(c, methodName, value);
		}

		/// <summary>
		/// A tag that is not in use gives null in this stub, unlike Unity, which throws a
		/// UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene.FirstOrDefault(go => go.tag == tag);
		public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(go => go.name == name);

		internal void RemoveComponent(Component c)
		{
			if (c.destroyed) return;
			c.destroyed = true;
			components.Remove(c);
			if (c.awoken) Engine.Call(c, "OnDestroy", null);
		}

		internal void DestroyAll()
		{
			if (destroyed) return;
			for (int i = transform.childCount - 1; i >= 0; i--) transform.GetChild(i).gameObject.DestroyAll();
			foreach (var c in components.Skip(1).ToArray()) RemoveComponent(c);
			transform.parent = null;
			destroyed = true;
			transform.destroyed = true;
			Engine.objects.Remove(this);
		}

		internal void AwakeTree()
		{
			if (!activeInHierarchy || isAsset) return;
			foreach (var c in components.ToArray()) if (!c.awoken) Engine.Awake(c);
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.AwakeTree();
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(name) { tag = tag, layer = layer, activeSelfValue = activeSelfValue };
			map[this] = go;
			map[transform] = go.transform;
			go.transform.SetParent(parent, false);
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			foreach (var c in components.Skip(1))
			{
				var copy = c.Copy();
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.CloneTree(go.transform, map);
			return go;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		GameObject owner;

		public GameObject gameObject { get => owner; internal set => owner = value; }
		public Transform transform => owner?.transform;
		public override string name { get => owner?.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
		public bool CompareTag(string t) => owner.tag == t;

		internal Component Copy()
		{
			// Every field is copied, private and unserialized ones too, and arrays and lists stay
			// shared with the original; Unity's Instantiate copies serialized fields only and
			// gives the clone its own arrays and lists.
			var c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain property in this stub: changing it calls neither OnEnable nor OnDisable, as
		/// Unity does.
		/// </summary>
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled => enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		Vector3 localPos, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Vector3? eulerHint;  // the local angles last set, read back as set (wrapped to 0..360)
		Transform parentTf;
		readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Quaternion localRotation { get => localRot; set { localRot = value; eulerHint = null; } }

		public Vector3 localEulerAngles
		{
			get => eulerHint.HasValue ? Mathf.Repeat360(eulerHint.Value) : localRot.eulerAngles;
			set { localRot = Quaternion.Euler(value); eulerHint = value; }
		}

		public Vector3 position
		{
			get => parentTf == null ? localPos : parentTf.TransformPoint(localPos);
			set => localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTf == null ? localRot : parentTf.rotation * localRot;
			set => localRotation = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;

		public Vector3 lossyScale => parentTf == null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl);

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Vector3 TransformPoint(Vector3 point)
		{
			var p = localPos + localRot * Vector3.Scale(localScl, point);
			return parentTf == null ? p : parentTf.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var p = (parentTf == null ? point : parentTf.InverseTransformPoint(point)) - localPos;
			p = Quaternion.Inverse(localRot) * p;
			return new Vector3(p.x / localScl.x, p.y / localScl.y, p.z / localScl.z);
		}

		public void Rotate(Vector3 axis, float angle) => localRotation = localRot * Quaternion.AngleAxis(angle, axis);

		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);

		public Transform parent { get => parentTf; set => SetParent(value, true); }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			parentTf?.children.Remove(this);
			parentTf = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>A child by name, or by a path of names joined with '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogException(Exception e) => Console.Error.WriteLine(e);
	}

	public static class Application
	{
		public static bool isPlaying = true;
		public static int targetFrameRate = -1;
		public static int loadedLevel;

		/// <summary>Scenes are not part of the stand-in: the index of the level asked for is kept.</summary>
		public static void LoadLevel(int index) => loadedLevel = index;
	}
}
