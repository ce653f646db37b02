/*
 * Stores 10 as sceneToOpen, then from Start polls each frame until three required checkpoints are
 * all recorded, and calls SceneTransition one second later.
 */
using UnityEngine;
using System.Collections;
public class Battlefield01Manager : LevelManager_Base {
    protected override void Awake()
    {
        GameManager.instance.sceneToOpen = 10;
        base.Awake();


    }
    // Use this for initialization
    void Start () {
        StartCoroutine("ChangeScene");
    }
    IEnumerator ChangeScene()
    {
        // Keeps looping while any of the first three entries is missing, so checkpointsToClear
        // needs at least three entries.
        while (!GameManager.instance.checkPoints.Contains(checkpointsToClear[0].ToString()) ||
            !GameManager.instance.checkPoints.Contains(checkpointsToClear[1].ToString()) ||
            !GameManager.instance.checkPoints.Contains(checkpointsToClear[2].ToString()))
        {
            yield return null;

        }

       
        yield return new WaitForSeconds(1.0f);
        SceneTransition();


    }
}
