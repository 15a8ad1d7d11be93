/*
 * Lets the mouse drag a collider across a plane and fling it. Update starts a drag when the left
 * button is held over the bear collider, turning gravity off, and ends the drag on release.
 * FixedUpdate moves the bear to the mouse point while gravity is off and stores each step's
 * movement as v. After release it keeps adding v until a collision zeroes it.
 */
using UnityEngine;

public class BearControl : MonoBehaviour
{
	public CapsuleCollider bearCollider;
	public Collider planeCollider;
	public Collider terrianCollider;


	private Vector3 prevPos;
	private Vector3 v = Vector3.zero;
	private bool dragging = false;
	private float g = -5f;
	
	
	void Start ()
	{
		prevPos = bearCollider.transform.position;
	}
	
	void FixedUpdate ()
	{
		
		
			
		Ray mouseRay = Camera.main.ScreenPointToRay( Input.mousePosition );
		Rigidbody rigi = GetComponent<Rigidbody>();
		
		if( rigi.useGravity )
		{
			bearCollider.transform.position += v;
		}else{
			v = Vector3.zero;
			
			RaycastHit hit1;
			if( planeCollider.Raycast(mouseRay,out hit1, 100 ) )
			{
				Vector3 point = hit1.point;
				
				// Clamps the height from below; for example, a hit at y -0.2 becomes -0.04.
				point.y = point.y < -0.04f ? -0.04f : point.y;
				bearCollider.transform.position = point;
				v = bearCollider.transform.position - prevPos;
			}
		}
		prevPos = bearCollider.transform.position;
		
	}

	void Update()
	{
		
		Ray mouseRay = Camera.main.ScreenPointToRay( Input.mousePosition );
		Rigidbody rigi = GetComponent<Rigidbody>();

		if( Input.GetMouseButton(0) )
		{
			RaycastHit hit;
			if( bearCollider.Raycast( mouseRay, out hit, 100 ) )
			{
				dragging = true;
				
				rigi.useGravity = false;
				
			}
		}

		if (Input.GetMouseButtonUp (0)) {
			dragging = false;
			rigi.useGravity = true;
		}
	}
	
	
	public void ButtonDown()
	{
		Application.LoadLevel(0);
	}
	
	public void OnCollisionEnter( Collision other )
	{
		v = Vector3.zero;
		
	}

	public void OnCollisionStay( Collision other )
	{
		v = Vector3.zero;

	}
}
