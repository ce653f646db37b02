/*
 * Polls the game manager's checkpoint list every frame from Start, then calls SceneTransition
 * three seconds after the first required checkpoint is recorded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
public class AdvanceManager : LevelManager_Base
{

    protected override void Awake()
    {
        GameManager.instance.sceneToOpen = 8;
        base.Awake();

    }
    // Use this for initialization
    void Start () {
        StartCoroutine("SceneChange");
    }

    IEnumerator SceneChange()
    {
        // Needs at least one entry in checkpointsToClear, and matches that entry by its string
        // form.
        while (!GameManager.instance.checkPoints.Contains(checkpointsToClear[0].ToString()))
        {

            yield return null;
        }

        yield return new WaitForSeconds(3.0f);
        SceneTransition();


    }
}
