// Stand-in for the game engine's editor: inspectors, serialized properties over fields, layout recording, assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
	[AttributeUsage(AttributeTargets.Class)]
	public class CustomEditor : Attribute
	{
		public readonly Type inspectedType;

		public CustomEditor(Type inspectedType) { this.inspectedType = inspectedType; }
	}

	public class Editor
	{
		SerializedObject serialized;

		public Object target;

		public SerializedObject serializedObject => serialized ?? (serialized = new SerializedObject(target));

		public virtual void OnInspectorGUI() { }

		/// <summary>An instance of the loaded editor class marked [CustomEditor] for the target's type.</summary>
		public static Editor CreateEditor(Object target)
		{
			var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.FirstOrDefault(t => typeof(Editor).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(CustomEditor), false).Cast<CustomEditor>().Any(c => c.inspectedType == target.GetType()));
			var editor = type == null ? new Editor() : (Editor)Activator.CreateInstance(type);
			editor.target = target;
			return editor;
		}
	}

	/// <summary>The target's fields, public or [SerializeField], read live by reflection.</summary>
	public class SerializedObject
	{
		internal readonly HashSet<string> expanded = new HashSet<string>();

		public readonly Object targetObject;

		public SerializedObject(Object target) { targetObject = target; }

		public SerializedProperty FindProperty(string propertyPath) => SerializedProperty.Field(this, "", () => targetObject, propertyPath);

		/// <summary>Nothing to refresh: the properties read the target's fields when asked.</summary>
		public void Update() { }

		public bool ApplyModifiedProperties() => false;
	}

	public class SerializedProperty
	{
		readonly SerializedObject owner;
		readonly Func<object> get;

		public readonly string name;
		public readonly string propertyPath;

		SerializedProperty(SerializedObject owner, string name, string path, Func<object> get)
		{
			this.owner = owner; this.name = name; propertyPath = path; this.get = get;
		}

		internal static SerializedProperty Field(SerializedObject owner, string prefix, Func<object> parent, string name)
		{
			var value = parent();
			var f = value == null ? null : Engine.Fields(value.GetType())
				.FirstOrDefault(x => x.Name == name && (x.IsPublic || x.IsDefined(typeof(SerializeField), false)) && !x.IsInitOnly);
			return f == null ? null : new SerializedProperty(owner, name, prefix + name, () => f.GetValue(parent()));
		}

		public bool boolValue => (bool)get();
		public int enumValueIndex => Array.IndexOf(Enum.GetValues(get().GetType()), get());
		public Object objectReferenceValue => get() as Object;
		public int arraySize => (get() as ICollection)?.Count ?? 0;

		public bool isExpanded
		{
			get => owner.expanded.Contains(propertyPath);
			set { if (value) owner.expanded.Add(propertyPath); else owner.expanded.Remove(propertyPath); }
		}

		public SerializedProperty GetArrayElementAtIndex(int index) =>
			new SerializedProperty(owner, "data", $"{propertyPath}.Array.data[{index}]", () => ((IList)get())[index]);

		public SerializedProperty FindPropertyRelative(string relativePath) => Field(owner, propertyPath + ".", get, relativePath);
	}

	/// <summary>Draws nothing: each field is written to drawn as its indent (two spaces a level),
	/// its label or name, and " [disabled]" inside a disabled group.</summary>
	public static class EditorGUILayout
	{
		public static readonly List<string> drawn = new List<string>();

		public static bool PropertyField(SerializedProperty property, bool includeChildren = false) => PropertyField(property, null, includeChildren);

		public static bool PropertyField(SerializedProperty property, GUIContent label, bool includeChildren = false)
		{
			if (property == null) throw new ArgumentNullException(nameof(property));
			drawn.Add(new string(' ', 2 * EditorGUI.indentLevel) + (label?.text ?? property.name) + (EditorGUI.disabled ? " [disabled]" : ""));
			return property.isExpanded;
		}
	}

	public static class EditorGUI
	{
		internal static readonly Stack<bool> groups = new Stack<bool>();

		public static int indentLevel;

		internal static bool disabled => groups.Contains(true);

		public static void BeginDisabledGroup(bool disabled) => groups.Push(disabled);
		public static void EndDisabledGroup() => groups.Pop();
	}

	public static class AssetDatabase
	{
		/// <summary>A blank placeholder of the type asked for, named by its path.</summary>
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			var asset = (Object)Activator.CreateInstance(type);
			asset.name = assetPath;
			return asset;
		}
	}
}
