using UnityEngine;
using System.Collections;

public class BattlefieldOpeningMove : MonoBehaviour
{
	private SmartUtilities smartS;
	private PlayerControl playerS;

	private GameObject playerController;

	public GameObject rainRight;
	public GameObject rainRippleRight;

	void Awake()
	{
		smartS = GetComponent<SmartUtilities>();
		playerS = GetComponent<PlayerControl>();
		playerController = GameObject.FindWithTag("PlayerController");
	}

	//call on splash screen fade in
	public void SceneStart()
	{
		playerS.maxPos.x = 30;
		// The controller stays off through the scripted opening. MineExplosion turns it back on.
		playerController.SetActive(false);
	}

	//call from splash swipe fade out
	public void OpeningMove()
	{
		//invisible wall is located at x = 30
		//just to make sure the player goes all the way to the right
		playerS.maxPos.x = 30;

		if (playerController.activeSelf)
		playerController.SetActive(false);

		//start moving the player (walk left)
		Invoke("StartMoving", 66);

		//player has a bad feeling
		StartCoroutine("BadFeeling");
	}
	IEnumerator BadFeeling()
	{
		// Dialogue 3 comes 24 s in, well before the walk at 66 s.
		yield return new WaitForSeconds(24);
		smartS.MasterInitiateDialogue(3);
	}

	public void StartMoving()
	{
		playerS.WalkLeft();
	}

	//call at mine explosion animation; 3rd ground
	public void MineExplosion()
	{
		playerS.Idle();
		playerController.SetActive(true);

		// After the explosion x is limited to -6..6. The limit only applies when playerClamp is
		// set.
		playerS.maxPos.x = 6;
		playerS.minPos.x = -6;

		rainRight.SetActive(false);
		rainRippleRight.SetActive(false);

		this.enabled = false;
	}

	/// <summary>
	/// Sets the same bounds and snaps x to 0, but does not idle the player or turn the controller
	/// on.
	/// </summary>
	public void MineHasExploded()
	{
		transform.position = new Vector2(0, transform.position.y);

		playerS.maxPos.x = 6;
		playerS.minPos.x = -6;

		rainRight.SetActive(false);
		rainRippleRight.SetActive(false);

		this.enabled = false;
	}
}
