/*
 * Sets sceneToOpen from the sceneIndex entry of systemInfo in Start, not Awake; SceneChange calls
 * SceneTransition.
 */
using UnityEngine;
public class StartScreenManager : LevelManager_Base
{
    private void Start()
    {
        GameManager.instance.sceneToOpen = GameManager.instance.systemInfo["sceneIndex"];
    }
    public void SceneChange()
    {
        SceneTransition();
        

    }

}
