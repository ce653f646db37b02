/*
 * Stores 5 as sceneToOpen at Awake; SceneChange starts a coroutine that calls SceneTransition
 * after a one-second wait.
 */
using UnityEngine;
using System.Collections;
public class Babyroom01Manager : LevelManager_Base
{

    protected override void Awake()
    {
        GameManager.instance.sceneToOpen = 5;
        base.Awake();

    }

    public void SceneChange()
    {

        StartCoroutine("ChangeScene");
        
    }


    IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(1.0f);
        SceneTransition();
    }
}
