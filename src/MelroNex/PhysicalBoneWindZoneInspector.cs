#if UNITY_EDITOR
using UnityEditor;
using UnityEngine;

namespace MelroNex
{
	[CustomEditor(typeof(PhysicalBoneWindZone))]
	public class PhysicalBoneWindZoneInspector : Editor
	{

		override public void OnInspectorGUI ()
		{
			this.serializedObject.Update ();
			SerializedProperty useUnityWindZone = this.serializedObject.FindProperty ("useUnityWindZone");
			EditorGUILayout.PropertyField (useUnityWindZone);
			if (!useUnityWindZone.boolValue) {
				SerializedProperty mode = this.serializedObject.FindProperty ("windMode");
				EditorGUILayout.PropertyField (mode);
				if (mode.enumValueIndex == 1)
					EditorGUILayout.PropertyField (this.serializedObject.FindProperty ("radius"));
				EditorGUILayout.PropertyField (this.serializedObject.FindProperty ("windMain"));
				EditorGUILayout.PropertyField (this.serializedObject.FindProperty ("windTurbulence"));
				EditorGUILayout.PropertyField (this.serializedObject.FindProperty ("windPulseFrequency"));
				EditorGUILayout.PropertyField (this.serializedObject.FindProperty ("windPulseMagnitude"));
			}
			this.serializedObject.ApplyModifiedProperties ();
		}

	}
}
#endif
