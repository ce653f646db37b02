/*
 * Controls a walking character that the player gives items to, moving a scripted scene forward
 * through three flags and saved checkpoints. GiveCigar picks the stage from cigarIsGiven,
 * matchIsGiven and lastPart plus GameManager checkpoints, then starts dialogue coroutines that
 * disable the collider until each dialogue ends. The *Segment methods set the same flags and
 * positions directly to resume a stage. Walking is a velocity set through SmartUtilities;
 * movingLeft remembers the direction so walking can resume after a stop, and boundary collisions
 * reverse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GournaomiControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    SystemSoundControl systemSoundS;

    public GameObject gournamiFront;
    public GameObject naolamiSoul;

    private Animator naolamiSoulAnim;

    public bool movingLeft;
    public bool cigarIsGiven;
    public bool matchIsGiven;
    public bool lastPart;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
        naolamiSoulAnim = naolamiSoul.GetComponent<Animator>();
    }

    /// <summary>
    /// The three top-level blocks are not chained with else, so their order matters: the
    /// cigar-accepted block is tested before the cigar is accepted lower down, and lastPart is only
    /// set later inside a coroutine, so each call runs only one of the three.
    /// </summary>
    public void GiveCigar()
    {
        if (lastPart == false && cigarIsGiven == true)
        {
            if (matchIsGiven == true)
            {
                // Checkpoints are stored as enum names, so membership is tested with ToString();
                // this class reads RCNLoveCigarDone and RCNAreYouThereDone but never saves them.
                if (GameManager.instance.checkPoints.Contains(CheckPoints.RCNLoveCigarDone.ToString()) == false)
                {
                    systemSoundS.PlayItemUseSound();
                    Stop();
                    StartCoroutine("MyCigarDialogue");
                }

                if (GameManager.instance.checkPoints.Contains(CheckPoints.RCNLoveCigarDone.ToString()) == true)
                {
                    if (GameManager.instance.checkPoints.Contains(CheckPoints.RCNAreYouThereDone.ToString()) == false)
                    {
                        systemSoundS.PlayItemUseSound();
                        StartCoroutine("DelanaJikyleAreYouThereDialogue");
                    }
                }

                if (GameManager.instance.checkPoints.Contains(CheckPoints.RCNAreYouThereDone.ToString()) == true)
                {
                    systemSoundS.PlayItemUseSound();
                    StartLastPart();
                }
            }

            // Any item other than the matches gets refusal dialogue 0 with the item-use sound.
            if (matchIsGiven == false && GameManager.instance.selectedItemName != "Dried Matches")
            {
                systemSoundS.PlayItemUseSound();
                smartS.MasterInitiateDialogue(0);
            }

            // Matches complete the cigar: side smoke starts, RCNCigarComplete is saved and the
            // cigar dialogue plays. matchIsGiven is set last, after the matchIsGiven-true block
            // above has already been skipped for this call.
            if (matchIsGiven == false && GameManager.instance.selectedItemName == "Dried Matches")
            {
                smartS.MasterUseItem(1);
                Stop();
                SideSmokeActive();
                saveS.SaveCheckPoint(CheckPoints.RCNCigarComplete);
                StartCoroutine("MyCigarDialogue");
                matchIsGiven = true;
            }
        }

        if (lastPart == false && cigarIsGiven == false)
        {
            if (GameManager.instance.selectedItemName != "Sgt's cigar")
            {
                systemSoundS.PlayItemUseSound();
                smartS.MasterInitiateDialogue(0);
            }

            if (GameManager.instance.selectedItemName == "Sgt's cigar")
            {
                smartS.MasterUseItem(0);
                smartS.MasterFadeInLerp(2, 0.5f);
                cigarIsGiven = true;
            }
        }

        // Once the are-you-there dialogue has set lastPart, any item goes straight to the ending.
        if (lastPart == true)
        {
            systemSoundS.PlayItemUseSound();
            StartLastPart();
        }
    }

    /// <summary>
    /// Disabling the collider keeps clicks from starting this again while dialogue 1 runs;
    /// afterwards walking resumes in the remembered direction.
    /// </summary>
    IEnumerator MyCigarDialogue()
    {
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(1f);

        smartS.MasterInitiateDialogue(1);
        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        GetComponent<Collider2D>().enabled = true;
        JustMove();
    }

    /// <summary>
    /// Turns to the front view with front smoke for dialogue 2, then back to the side, and sets
    /// lastPart so the next GiveCigar call goes to StartLastPart.
    /// </summary>
    IEnumerator DelanaJikyleAreYouThereDialogue()
    {
        GetComponent<Collider2D>().enabled = false;
        ActivateFront();
        FrontSmokeActive();
        yield return new WaitForSeconds(3f);
        smartS.MasterInitiateDialogue(2);
        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }
        ActivateSide();
        SideSmokeActive();
        lastPart = true;
        GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Also reached from LastSegment; the collider is switched off here, and LastPart never turns
    /// it back on.
    /// </summary>
    public void StartLastPart()
    {
        GetComponent<Collider2D>().enabled = false;
        StartCoroutine("LastPart");
    }

    /// <summary>
    /// Ending sequence: dialogue 3, save RCNLastPartStarted, swap objects 0 and 1 and stop
    /// particles 1 to 9, fade, then dialogues 4 and 5 around the naolamiSoul appear animation, hide
    /// it, dialogue 6, and event callback 0. Each dialogue is awaited by polling dialogueActive
    /// every frame.
    /// </summary>
    IEnumerator LastPart()
    {
        ActivateFront();
        FrontSmokeActive();
        yield return new WaitForSeconds(1f);


        smartS.MasterInitiateDialogue(3);
        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        // Saved only after dialogue 3 ends, so quitting during that dialogue does not record this
        // checkpoint.
        saveS.SaveCheckPoint(CheckPoints.RCNLastPartStarted);

        yield return new WaitForSeconds(3f);

        smartS.MasterFadeInLerp(5, 5f);
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        smartS.MasterStopParticles(1);
        smartS.MasterStopParticles(2);
        smartS.MasterStopParticles(3);
        smartS.MasterStopParticles(4);
        smartS.MasterStopParticles(5);
        smartS.MasterStopParticles(6);
        smartS.MasterStopParticles(7);
        smartS.MasterStopParticles(8);
        smartS.MasterStopParticles(9);

        yield return new WaitForSeconds(2f);

        smartS.MasterFadeOutLerp(4, 5f);
        smartS.MasterFadeOutLerp(3, 5f);

        yield return new WaitForSeconds(3f);

        smartS.MasterInitiateDialogue(4);
        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        smartS.MasterFadeOutLerp(1, 10f);
        naolamiSoulAnim.SetBool("appear", true);

        yield return new WaitForSeconds(5f);

        smartS.MasterInitiateDialogue(5);
        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }

        naolamiSoulAnim.SetBool("appear", false);

        yield return new WaitForSeconds(7f);

        naolamiSoul.SetActive(false);
        smartS.MasterInitiateDialogue(6);

        while (GameManager.instance.dialogueActive == true) //wait for dialogue end
        {
            yield return null;
        }
        smartS.MasterEventCallBack(0);
    }

    /// <summary>
    /// The segment entry points pass 0 as the second fade argument where scripted calls pass times
    /// like 2f or 4f, and set the flags GiveCigar checks so the right stage resumes.
    /// </summary>
    public void StartSegment() //called by BFD2 EC
    {
        smartS.MasterFadeOutLerp(1, 0);
        smartS.MasterFadeOutLerp(2, 0);
        MoveLeft();
    }

    public void CigarIsGivenSegment() //called by BFD2 EC
    {
        smartS.MasterFadeOutLerp(1, 0);
        MoveLeft();
        cigarIsGiven = true;
    }

    /// <summary>
    /// Snaps x to 5, keeping y and z, and marks both items given so GiveCigar goes to the
    /// checkpoint-driven branch.
    /// </summary>
    public void CigarIsCompleteSegment() //called by BFD2 EC
    {
        transform.position = new Vector3(5, transform.position.y, transform.position.z);
        cigarIsGiven = true;
        matchIsGiven = true;
        smartS.MasterFadeOutLerp(1, 0);
        SideSmokeActive();
        MoveLeft();
    }

    public void LastSegment() //called by BFD2 EC
    {
        GetComponent<Collider2D>().enabled = false;
        StartLastPart();
    }

    /// <summary>
    /// Index 0 is faded out and 1 in; ActivateSide does the reverse, so in this file the two act as
    /// the side and front views.
    /// </summary>
    public void ActivateFront()
    {
        Stop();
        smartS.MasterFadeOutLerp(0, 2f);
        smartS.MasterFadeInLerp(1, 4f);
    }

    public void ActivateSide()
    {
        // Moves this object to the front view's x, keeping y, so the side view reappears where the
        // front one stood.
        transform.position = new Vector2(gournamiFront.transform.position.x, transform.position.y);
        if (movingLeft == true)
        {
            MoveLeft();
        }
        else
        {
            MoveRight();
        }
        smartS.MasterFadeInLerp(0, 4f);
        smartS.MasterFadeOutLerp(1, 2f);
    }

    /// <summary>
    /// Particle 0 on, 1 off; FrontSmokeActive swaps them, so only one of the pair is started at a
    /// time.
    /// </summary>
    private void SideSmokeActive()
    {
        smartS.MasterInitiateParticles(0);
        smartS.MasterStopParticles(1);
    }

    private void FrontSmokeActive()
    {
        smartS.MasterStopParticles(0);
        smartS.MasterInitiateParticles(1);
    }

    private void FrontSmokeInactive()
    {
        smartS.MasterStopParticles(1);
    }

    /// <summary>
    /// The boundary's tag decides the new direction; negating localScale.x mirrors the sprite
    /// before the walk reverses.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "LeftBoundary")
        {
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
            MoveRight();
        }

        if (other.gameObject.tag == "RightBoundary")
        {
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
            MoveLeft();
        }
    }

    public void JustMove() //anym event
    {
        if (movingLeft == true)
        {
            MoveLeft();
        }
        else
        {
            MoveRight();
        }
    }

    /// <summary>
    /// Sets a horizontal velocity of 0.6 with y 0 and records the direction in movingLeft.
    /// </summary>
    public void MoveLeft()
    {
        smartS.MasterPlayAnimationBool("walk", true);
        smartS.MasterMoveRigidBody(-0.6f, 0);
        movingLeft = true;
    }

    public void MoveRight()
    {
        smartS.MasterPlayAnimationBool("walk", true);
        smartS.MasterMoveRigidBody(0.6f, 0);
        movingLeft = false;
    }

    public void Stop()
    {
        smartS.MasterPlayAnimationBool("walk", false);
        smartS.MasterStopRigidBody();
    }
}
