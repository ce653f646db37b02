using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the whole opening cutscene as one timed coroutine over three shots. In the first, one
/// character walks while group 0 fades out, in and out. In the second, the camera cuts to
/// camTarget01 and two other characters walk with a dialogue. In the third, the camera cuts to
/// camTarget02 for a final dialogue before event callback 0. FixedUpdate moves the walkers every
/// physics step from moveSpeed and moveSpeed2, which the coroutine sets.
/// </summary>
public class OpeningSceneManager : MonoBehaviour
{
    SmartUtilities smartS;
    Camera cam;

    public Transform camTarget01;
    public Transform camTarget02;

    public GameObject kyle01;
    public GameObject kyle01Rig;
    public GameObject kyle02;
    public GameObject kyle02Rig;
    public GameObject max;
    Animator kyle01Anim;
    Animator kyle02Anim;
    Animator maxAnim;

    public float moveSpeed;
    public float moveSpeed2;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        cam = Camera.main;
        kyle01Anim = kyle01Rig.GetComponent<Animator>();
        kyle02Anim = kyle02Rig.GetComponent<Animator>();
        maxAnim = max.GetComponent<Animator>();
    }

    void Start()
    {
        StartCoroutine("OpeningScene");
    }

    IEnumerator OpeningScene()
    {
        kyle01Anim.SetBool("walk", true);
        // moveSpeed drives only kyle01; moveSpeed2 drives both kyle02 and max, so those two walk
        // together.
        moveSpeed = 1.0f;
        yield return new WaitForSeconds(7.0f);
        smartS.MasterFadeOutLerp(0, 2.0f);
        yield return new WaitForSeconds(3.5f);
        smartS.MasterFadeInLerp(0, 2.0f);
        yield return new WaitForSeconds(2.5f);
        smartS.MasterFadeOutLerp(0, 5.0f);
        yield return new WaitForSeconds(5.0f);
        smartS.MasterInitiateDialogue(1);
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);
        smartS.MasterFadeOut();
        // The waits around each cut are in realtime, so they are unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(2.0f);
        cam.transform.position = camTarget01.position;
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        yield return new WaitForSecondsRealtime(0.5f);
        smartS.MasterFadeIn();
        kyle02Anim.SetBool("walk", true);
        maxAnim.SetBool("walk", true);
        moveSpeed2 = 2f;
        smartS.MasterFadeInLerp(1, 5.0f);
        yield return new WaitForSeconds(3.0f);
        // Unlike the other two, this dialogue is not waited on; the shot ends after a fixed 7 s.
        smartS.MasterInitiateDialogue(2);
        yield return new WaitForSeconds(7.0f);
        smartS.MasterFadeOut();
        yield return new WaitForSecondsRealtime(2.0f);
        cam.transform.position = camTarget02.position;
        smartS.MasterDeactivateObject(1);
        smartS.MasterActivateObject(2);
        yield return new WaitForSecondsRealtime(0.5f);
        // The last dialogue starts before the fade-in, and the scene waits for it to close plus 2
        // s before the callback.
        smartS.MasterInitiateDialogue(0);
        smartS.MasterFadeIn();
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        yield return new WaitForSeconds(2.0f);
        smartS.MasterEventCallBack(0);
    }

    private void FixedUpdate()
    {
        kyle01.transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);
        kyle02.transform.Translate(moveSpeed2 * Time.deltaTime, 0f, 0f);
        max.transform.Translate(moveSpeed2 * Time.deltaTime, 0f, 0f);
    }
}
