/*
 * Rigidbody platform controller. FixedUpdate tests for ground with a sphere at groundCheck against
 * the wahtIsGround layers. Only while grounded does it set horizontal velocity from the Horizontal
 * axis, keeping vertical speed and zeroing z. Update adds a jump force on Space whenever the last
 * physics check found ground.
 */
using UnityEngine;

public class PlatformCharacterController : MonoBehaviour
{
	public float maxSpeed = 10f;
	public float jumpForce = 700f;

	public Transform groundCheck;
	public float groundRadius = 0.4f;
	public LayerMask wahtIsGround;

	private bool facingRight = true;


	private Rigidbody thisRigidbody;
	private float move;
	private bool grounded;

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(groundCheck.position,groundRadius);
	}

	void Awake ()
	{
		thisRigidbody = GetComponent<Rigidbody>();
	}

	// Update is called once per frame
	void Update () 
	{
		if (grounded && Input.GetKeyDown(KeyCode.Space))
		{
			thisRigidbody.AddForce(Vector3.up * jumpForce);
		}
	}

	void FixedUpdate()
	{
		grounded = Physics.CheckSphere(groundCheck.position, groundRadius, wahtIsGround);

		// In the air, velocity is left alone, so the player keeps the momentum it had at takeoff.
		if (!grounded) return;

		move = Input.GetAxis("Horizontal");

		thisRigidbody.velocity =  new Vector3(move * maxSpeed, thisRigidbody.velocity.y, 0 );

		if (move > 0 && !facingRight)
		{
			Flip();
		}
		else if (move < 0 && facingRight)
		{
			Flip();
		}
	}

	void Flip()
	{
	}
}
