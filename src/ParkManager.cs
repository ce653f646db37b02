/*
 * Stores 14 as sceneToOpen at Awake; SceneChange calls SceneTransition without delay.
 */
using UnityEngine;

public class ParkManager : LevelManager_Base {
    protected override void Awake()
    {
        GameManager.instance.sceneToOpen = 14;
        base.Awake();

    }
    public void SceneChange()
    {

        SceneTransition();


    }

   
}
