/*
 * Stores 8 as sceneToOpen at Awake; SceneChange calls SceneTransition immediately.
 */
using UnityEngine;

public class ArrivalManager : LevelManager_Base {

    protected override void Awake()
    {
        GameManager.instance.sceneToOpen = 6;
        base.Awake();



    }

    public void SceneChange()
    {
        SceneTransition();


    }
}
