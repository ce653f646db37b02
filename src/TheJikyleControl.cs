/*
 * Runs two rescue scenes. The first pair is this object's transform with lex; the second pair is
 * jikyle2 with lex2. The speed fields are applied to both pairs every FixedUpdate. The first
 * rescue needs the ditch checkpoint and a click. It then runs a dialogue, turns the pair around,
 * walks them seven seconds and saves Jikyle01Done. The second rescue is one coroutine chain:
 * HelpMapSoldier, then SecondMortar, which waits for the tank-fire checkpoint, then
 * Jikyle2GetsHit, which waits for the hit checkpoint. Each step saves or waits on checkpoint
 * strings. The Helper methods snap positions and re-enter the chain at a later step when a save is
 * restored.
 */
using System.Collections;
using UnityEngine;

public class TheJikyleControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;
    SystemSoundControl systemSoundS;
    public Transform jikyle2TargetPos;
    public Transform jikyle2TargetPosForHit;
    public GameObject jikyle;
    public GameObject lex;
    public GameObject jikyle2;
    public GameObject lex2;
    Animator anim;
    Animator anim2;
    Animator animLex;
    Animator animLex2;
    public float moveSpeed;
    public float moveSpeed2;
    public float moveSpeed2Lex;
    /// <summary>
    /// Guards GoSaveMapSoldier so the first rescue starts once.
    /// </summary>
    public bool firstClicked;
    /// <summary>
    /// Set only by Jikyle2IsHitHelper. It makes Jikyle2GetsHit skip both starting and ending slow
    /// motion.
    /// </summary>
    public bool jikyle2IsHit;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
        anim = jikyle.GetComponent<Animator>();
        animLex = lex.GetComponent<Animator>();
        anim2 = jikyle2.GetComponent<Animator>();
        animLex2 = lex2.GetComponent<Animator>();
    }

    public void TimeToMove()
    {
        anim.SetBool("walk", true);
        animLex.SetBool("walk", true);
    }

    public void MineHasExploded()
    {
        anim.SetBool("walk", false);
        animLex.SetBool("walk", false);
    }

    public void GoSaveMapSoldier()
    {
        if (!firstClicked)
        {
            // Until the ditch checkpoint string exists, clicks do nothing and firstClicked stays
            // false.
            if (GameManager.instance.checkPoints.Contains(CheckPoints.BFDDitchCreated.ToString()))
            {
                systemSoundS.PlayItemUseSound();
                saveS.SaveCheckPoint(CheckPoints.BFDJikyle01Clicked);
                firstClicked = true;
                GoSave();
            }
        }
    }

    public void GoSave()
    {
        smartS.MasterInitiateDialogue(1);
        StartCoroutine("GoRescue");
    }

    IEnumerator GoRescue()
    {
        // Waits for dialogue 1 to close before the pair turns and walks.
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }

        // Negating x scale mirrors the sprites to face the other way. Running this twice would
        // turn them back.
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        lex.transform.localScale = new Vector3(-lex.transform.localScale.x, lex.transform.localScale.y, lex.transform.localScale.z);

        anim.SetBool("walkCarry", true);
        animLex.SetBool("walkAfterExplosion", true);
        // The speed stays at 1.5 for 2 + 5 = 7 s of scaled time, about 10.5 units of travel.
        moveSpeed = 1.5f;

        smartS.MasterEventCallBack(0);

        yield return new WaitForSeconds(2f);
        smartS.MasterEventCallBack(1);
        yield return new WaitForSeconds(5f);
        moveSpeed = 0f;
        smartS.MasterDeactivateObject(0);
        smartS.MasterDeactivateObject(1);
        // With the collider off, this object cannot be clicked again.
        GetComponent<Collider2D>().enabled = false;
        saveS.SaveCheckPoint(CheckPoints.BFDJikyle01Done);
    }

    public void GoHelpMapSoldier()
    {
        smartS.MasterActivateObject(2);
        smartS.MasterActivateObject(3);
        StartCoroutine("HelpMapSoldier");
    }

    IEnumerator HelpMapSoldier()
    {
        anim2.SetBool("walkCarry", true);
        animLex2.SetBool("walk", true);
        moveSpeed2 = -1f;
        moveSpeed2Lex = -1f;
        // At 1 unit/s for 13.1 s, jikyle2 and lex2 cover about 13.1 units leftward.
        yield return new WaitForSeconds(13.1f);
        anim2.SetBool("walkCarry", false);
        animLex2.SetBool("treat", true);
        moveSpeed2 = 0f;
        moveSpeed2Lex = 0f;
        yield return new WaitForSeconds(4f);
        smartS.MasterActivateObject(6);
        smartS.MasterEventCallBack(2);
        yield return new WaitForSeconds(1f);
        smartS.MasterActivateObject(5);
        // The checkpoint is saved before the next stage, so a restored game can resume through
        // SecondTankDestroyHelper.
        saveS.SaveCheckPoint(CheckPoints.BFDSecondTankDestroyed);
        SecondMortarPart();
    }
    
    public void SecondMortarPart()
    {
        StartCoroutine("SecondMortar");
    }

    IEnumerator SecondMortar()
    {
        // Polls every frame until the tank-fire-extinguished checkpoint string is recorded.
        while (!GameManager.instance.checkPoints.Contains(CheckPoints.BFDTankFireExtinguished.ToString()))
        {
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        anim2.SetBool("carrySoldier", true);
        animLex2.SetBool("walkBack", true);
        // At 0.5 units/s for 9 s, the pair moves 4.5 units back to the right.
        moveSpeed2 = 0.5f;
        moveSpeed2Lex = 0.5f;
        smartS.MasterEventCallBack(4);
        yield return new WaitForSeconds(9f);
        anim2.SetBool("carrySoldier", false);
        animLex2.SetBool("walkBack", false);
        moveSpeed2 = 0f;
        moveSpeed2Lex = 0f;
        smartS.MasterEventCallBack(5);
        yield return new WaitForSeconds(2f);
        smartS.MasterActivateObject(4);
        smartS.MasterEventCallBack(3);
        Jikyle2GetsHitPart();
    }

    public void Jikyle2GetsHitPart()
    {
        StartCoroutine("Jikyle2GetsHit");
    }

    IEnumerator Jikyle2GetsHit()
    {
        // The same flag guards starting and ending slow motion, so they stay paired.
        if (!jikyle2IsHit)
        {
            smartS.MasterStartSlowMotion();
        }

        while (!GameManager.instance.checkPoints.Contains(CheckPoints.BFDJikyleHit.ToString()))
        {
            yield return null;
        }
        anim2.SetBool("collapseBack2", true);
        animLex2.SetBool("walkBack", true);
        // lex2 starts moving at once. jikyle2 follows 1 + 1.5 = 2.5 s later at the same 0.3
        // units/s. Neither speed is reset before objects 2 and 3 are deactivated 9 s after that.
        moveSpeed2Lex = 0.3f;
        yield return new WaitForSeconds(1f);
        animLex2.SetBool("carryKyle", true);
        if (!jikyle2IsHit)
        {
            smartS.MasterEndSlowMotion();
        }
        yield return new WaitForSeconds(1.5f);
        moveSpeed2 = 0.3f;
        yield return new WaitForSeconds(3f);
        yield return new WaitForSeconds(6f);
        smartS.MasterDeactivateObject(2);
        smartS.MasterDeactivateObject(3);
        saveS.SaveCheckPoint(CheckPoints.BFDJikyle2Done);
    }

    public void MineExploded()
    {
        // Layer 0 at normalized time 1 jumps straight to the end of the get-down state.
        anim.Play("BFD_Jikyle_GetDown", 0, 1f);
    }

    /// <summary>
    /// Restores a save in which the first click happened. It re-enters GoSave without the ditch
    /// check, the sound or another checkpoint save.
    /// </summary>
    public void Jikyle01IsClicked()
    {
        anim.Play("BFD_Jikyle_GetDown", 0, 1f);
        firstClicked = true;
        GoSave();
    }

    public void JikyleDoneHelper()
    {
        gameObject.GetComponent<Collider2D>().enabled = false;
        smartS.MasterDeactivateObject(0);
        smartS.MasterDeactivateObject(1);
    }

    /// <summary>
    /// Same cleanup as JikyleDoneHelper, then starts the second rescue from the beginning.
    /// </summary>
    public void JikyleHasBeenCalledByMapSol()
    {
        gameObject.GetComponent<Collider2D>().enabled = false;
        smartS.MasterDeactivateObject(0);
        smartS.MasterDeactivateObject(1);
        GoHelpMapSoldier();
    }

    /// <summary>
    /// Skips the 13.1 s walk by snapping jikyle2 to the target x and lex2 0.05 units to its right,
    /// with each y kept. It then plays the end of the treating state and resumes at the tank-fire
    /// wait.
    /// </summary>
    public void SecondTankDestroyHelper()
    {
        JikyleDoneHelper();
        jikyle2.transform.position = new Vector2(jikyle2TargetPos.position.x, jikyle2.transform.position.y);
        lex2.transform.position = new Vector2(jikyle2TargetPos.position.x + 0.05f, lex2.transform.position.y);
        anim2.Play("Soldier_TreatingSoldier", 0, 1f);
        animLex2.SetBool("treat", true);
        SecondMortarPart();
    }

    public void Jikyle2IsHitHelper()
    {
        // The flag is set before Jikyle2GetsHitPart runs, so the resumed coroutine does not start
        // slow motion.
        jikyle2IsHit = true;
        JikyleDoneHelper();
        jikyle2.transform.position = new Vector2(jikyle2TargetPosForHit.position.x, jikyle2.transform.position.y);
        // lex2 is placed 0.3 units right of the hit target, not 0.05 as in the other helper.
        lex2.transform.position = new Vector2(jikyle2TargetPosForHit.position.x + 0.3f, lex2.transform.position.y);
        Jikyle2GetsHitPart();
    }

    public void Jikyle2IsDoneHelper()
    {
        smartS.MasterDeactivateObject(1);
        smartS.MasterDeactivateObject(2);
        smartS.MasterDeactivateObject(3);
        // Deactivating this object also stops its coroutines and the FixedUpdate movement.
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        // All four moves run every step; a speed of 0 leaves that object in place.
        transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);
        lex.transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);
        jikyle2.transform.Translate(moveSpeed2 * Time.deltaTime, 0f, 0f);
        lex2.transform.Translate(moveSpeed2Lex * Time.deltaTime, 0f, 0f);
    }
}
