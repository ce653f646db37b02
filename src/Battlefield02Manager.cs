/*
 * Stores 12 as sceneToOpen at Awake; SceneChange calls SceneTransition without delay.
 */
using UnityEngine;
public class Battlefield02Manager : LevelManager_Base {

    protected override void Awake()
    {
        GameManager.instance.sceneToOpen = 12;
        base.Awake();

    }
    public void SceneChange()
    {
        
        SceneTransition();
    }
}
