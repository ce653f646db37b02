/*
 * Scripts a battlefield sequence for jikyle3 and lex3, whose horizontal speeds FixedUpdate applies
 * every physics step. SaveDelana walks jikyle3 through timed speed changes to the BFD02BothDead
 * checkpoint, and GournamiHitHelper jumps straight to that same checkpoint. Both then run LexPart,
 * which ends in slow motion until an animation event calls StartJikyleFinaAct to run the closing
 * dialogues and callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class TheJikyleControl2 : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    public GameObject jikyle3;
    public GameObject lex3;
    public GameObject sgtSoul;

    private float jikyle3Speed;
    private float lex3Speed;

    private Animator anim3;
    private Animator animLex3;
    private Animator sgtSoulAnim;

    public bool fireFinalMortar;
    public bool dragGAndD;
    public bool aircraftComes;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        anim3 = jikyle3.GetComponent<Animator>();
        animLex3 = lex3.GetComponent<Animator>();
        sgtSoulAnim = sgtSoul.GetComponent<Animator>();
    }

    public void SaveDelana()
    {
        smartS.MasterActivateObject(0);
        StartCoroutine("GoSaveDelana");
    }

    /// <summary>
    /// Worked distance: 13 s at -0.5 moves jikyle3 6.5 units left, then 14.2 s at -0.4 adds 5.68,
    /// about 12.2 units before it stops.
    /// </summary>
    IEnumerator GoSaveDelana()
    {
        jikyle3Speed = -0.5f;
        anim3.SetBool("runToDelana", true);
        yield return new WaitForSeconds(13f);
        anim3.SetBool("runToDelana", false);
        jikyle3Speed = -0.4f;
        yield return new WaitForSeconds(3.2f);
        smartS.MasterEventCallBack(0);
        yield return new WaitForSeconds(11f);
        jikyle3Speed = 0;
        smartS.MasterEventCallBack(1);
        saveS.SaveCheckPoint(CheckPoints.BFD02BothDead);

        StartLexPart();
    }

    public void StartLexPart()
    {
        StartCoroutine("LexPart");
    }
    IEnumerator LexPart()
    {
        smartS.MasterInitiateDialogue(5);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        smartS.MasterFadeOutLerp(0, 1f);
        yield return new WaitForSeconds(1f);

        // The flip falls between the fade-out and fade-in of index 0; afterwards jikyle3 walks
        // right at 0.4 while lex3 runs left at 0.5.
        jikyle3.transform.localScale = new Vector3(-jikyle3.transform.localScale.x, jikyle3.transform.localScale.y, jikyle3.transform.localScale.z);

        smartS.MasterFadeInLerp(0, 1f);
        smartS.MasterActivateObject(1);

        animLex3.SetBool("run", true);
        lex3Speed = -0.5f;
        anim3.SetBool("lexStay", true);
        jikyle3Speed = 0.4f;
        // Dialogue 6 is not awaited; the timeline continues on fixed waits.
        smartS.MasterInitiateDialogue(6);

        yield return new WaitForSeconds(6f);

        smartS.MasterActivateObject(5);
        smartS.MasterEventCallBack(5);

        yield return new WaitForSeconds(2.5f);

        // Slow motion stays on until StartJikyleFinaAct ends it.
        smartS.MasterStartSlowMotion();
    }

    public void StartJikyleFinaAct() //anim
    {
        lex3Speed = 0;
        StartCoroutine("JikyleFinalAct");
    }

    IEnumerator JikyleFinalAct()
    {
        smartS.MasterInitiateDialogue(7);
        smartS.MasterEndSlowMotion();

        yield return new WaitForSeconds(3.5f);
        jikyle3Speed = 0;
        anim3.SetBool("lexStay", false);

        // The dialogue wait starts 6 seconds after dialogue 7 opens; if the dialogue ended sooner,
        // the loop exits at once.
        yield return new WaitForSeconds(2.5f);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        yield return new WaitForSeconds(2f);

        smartS.MasterActivateObject(2);
        smartS.MasterActivateObject(3);
        smartS.MasterEventCallBack(3); //misslies

        yield return new WaitForSeconds(2f);

        smartS.MasterEventCallBack(7);

        yield return new WaitForSeconds(10f);

        smartS.MasterDeactivateObject(4);
        sgtSoul.SetActive(true);
        sgtSoulAnim.SetBool("play", true);

        yield return new WaitForSeconds(10f);

        smartS.MasterInitiateDialogue(8);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        yield return new WaitForSeconds(2f);

        smartS.MasterEventCallBack(6);
    }

    public void GournamiHitHelper()
    {
        smartS.MasterActivateObject(0);
        // Snaps jikyle3 to a fixed x, keeping y, jumps the treating animation to normalized time
        // 1, and saves the same checkpoint GoSaveDelana saves before LexPart.
        jikyle3.transform.position = new Vector2(-1.293f, jikyle3.transform.position.y);
        anim3.Play("Soldier_TreatingSoldier", 0, 1f);
        saveS.SaveCheckPoint(CheckPoints.BFD02BothDead);
        StartLexPart();
    }

    private void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate returns the fixed step, so the speeds are units per
        // second of game time.
        jikyle3.transform.Translate(jikyle3Speed * Time.deltaTime, 0.0f, 0.0f);
        lex3.transform.Translate(lex3Speed * Time.deltaTime, 0.0f, 0.0f);
    }
}
