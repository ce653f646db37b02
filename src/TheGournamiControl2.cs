/*
 * Scripts a character in the final battlefield act. StartFinalAct runs once, and only after
 * BFD02DelanaDead is saved; it saves BFD02FinalActStarted and runs SaveDelana, which activates
 * objects, starts the second character's run and sets moveSpeed. Animation events then change
 * moveSpeed or end slow motion, and FixedUpdate moves gournami2Container by moveSpeed every
 * physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TheGournamiControl2 : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;
    SystemSoundControl systemSoundS;

    public GameObject gournami2Container;
    public GameObject gournami2;

    private Animator anim;
    private Animator anim2;

    private float moveSpeed;

    public bool clicked;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
        anim = GetComponent<Animator>();
        anim2 = gournami2.GetComponent<Animator>();
    }

    void Start()
    {
        // Layer 0 at normalized time 1.0: the state starts at the end of one cycle.
        anim.Play("BFD_Shooting_HalfStandLoop_D&G", 0, 1.0f);
    }

    public void GournamiFlip()
    {
        anim.Play("Soldier_LookAtDelana", 0, 1.0f);
    }

    public void StartFinalAct()
    {
        // clicked is set only inside this block, so calls after the first successful one do
        // nothing.
        if (GameManager.instance.checkPoints.Contains(CheckPoints.BFD02DelanaDead.ToString()) && clicked == false)
        {
            systemSoundS.PlayItemUseSound();
            smartS.MasterEventCallBack(0);
            anim.SetBool("getOutOfTank", true);
            saveS.SaveCheckPoint(CheckPoints.BFD02FinalActStarted);
            StartCoroutine("SaveDelana");
            clicked = true;
        }
    }

    IEnumerator SaveDelana()
    {
        yield return new WaitForSeconds(7.0f);
        smartS.MasterActivateObject(0);
        smartS.MasterInitiateDialogue(3);
        anim2.SetBool("runToDelana", true);
        // FixedUpdate applies this as 0.5 units per second, moving the container 1.5 units over
        // the next 3 seconds.
        moveSpeed = 0.5f;
        smartS.MasterActivateObject(1);
        yield return new WaitForSeconds(3.0f);
        smartS.MasterEventCallBack(1);
        yield return new WaitForSeconds(1.0f);
        smartS.MasterStartSlowMotion();
    }

    public void WaitForHit() //anim
    {
        StartCoroutine("HitPart");
    }

    IEnumerator HitPart()
    {
        smartS.MasterEndSlowMotion();
        smartS.MasterInitiateDialogue(4);
        anim2.SetBool("runToDelana", false);
        moveSpeed = 0;
        yield return new WaitForSeconds(1.0f);
    }

    public void MoveGournami() //anim
    {
        moveSpeed = -0.2f;
    }

    public void StopGournami() //anim
    {
        moveSpeed = 0;
    }

    /// <summary>
    /// Deactivating this GameObject stops its coroutines and its FixedUpdate movement.
    /// </summary>
    public void GournamiHitHelper()
    {
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        gournami2Container.transform.Translate(moveSpeed * Time.deltaTime, 0.0f, 0.0f);
    }
}
