/*
 * Moves an animated character from input and carries a wind object along with it. Jump and the
 * number keys set Animator parameters, and Action is cleared once the current state has the
 * spActions tag. Q and E spin the wind object, and the movement axes drive speed, facing and
 * position.
 */
using UnityEngine;

public class BodyController : MonoBehaviour
{

	public float MoveSpeed = 5f;
    public Transform windObj;
	
	Animator animator;
	Vector3 velocity;
    Rigidbody rig;

	void Start ()
	{
		
		animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
	}
	
	void Update ()
	{
		if( animator == null )
			return;
		
		if( Input.GetButton( "Jump" ) )
			animator.SetBool( "Jump", true );
		else
			animator.SetBool( "Jump", false );

        if ( Input.GetKeyDown(KeyCode.Alpha1))
        {
            animator.SetInteger("Action", 1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            animator.SetInteger("Action", 2);
        }

        if (Input.GetKey(KeyCode.Q))
        {
            windObj.Rotate(Vector3.up, 1f);
        }
        if (Input.GetKey(KeyCode.E))
        {
            windObj.Rotate(Vector3.up, -1f);
        }


        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("spActions"))
        {
            animator.SetInteger("Action", 0);
        }

        float H = Input.GetAxis("Horizontal");
		float V = Input.GetAxis ("Vertical");
		// Caps the combined axis length at 1; for example, H 1 and V 1 give about 1.41, which
		// becomes 1.
		float magnitude = Mathf.Sqrt( H * H + V * V );
		if( magnitude > 1 )
			magnitude = 1;
		animator.SetFloat( "Speed", magnitude );
		
		if( magnitude > 0.1f )
		{
            rig.useGravity = true;

			velocity = new Vector3 (0, 0, magnitude);
			
			// The heading comes from Atan of H over V, and 180 is subtracted when V is below zero.
			// For example, H 0 and V -1 give 0, then -180, which faces backward. With V at 0, the
			// division is infinite and gives plus or minus 90.
			float rad = Mathf.Atan( H / V );
			float degree = rad * Mathf.Rad2Deg;
			
			if( V < 0 )
				degree -= 180f;

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(0, degree, 0)), Time.deltaTime * 10f);
			
			velocity = transform.TransformDirection(velocity);
			
			velocity *= MoveSpeed * Time.deltaTime;
			transform.position += velocity;
            windObj.position += velocity;
        }
	}

	public void ButtonDown()
	{
		Application.LoadLevel(0);
	}
}
