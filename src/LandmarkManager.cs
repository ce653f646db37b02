/*
 * Waits for the first configured checkpoint, pauses two seconds, plays dialogue 4, waits until it
 * finishes, then after another 1.5 seconds starts the shared scene transition.
 */
using UnityEngine;
using System.Collections;

public class LandmarkManager : LevelManager_Base
{
	private SmartUtilities smartS;

	protected override void Awake()
	{
		smartS = GetComponent<SmartUtilities>();
		GameManager.instance.sceneToOpen = 9;

		base.Awake();
	}

	void Start()
	{
		StartCoroutine("SceneChange");
	}
	IEnumerator SceneChange()
	{
		while (!GameManager.instance.checkPoints.Contains(checkpointsToClear[0].ToString()))
		yield return null;

		yield return new WaitForSeconds(2);
		smartS.MasterInitiateDialogue(4);

		while(GameManager.instance.dialogueActive)
		yield return null;

		yield return new WaitForSeconds(1.5f);

		SceneTransition();
	}

}
