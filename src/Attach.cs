/*
 * Pins bear to ropeEnd plus offset after each frame's movement.
 */
using UnityEngine;

public class Attach : MonoBehaviour
{

	public Transform ropeEnd;
	public Transform bear;
	public Vector3 offset;

	void LateUpdate()
	{
		bear.position = ropeEnd.position + offset;
	}
}
