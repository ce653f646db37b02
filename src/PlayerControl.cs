/*
 * Moves the player horizontally by setting Rigidbody2D velocity in FixedUpdate from the idle and
 * walk flags that Idle, WalkLeft and WalkRight set, and faces the sprite by the sign of
 * localScale.x. With playerClamp on, position is kept between minPos.x and maxPos.x while walking.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
	private Rigidbody2D rb2d;
	private Animator anim;

	public ParticleSystem[] pPortals;

	private bool idle;

	public float walkSpeed;

	public bool walkLeft;
	public bool walkRight;

	[Space(5)]
	[Space(5)]
	[Header("CLAMP PLAYER POSITION?")]
	public bool playerClamp;
	public Vector2 minPos;
	public Vector2 maxPos;

	void Awake()
	{
		rb2d = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
	}

	void Start()
	{
		// Start overrides any walkSpeed set in the Inspector.
		walkSpeed = 3.5f;

		StartParticles();
	}

	public void Idle()
	{
		anim.SetBool("walk", false);

		idle = true;

		walkLeft = false;
		walkRight = false;
	}

	public void WalkLeft()
	{
		idle = false;

		walkLeft = true;
		walkRight = false;

		anim.SetBool("walk", true);

		// A negative x scale faces left; a positive one is flipped and a negative one is kept.
		if (transform.localScale.x > 0)
		transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);

		else
		transform.localScale = new Vector2(transform.localScale.x, transform.localScale.y);
	}

	public void WalkRight()
	{
		idle = false;

		walkLeft = false;
		walkRight = true;

		anim.SetBool("walk", true);

		transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x), transform.localScale.y);
	}

	public void StartParticles()
	{
		pPortals[1].Play();
	}
	public void IdleParticles()
	{
		pPortals[0].Play();
		pPortals[0].Play();
	}
	public void WalkParticles()
	{
		pPortals[2].Play();
	}

	void FixedUpdate()
	{
		if (idle)
		rb2d.velocity = new Vector2(0, 0);

		if (walkLeft)
		{
			rb2d.velocity = new Vector2(-walkSpeed, 0);

			// Clamping happens only while a walk flag is set, so an idle player is not pulled back
			// inside the range.
			if (playerClamp)
			transform.position = new Vector2(Mathf.Clamp(transform.position.x, minPos.x, maxPos.x), transform.position.y);
		}

		if (walkRight)
		{
			rb2d.velocity = new Vector2(walkSpeed, 0);

			if (playerClamp)
			transform.position = new Vector2(Mathf.Clamp(transform.position.x, minPos.x, maxPos.x), transform.position.y);
		}
	}
}
