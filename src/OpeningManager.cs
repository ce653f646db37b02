/*
 * Stores 3 as sceneToOpen at Awake; SceneChange calls SceneTransition at once, with no wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class OpeningManager : LevelManager_Base {

    protected override void Awake()
    {
        GameManager.instance.sceneToOpen = 3;
        base.Awake();

    }

    public void SceneChange()
    {
        SceneTransition();


    }
}
