#if UNITY_EDITOR
using UnityEngine;
using UnityEditor;

namespace MelroNex {
[CustomEditor(typeof(PhysicalBone))]
public class PhysicalBoneInspector : Editor {

	public override void OnInspectorGUI() {
		serializedObject.Update();
		EditorGUILayout.PropertyField(serializedObject.FindProperty("boneAxis"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("globalVelocityScale"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("gravity"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("mass"));
		SerializedProperty stv = serializedObject.FindProperty("smoothTweening");
		EditorGUILayout.PropertyField(stv);

		EditorGUI.BeginDisabledGroup(!stv.boolValue);
		EditorGUI.indentLevel++;

		SerializedProperty htf = serializedObject.FindProperty("highStiffnessTweenFix");
		EditorGUILayout.PropertyField(htf);

		EditorGUI.indentLevel--;
		EditorGUI.EndDisabledGroup();

		EditorGUILayout.PropertyField(serializedObject.FindProperty("energyDecay"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("stiffness"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("airFriction"));

		EditorGUILayout.PropertyField(serializedObject.FindProperty("radius"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("radiusScale"));

		SerializedProperty rotLimit = serializedObject.FindProperty("rotationLimit");
		EditorGUILayout.PropertyField(rotLimit);

		EditorGUI.BeginDisabledGroup(!rotLimit.boolValue);
		EditorGUI.indentLevel++;
		EditorGUILayout.PropertyField(serializedObject.FindProperty("rotationAxis"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("maxRotationAngle"));
		EditorGUI.indentLevel--;
		EditorGUI.EndDisabledGroup();

		DrawAttributeList(serializedObject.FindProperty("boneAttribute"), serializedObject.FindProperty("boneTransform"));

		EditorGUILayout.PropertyField(serializedObject.FindProperty("selfCollision"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("useGlobalColliders"));
		EditorGUILayout.PropertyField(serializedObject.FindProperty("colliderFriction"));

		EditorGUILayout.PropertyField(serializedObject.FindProperty("localColliders"), true);

		serializedObject.ApplyModifiedProperties();
	}

	private void DrawAttributeList(SerializedProperty alist, SerializedProperty tlist) {
		EditorGUILayout.PropertyField(alist);
		if (alist.isExpanded) {
		EditorGUI.indentLevel++;
			for (int i=0; i<alist.arraySize; i++) {
				SerializedProperty t = tlist.GetArrayElementAtIndex(i);
				if (t.objectReferenceValue != null) {
					Transform tf = t.objectReferenceValue as Transform;
					SerializedProperty a = alist.GetArrayElementAtIndex(i);
					// 绘制骨骼属性
					EditorGUILayout.PropertyField(a, new GUIContent(tf.name));
					if (a.isExpanded) {
						EditorGUILayout.PropertyField(a.FindPropertyRelative("freezed"));

						SerializedProperty uivc = a.FindPropertyRelative("useIndividualVelocityScale");
						EditorGUILayout.PropertyField(uivc);
						EditorGUI.BeginDisabledGroup(!uivc.boolValue);
						EditorGUI.indentLevel++;
						EditorGUILayout.PropertyField(a.FindPropertyRelative("velocityScale"));
						EditorGUI.indentLevel--;
						EditorGUI.EndDisabledGroup();

						SerializedProperty uir = a.FindPropertyRelative("useIndividualRadius");
						EditorGUILayout.PropertyField(uir);
						EditorGUI.BeginDisabledGroup(!uir.boolValue);
						EditorGUI.indentLevel++;
						EditorGUILayout.PropertyField(a.FindPropertyRelative("radius"));
						EditorGUI.indentLevel--;
						EditorGUI.EndDisabledGroup();

						SerializedProperty uia = a.FindPropertyRelative("useIndividualAttribute");
						EditorGUILayout.PropertyField(uia);
						EditorGUI.BeginDisabledGroup(!uia.boolValue);
						EditorGUI.indentLevel++;
						EditorGUILayout.PropertyField(a.FindPropertyRelative("mass"));
						EditorGUILayout.PropertyField(a.FindPropertyRelative("stiffness"));
						EditorGUILayout.PropertyField(a.FindPropertyRelative("airFriction"));
						EditorGUI.indentLevel--;
						EditorGUI.EndDisabledGroup();

						SerializedProperty rotLimit = a.FindPropertyRelative("rotationLimit");
						EditorGUILayout.PropertyField(rotLimit);
						EditorGUI.BeginDisabledGroup(!rotLimit.boolValue);
						EditorGUI.indentLevel++;
						EditorGUILayout.PropertyField(a.FindPropertyRelative("rotationAxis"));
						EditorGUILayout.PropertyField(a.FindPropertyRelative("maxRotationAngle"));
						EditorGUI.indentLevel--;
						EditorGUI.EndDisabledGroup();
					}
				}
			}
		EditorGUI.indentLevel--;
		}
	}
}
}
#endif
