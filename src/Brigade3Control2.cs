/*
 * Drives a tank, its wheels and three soldiers leftward, and plays a long scripted sequence when
 * an enemy mortar hits it. MoveBrigade3 reacts to a click only once the radio checkpoint string is
 * recorded. It then sets the speed fields, which FixedUpdate applies every physics step. MortarHit
 * zeroes those speeds, runs timed SmartUtilities effects, waits for the dialogue to close and
 * saves the death checkpoint. Tank3IsActivated and AfterDelanaDeathSegment put the same end states
 * back directly, without the click check or the timing.
 */
using System.Collections;
using UnityEngine;

public class Brigade3Control2 : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;
    SystemSoundControl systemSoundS;
    public GameObject[] tankWheels;
    public GameObject threeSoldiers;
    public GameObject[] soldierContainers;
    public GameObject[] soldiers;
    public GameObject[] souls;
    /// <summary>
    /// Parallel to soldiers: index i holds the Animator of soldiers[i]. It is filled once in Awake.
    /// </summary>
    Animator[] soldierAnims;
    Rigidbody2D tRB;
    public GameObject tankTreads;
    Animator tankTreadAnim;
    public float moveSpeed;
    public float tankWheelSpeed;
    public float moveSpeedSol;
    /// <summary>
    /// Set only after a successful move. A later click then neither restarts the movement nor saves
    /// the checkpoint again.
    /// </summary>
    public bool clicked;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
        soldierAnims = new Animator[soldiers.Length];
        for (int i = 0; i < soldiers.Length; i++)
        {
            soldierAnims[i] = soldiers[i].GetComponent<Animator>();
        }
        // Souls stay hidden until MortarHit shows them.
        for (int i = 0; i < souls.Length; i++)
        {
            souls[i].SetActive(false);
        }
        tRB = GetComponent<Rigidbody2D>();
        tankTreadAnim = tankTreads.GetComponent<Animator>();
    }

    public void MoveBrigade3()
    {
        if (!clicked)
        {
            // Checkpoints are matched by the enum's string name. If the radio checkpoint is
            // missing, nothing happens and clicked stays false, so a later click can try again.
            if (GameManager.instance.checkPoints.Contains(CheckPoints.BFD02FinishedUsingRadio.ToString()))
            {
                Move();
                clicked = true;
                saveS.SaveCheckPoint(CheckPoints.BFD02Tank3Activated);
            }
        }
    }

    /// <summary>
    /// Only sets speeds and animation flags; FixedUpdate does the moving. The negative values send
    /// the tank left at 1 unit/s and the soldiers at 1.5 units/s.
    /// </summary>
    void Move()
    {
        systemSoundS.PlayItemUseSound();
        threeSoldiers.SetActive(true);
        for (int i = 0; i < soldiers.Length; i++)
        {
            soldierAnims[i].SetBool("walkCarry", true);
        }
        moveSpeed = -1f;
        tankWheelSpeed = 100f;
        moveSpeedSol = -1.5f;
        tankTreadAnim.SetBool("animate", true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "EvilBoundary")
        {
            // The boundary is deactivated, so its trigger can fire only once.
            other.gameObject.SetActive(false);
            smartS.MasterEventCallBack(0);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "EnemyMortar")
        {
            // The mortar is hidden before the sequence starts, so the same object cannot collide
            // again.
            other.gameObject.SetActive(false);
            StartCoroutine("MortarHit");
        }
    }

    /// <summary>
    /// The waits add up to 9.1 s before the dialogue starts. WaitForSeconds counts scaled time, so
    /// any time-scale change during the sequence stretches it in real time.
    /// </summary>
    IEnumerator MortarHit()
    {
        smartS.MasterCameraShakeFlashBoth();
        smartS.MasterInitiateParticles(0);
        smartS.MasterInitiateParticles(1);
        smartS.MasterInitiateParticles(3);
        smartS.MasterInitiateParticles(4);
        // Zeroing these speeds stops the tank body, the wheel spin and the soldier drift on the
        // next FixedUpdate.
        moveSpeed = 0f;
        tankWheelSpeed = 0f;
        moveSpeedSol = 0f;
        tankTreadAnim.SetBool("animate", false);
        for (int i = 0; i < soldiers.Length; i++)
        {
            soldierAnims[i].SetBool("walkCarry", false);
        }
        for (int i = 0; i < souls.Length; i++)
        {
            souls[i].SetActive(true);
        }
        smartS.MasterDeactivateObject(2);
        smartS.MasterDeactivateObject(3);
        yield return new WaitForSeconds(0.5f);
        smartS.MasterInitiateParticles(3);
        smartS.MasterInitiateParticles(4);
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        yield return new WaitForSeconds(1f);
        smartS.MasterStopParticles(3);
        smartS.MasterStopParticles(4);
        yield return new WaitForSeconds(1f);
        smartS.MasterActivateObject(6);
        yield return new WaitForSeconds(0.2f);
        smartS.MasterStartCameraZoom(0);
        yield return new WaitForSeconds(4f);
        smartS.MasterStartSlowMotion();
        smartS.MasterCameraShakeFlashBoth();
        smartS.MasterEventCallBack(2);
        yield return new WaitForSeconds(0.2f);
        smartS.MasterInitiateParticles(5);
        yield return new WaitForSeconds(0.2f);
        smartS.MasterDeactivateObject(6);
        smartS.MasterInitiateParticles(6);
        smartS.MasterInitiateParticles(7);
        yield return new WaitForSeconds(0.1f);
        smartS.MasterDeactivateObject(7);
        smartS.MasterActivateObject(8);
        smartS.MasterActivateObject(9);
        yield return new WaitForSeconds(0.1f);
        smartS.MasterInitiateParticles(8);
        yield return new WaitForSeconds(0.3f);
        smartS.MasterStopParticles(5);
        smartS.MasterStopParticles(6);
        smartS.MasterStopParticles(7);
        smartS.MasterStopParticles(8);
        smartS.MasterEventCallBack(1);
        yield return new WaitForSeconds(0.5f);
        smartS.MasterEndSlowMotion();
        yield return new WaitForSeconds(0.5f);
        smartS.MasterEndCameraZoom();
        yield return new WaitForSeconds(0.5f);
        smartS.MasterInitiateDialogue(2);
        // Polls once per frame, so the death checkpoint is saved only after the dialogue closes.
        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }
        saveS.SaveCheckPoint(CheckPoints.BFD02DelanaDead);
    }

    /// <summary>
    /// Restores the moving state from a save. It skips the radio checkpoint check and does not save
    /// again, but Move still plays the item-use sound.
    /// </summary>
    public void Tank3IsActivated()
    {
        clicked = true;
        Move();
    }

    /// <summary>
    /// Reproduces the end state of MortarHit at once. The collider is disabled so that no boundary
    /// or mortar contact can start the sequence again, and the tank is moved to x = -4 with its y
    /// kept.
    /// </summary>
    public void AfterDelanaDeathSegment()
    {
        GetComponent<Collider2D>().enabled = false;

        gameObject.transform.position = new Vector2(-4f, gameObject.transform.position.y);
        threeSoldiers.SetActive(false);
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
        smartS.MasterDeactivateObject(2);
        smartS.MasterDeactivateObject(3);
        smartS.MasterDeactivateObject(4);
        smartS.MasterDeactivateObject(5);
        smartS.MasterInitiateParticles(0);
        smartS.MasterInitiateParticles(1);
    }

    void FixedUpdate()
    {
        // Velocity is overwritten every step, so the y component is forced to 0 and the body stays
        // still whenever moveSpeed is 0.
        tRB.velocity = new Vector2(moveSpeed, 0f);
        for (int i = 0; i < tankWheels.Length; i++)
        {
            // With tankWheelSpeed at 100 degrees per second and a 0.02 s step, each wheel turns 2
            // degrees per step.
            tankWheels[i].transform.Rotate(Vector3.forward * Time.deltaTime * tankWheelSpeed);
        }

        for (int i = 0; i < soldierContainers.Length; i++)
        {
            // The soldier containers move through their transforms, not through physics.
            soldierContainers[i].transform.Translate(moveSpeedSol * Time.deltaTime, 0f, 0f);
        }
    }
}
