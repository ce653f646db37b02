/*
 * Drives a column of tanks and escorting soldiers through a scripted ambush. TimeToMove starts the
 * tanks rolling toward -x and staggers the soldiers' walk animations. MineHasExploded sets the
 * first wave of collapse and shooting animations and stops the tanks a second later. An
 * "EnemyMortar" entering this object's trigger plays the second wave. tankSpeed and tankWheelSpeed
 * are shared state that FixedUpdate applies every physics step, so each event only has to change
 * those two fields. FirstTankDestroyHelper jumps straight to the final state of both waves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Brigade1Control : MonoBehaviour
{
    /// <summary>
    /// Sibling component on the same GameObject, fetched in Awake; every particle, slow-motion and
    /// camera-shake call in this class goes through it.
    /// </summary>
    SmartUtilities smartS;

    public GameObject soldierOnTank, soldierOnTank2;
    /// <summary>
    /// The code indexes turrets directly up to 2, so it needs at least 3 entries; tRBs is built
    /// one-to-one from tanks.
    /// </summary>
    public GameObject[] tanks, turrets, wheels, tankTreads;
    /// <summary>
    /// soldiers needs at least 9 entries and souls at least 11, because fixed indices up to 8 and
    /// 10 are used.
    /// </summary>
    public GameObject[] soldiers, souls, groundDeterioration;

    Rigidbody2D[] tRBs;

    Collider2D tankCollider;

    Animator soldierOnTankAnim, soldierOnTankAnim2;
    Animator[] soldierAnims, tankTreadAnim;

    /// <summary>
    /// Public, so the Inspector can set them, but TimeToMove and StopTank overwrite them; a
    /// negative tankSpeed moves the tanks toward -x.
    /// </summary>
    public float tankSpeed, tankWheelSpeed;

    /// <summary>
    /// Caches each component lookup once. GetComponent returns null when a component is missing,
    /// and that would only fail later as a null reference in FixedUpdate or an event method.
    /// </summary>
    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();

        tRBs = new Rigidbody2D[tanks.Length];
        tankTreadAnim = new Animator[tankTreads.Length];

        for (int i = 0; i < tanks.Length; i++)
        {
            tRBs[i] = tanks[i].GetComponent<Rigidbody2D>();
        }

        for (int i = 0; i < tankTreads.Length; i++)
        {
            tankTreadAnim[i] = tankTreads[i].GetComponent<Animator>();
        }

        soldierOnTankAnim = soldierOnTank.GetComponent<Animator>();
        soldierOnTankAnim2 = soldierOnTank2.GetComponent<Animator>();

        soldierAnims = new Animator[soldiers.Length];

        for (int i = 0; i < soldiers.Length; i++)
        {
            soldierAnims[i] = soldiers[i].GetComponent<Animator>();
        }

        tankCollider = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Starts the advance at -0.5 units per second along x, with the wheels spinning at 50 degrees
    /// per second. Both values take effect from the next FixedUpdate.
    /// </summary>
    public void TimeToMove()
    {
        tankSpeed = -0.5f;
        tankWheelSpeed = 50.0f;

        for (int i = 0; i < tankTreads.Length; i++)
        {
            tankTreadAnim[i].SetBool("animate", true);
        }

        // Coroutines started by name must match the method name exactly, here StartWalking.
        StartCoroutine("StartWalking");
    }

    /// <summary>
    /// Staggers the soldiers so they don't step off together: 0 and 5 at 0.25 s, then 1, 4 and 6 at
    /// 0.45 s, 2 and 7 at 0.65 s, and 3 and 8 at 0.85 s.
    /// </summary>
    IEnumerator StartWalking()
    {
        yield return new WaitForSeconds(0.25f);
        soldierAnims[0].SetBool("walk", true);
        soldierAnims[5].SetBool("walk", true);

        yield return new WaitForSeconds(0.2f);
        soldierAnims[1].SetBool("walk", true);
        soldierAnims[4].SetBool("walk", true);
        soldierAnims[6].SetBool("walk", true);

        yield return new WaitForSeconds(0.2f);
        soldierAnims[2].SetBool("walk", true);
        soldierAnims[7].SetBool("walk", true);

        yield return new WaitForSeconds(0.2f);
        soldierAnims[3].SetBool("walk", true);
        soldierAnims[8].SetBool("walk", true);
    }

    /// <summary>
    /// First wave: soldiers 0 to 4 and the first rider collapse, soldiers 5 to 8 switch to shooting
    /// poses, souls 0 to 5 appear and turret 2 is shown. The tanks keep rolling until StopTank
    /// zeroes their speed.
    /// </summary>
    public void MineHasExploded()
    {
        soldierOnTankAnim.SetBool("collapseOnTank", true);

        soldierAnims[0].SetBool("collapseFront", true);
        soldierAnims[1].SetBool("collapseBack", true);
        soldierAnims[2].SetBool("collapseBack2", true);
        soldierAnims[3].SetBool("collapseFront2", true);
        soldierAnims[4].SetBool("collapseFront", true);
        soldierAnims[5].SetBool("shootingOnGround", true);
        soldierAnims[6].SetBool("shootingHalfStand", true);
        soldierAnims[7].SetBool("shootingStand", true);
        soldierAnims[8].SetBool("shootingHalfStand", true);

        souls[0].SetActive(true);
        souls[1].SetActive(true);
        souls[2].SetActive(true);
        souls[3].SetActive(true);
        souls[4].SetActive(true);
        souls[5].SetActive(true);

        turrets[2].SetActive(true);

        smartS.MasterInitiateParticles(3);

        StartCoroutine("StopTank");
    }

    /// <summary>
    /// The one-second wait lets the tanks coast on after the blast. After tankSpeed is zeroed,
    /// FixedUpdate holds every tank at zero x velocity.
    /// </summary>
    IEnumerator StopTank()
    {
        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < tankTreads.Length; i++)
        {
            tankTreadAnim[i].SetBool("animate", false);
        }

        tankSpeed = 0.0f;
        tankWheelSpeed = 0.0f;

    }

    /// <summary>
    /// Second wave, taken once: disabling tankCollider stops further trigger callbacks. Shooters 5
    /// to 8 and the second rider collapse, souls 6 to 10 appear, and turret 2 is hidden again.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "EnemyMortar")
        {
            other.gameObject.SetActive(false);
            tankCollider.enabled = false;

            soldierAnims[5].SetBool("collapseBack2", true);
            soldierAnims[6].SetBool("collapseBack", true);
            soldierAnims[7].SetBool("collapseFront", true);
            soldierAnims[8].SetBool("collapseBack", true);

            soldierOnTankAnim2.SetBool("collapseOnTank2", true);

            souls[6].SetActive(true);
            souls[7].SetActive(true);
            souls[8].SetActive(true);
            souls[9].SetActive(true);
            souls[10].SetActive(true);

            turrets[2].SetActive(false);

            for (int i = 0; i < groundDeterioration.Length; i++)
            {
                groundDeterioration[i].SetActive(true);
            }

            StartCoroutine("EnemyMortarHit");
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so if the slow motion lowers Time.timeScale, the 0.5 s
    /// pause lasts longer in real time.
    /// </summary>
    IEnumerator EnemyMortarHit()
    {
        smartS.MasterStartSlowMotion();
        smartS.MasterCameraShakeFlashBoth();
        smartS.MasterinitiateAllParticles();

        yield return new WaitForSeconds(0.5f);

        smartS.MasterEndSlowMotion();

        yield return new WaitForSeconds(1.0f);

        smartS.MasterStopParticles(0);
    }


    //BELOW ARE HELPER METHODS

    public void FirstTankDestroyHelper()
    {
        // With normalized time 1.0 on layer 0, each animator is placed at the end of its state, so
        // both waves appear finished at once. Unlike the live sequence, no souls or turret are
        // shown and no timing is involved.
        tankCollider.enabled = false;
        soldierOnTankAnim.Play("Soldier_CollapseOnTank", 0, 1.0f);

        soldierAnims[0].Play("Soldier_Collapse_Front", 0, 1.0f);
        soldierAnims[1].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[2].Play("Soldier_Collapse_Back2", 0, 1.0f);
        soldierAnims[3].Play("Soldier_Collapse_Front2", 0, 1.0f);
        soldierAnims[4].Play("Soldier_Collapse_Front", 0, 1.0f);

        soldierAnims[5].Play("Soldier_Collapse_Back2", 0, 1.0f);
        soldierAnims[6].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[7].Play("Soldier_Collapse_Front", 0, 1.0f);
        soldierAnims[8].Play("Soldier_Collapse_Back", 0, 1.0f);

        soldierOnTankAnim2.Play("Soldier_CollapseOnTank2", 0, 1.0f);

        for (int i = 0; i < groundDeterioration.Length; i++)
        {
            groundDeterioration[i].SetActive(true);
        }

        smartS.MasterInitiateParticles(1);
        smartS.MasterInitiateParticles(2);
        smartS.MasterInitiateParticles(3);
    }

    /// <summary>
    /// Velocity is reassigned every physics step, so y velocity is forced to 0 and collisions can't
    /// change the x speed for long. Time.deltaTime here returns the fixed step: at 0.02 s and 50
    /// degrees per second, each wheel turns 1 degree per step.
    /// </summary>
    void FixedUpdate()
    {
        for (int i = 0; i < tanks.Length; i++)
        {
            tRBs[i].velocity = new Vector2(tankSpeed, 0.0f);
        }

        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].transform.Rotate(Vector3.forward * Time.deltaTime * tankWheelSpeed);
        }
    }
}
