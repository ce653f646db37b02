/*
 * Sets next scene index 13; SceneChange starts the shared transition.
 */
using UnityEngine;

public class ReconcileManager : LevelManager_Base
{
	protected override void Awake()
	{
		GameManager.instance.sceneToOpen = 13;
		base.Awake();
	}

	public void SceneChange()
	{
		SceneTransition();
	}
}
