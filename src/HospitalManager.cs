/*
 * Waits until the first two configured checkpoints are both recorded, saves the scene-change
 * checkpoint, plays dialogue 2 and waits for it to end, then starts the shared scene transition.
 */
using UnityEngine;
using System.Collections;

public class HospitalManager : LevelManager_Base
{
	private SmartUtilities smartS;
	private SmartSave saveS;

	protected override void Awake()
	{
		smartS = GetComponent<SmartUtilities>();
		saveS = GetComponent<SmartSave>();

		GameManager.instance.sceneToOpen = 4;

		base.Awake();
	}

	void Start()
	{
		StartCoroutine("SceneChange");
	}
	IEnumerator SceneChange()
	{
		// The loop yields one frame at a time while either checkpoint is missing, so both must be
		// present, in any order.
		while (!GameManager.instance.checkPoints.Contains(checkpointsToClear[0].ToString())
			|| !GameManager.instance.checkPoints.Contains(checkpointsToClear[1].ToString()))

		yield return null;

		saveS.SaveCheckPoint(CheckPoints.SceneChange);

		yield return new WaitForSeconds(2);
		smartS.MasterInitiateDialogue(2);

		while(GameManager.instance.dialogueActive)
		yield return null;

		yield return new WaitForSeconds(1);

		SceneTransition();
	}
}
