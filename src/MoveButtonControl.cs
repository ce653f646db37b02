/*
 * Forwards on-screen button presses to the player's walk methods; a release only idles the player
 * if the other direction is not walking.
 */
using UnityEngine;

public class MoveButtonControl : MonoBehaviour
{
	private PlayerControl pControlS;

	void Awake()
	{
		pControlS = GameObject.FindWithTag("Player").GetComponent<PlayerControl>();
	}

	public void MoveLeft()
	{
		pControlS.WalkLeft();
	}
	public void MoveRight()
	{
		pControlS.WalkRight();
	}

	public void StopMovingLeft()
	{
		if (!pControlS.walkRight)
		pControlS.Idle();
	}
	public void StopMovingRight()
	{
		if (!pControlS.walkLeft)
		pControlS.Idle();
	}
}
