/*
 * Stores 11 as sceneToOpen at Awake; SceneChange calls SceneTransition without delay.
 */
using UnityEngine;

public class Babyroom02Manager : LevelManager_Base {
    protected override void Awake()
    {
        GameManager.instance.sceneToOpen = 11;
        base.Awake();

    }

    public void SceneChange()
    {
        
        SceneTransition();
    }
}
