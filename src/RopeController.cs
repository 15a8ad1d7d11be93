/*
 * Once a left-button press lands on the rope collider, drags this object with the mouse. Each
 * frame it moves by the change in the mouse ray's hit point on the plane, until the button is
 * released.
 */
using UnityEngine;

public class RopeController : MonoBehaviour {
	public SphereCollider ropeCollider;
	public Collider planeCollider;

	private Ray mouseRay;
	
	private bool dragging = false;
	
	private Vector3 pos = Vector3.zero;
	private Vector3 prevPos = Vector3.zero;
	void Start () 
	{
		
	}
	

	void Update () 
	{
		
		Ray mouseRay = Camera.main.ScreenPointToRay( Input.mousePosition );
		this.mouseRay = mouseRay;
		
		RaycastHit hit;
		
		if( Input.GetMouseButton(0) )
		{
			if( ropeCollider.Raycast( mouseRay, out hit, 100 ) )
			{
				dragging = true;
			}
		}
		

		if (Input.GetMouseButtonUp (0)) {
			dragging = false;
			prevPos = Vector3.zero;
			pos = Vector3.zero;
		}
		
		if( dragging )
		{
			if( planeCollider.Raycast( mouseRay, out hit, 100 ) )
			{
				prevPos = pos;
				pos = hit.point;
				// The zero check skips the first hit after a grab, since release reset prevPos, so
				// the object does not jump to the cursor.
				if( prevPos != Vector3.zero )
					transform.position += pos - prevPos;
			}
			
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine( Camera.main.transform.position, pos );
	}
}
