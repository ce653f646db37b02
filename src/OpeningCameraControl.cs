using UnityEngine;
using System.Collections;

/// <summary>
/// Pans the camera from a fixed start point to camTarget at 0.8 units per second, then cuts through
/// a fade to the origin with a gray background. It then saves the opening checkpoint and fires
/// event callback 0. The coroutine sets move, FixedUpdate steps the camera while it is set, and the
/// coroutine clears it once the target is reached.
/// </summary>
public class OpeningCameraControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    Camera mainCam;

    public Transform camTarget;

    float speed;

    public bool move;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        mainCam = Camera.main;
        // The sky-blue background is used only during the pan; later steps switch it to gray.
        mainCam.backgroundColor = new Color32(192, 237, 255, 0);
        speed = 0.8f;
    }

    public void StartCameraMove()
    {
        Camera.main.transform.position = new Vector3(-11f, -19.7f, -10f);
        StartCoroutine("OpeningSequence");
    }

    IEnumerator OpeningSequence()
    {
        move = true;
        // MoveTowards lands exactly on the target, so this equality test ends the loop. A 20-unit
        // distance would take 25 s at this speed.
        while (mainCam.transform.position != camTarget.position)
        {
            yield return null;
        }
        move = false;
        smartS.MasterFadeOut();
        yield return new WaitForSeconds(2f);
        mainCam.transform.position = new Vector3(0f, 0f, -10f);
        mainCam.backgroundColor = new Color32(128, 120, 120, 255);
        smartS.MasterActivateObject(0);
        smartS.MasterFadeIn();
        // A realtime wait is unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(3f);
        saveS.SaveCheckPoint(CheckPoints.HSPOpeningDone);
        smartS.MasterEventCallBack(0);
        OpeningSceneIsDone();
    }

    /// <summary>
    /// The shared end state, reached at the end of the sequence or called alone to skip it.
    /// </summary>
    public void OpeningSceneIsDone()
    {
        mainCam.backgroundColor = new Color32(128, 120, 120, 255);
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (move)
        {
            float step = speed * Time.deltaTime;
            mainCam.transform.position = Vector3.MoveTowards(mainCam.transform.position, camTarget.position, step);
        }
    }
}
