using UnityEngine;
using System.Collections;

public class ForestManager : LevelManager_Base
{
	private SmartUtilities smartS;

	protected override void Awake()
	{
		smartS = GetComponent<SmartUtilities>();
		// Read by LoadingSceneManager to choose the next scene.
		GameManager.instance.sceneToOpen = 7;

		base.Awake();
	}

	void Start()
	{
		//units deer1, 2, 3, 4 are part of a puzzle
		//deer1 should return to deer2 once the puzzle is solved
		if (!GameManager.instance.checkPoints.Contains(checkpointsToClear[5].ToString()))
		StartCoroutine("Deer2Return");
	}
	IEnumerator Deer2Return()
	{
		// Polls every frame until checkpoints 0 to 3 are all saved.
		while (!GameManager.instance.checkPoints.Contains(checkpointsToClear[0].ToString()) ||
			!GameManager.instance.checkPoints.Contains(checkpointsToClear[1].ToString()) ||
			!GameManager.instance.checkPoints.Contains(checkpointsToClear[2].ToString()) ||
			!GameManager.instance.checkPoints.Contains(checkpointsToClear[3].ToString()))
		yield return null;

		//activate deer1 gameobject
		smartS.MasterActivateObject(0);

		//send deer1 back to deer2
		smartS.MasterEventCallBack(0);
	}

	public void SceneChange()
	{
		SceneTransition();
	}
}
