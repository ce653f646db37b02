/*
 * Scripts the lead brigade through the ambush. TimeToMove starts the tanks and staggers four walk
 * animations. MineHasExploded halts everything at once and turns the surviving soldiers into
 * shooters, with two turrets showing. An "EnemyMortar" trigger then collapses those shooters and
 * hides the turrets again. tankSpeed and tankWheelSpeed are the shared state FixedUpdate applies
 * each physics step. The three helper methods put the animators at the end state of a stage
 * without replaying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrigadeControl : MonoBehaviour
{
    SmartUtilities smartS;

    public GameObject soldierOnTank, binoculars;
    /// <summary>
    /// turrets needs at least 3 entries, because indices 1 and 2 are toggled directly.
    /// </summary>
    public GameObject[] tanks, wheels, turrets, tankTreads;
    /// <summary>
    /// soldiers needs at least 6 entries and souls at least 3.
    /// </summary>
    public GameObject[] soldiers, souls, groundDeterioration;

    Rigidbody2D[] tRBs;

    Animator[] tankTreadAnim;
    Animator soldierOnTankAnim;
    Animator[] soldierAnims;

    public float tankSpeed, tankWheelSpeed;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();

        tRBs = new Rigidbody2D[tanks.Length];
        tankTreadAnim = new Animator[tankTreads.Length];

        for(int i = 0; i < tanks.Length; i++)
        {
            tRBs[i] = tanks[i].GetComponent<Rigidbody2D>();
        }

        for(int i = 0; i < tankTreads.Length; i++)
        {
            tankTreadAnim[i] = tankTreads[i].GetComponent<Animator>();
        }

        soldierAnims = new Animator[soldiers.Length];
        soldierOnTankAnim = soldierOnTank.GetComponent<Animator>();

        for(int i = 0; i < soldiers.Length; i++)
        {
            soldierAnims[i] = soldiers[i].GetComponent<Animator>();
        }

        // All turrets start hidden. MineHasExploded and MineHasExplodedHelper show turrets 1 and
        // 2, and the mortar hit hides them again.
        for (int i = 0; i < turrets.Length; i++)
        {
            turrets[i].SetActive(false);
        }
    }

    /// <summary>
    /// Tanks move at -0.5 units per second and wheels spin at 50 degrees per second once
    /// FixedUpdate picks up the new values.
    /// </summary>
    public void TimeToMove()
    {
        tankSpeed = -0.5f;
        tankWheelSpeed = 50.0f;

        for (int i = 0; i < tankTreads.Length; i++)
        {
            tankTreadAnim[i].SetBool("animate", true);
        }

        StartCoroutine("StartWalking");
    }

    /// <summary>
    /// Walking starts at 0.25 s for soldiers 0 and 4, at 0.45 s for 1 and 5, at 0.65 s for 2 and at
    /// 0.85 s for 3.
    /// </summary>
    IEnumerator StartWalking()
    {
        yield return new WaitForSeconds(0.25f);
        soldierAnims[0].SetBool("walk", true);
        soldierAnims[4].SetBool("walk", true);

        yield return new WaitForSeconds(0.2f);
        soldierAnims[1].SetBool("walk", true);
        soldierAnims[5].SetBool("walk", true);

        yield return new WaitForSeconds(0.2f);
        soldierAnims[2].SetBool("walk", true);

        yield return new WaitForSeconds(0.2f);
        soldierAnims[3].SetBool("walk", true);
    }

    /// <summary>
    /// Speeds and tread animation are zeroed immediately, with no coasting delay. Soldiers 0 and 1
    /// and the rider collapse, while soldiers 2 to 5 take shooting poses.
    /// </summary>
    public void MineHasExploded()
    {
        tankSpeed = 0.0f;
        tankWheelSpeed = 0.0f;

        for (int i = 0; i < tankTreads.Length; i++)
        {
            tankTreadAnim[i].SetBool("animate", false);
        }

        soldierOnTankAnim.SetBool("collapseOnTank2", true);

        soldierAnims[0].SetBool("collapseFront", true);
        soldierAnims[1].SetBool("collapseBack", true);
        soldierAnims[2].SetBool("shootingStand", true);
        soldierAnims[3].SetBool("shootingHalfStand", true);
        soldierAnims[4].SetBool("shootingHalfStand", true);
        soldierAnims[5].SetBool("shootingStand", true);

        turrets[1].SetActive(true);
        turrets[2].SetActive(true);

        souls[0].SetActive(true);
        souls[1].SetActive(true);
        souls[2].SetActive(true);

       smartS.MasterInitiateParticles(3);
    }

    /// <summary>
    /// The mortar object is hidden, then the four shooters 2 to 5 collapse and turrets 1 and 2 are
    /// hidden. This trigger collider stays enabled, so any later object tagged "EnemyMortar" would
    /// run the block again.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "EnemyMortar")
        {
            other.gameObject.SetActive(false);

            smartS.MasterinitiateAllParticles();
            // Deactivates object index 0 and activates index 1 through SmartUtilities; both tank
            // helpers make the same pair of calls.
            smartS.MasterDeactivateObject(0);
            smartS.MasterActivateObject(1);

            soldierAnims[2].SetBool("collapseFront", true);
            soldierAnims[3].SetBool("collapseBack", true);
            soldierAnims[4].SetBool("collapseBack", true);
            soldierAnims[5].SetBool("collapseFront", true);

            turrets[1].SetActive(false);
            turrets[2].SetActive(false);

            for (int i = 0; i < groundDeterioration.Length; i++)
            {
                groundDeterioration[i].SetActive(true);
            }

            StartCoroutine("EnemyMortarHit");
        }
    }

    /// <summary>
    /// Camera shake and flash come first. After 0.5 s there is a 0.1 s slow-motion window, and it
    /// ends with MasterStopParticles(1).
    /// </summary>
    IEnumerator EnemyMortarHit()
    {
        smartS.MasterCameraShakeFlashBoth();

        yield return new WaitForSeconds(0.5f);

        smartS.MasterStartSlowMotion();

        yield return new WaitForSeconds(0.1f);

        smartS.MasterEndSlowMotion();
        smartS.MasterStopParticles(1);

    }

    //BELOW ARE HELPER METHODS
    public void TankFireExtinguishedHelper()
    {
        // Gives the same end pose as the mortar hit: soldiers and rider are placed at the last
        // frame of their collapse states, ground damage is shown and objects 0 and 1 are swapped.
        // Only particle index 2 is started.
        soldierOnTankAnim.Play("Soldier_CollapseOnTank2", 0, 1.0f);

        soldierAnims[0].Play("Soldier_Collapse_Front", 0, 1.0f);
        soldierAnims[1].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[2].Play("Soldier_Collapse_Front", 0, 1.0f);
        soldierAnims[3].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[4].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[5].Play("Soldier_Collapse_Front", 0, 1.0f);

        for (int i = 0; i < groundDeterioration.Length; i++)
        {
            groundDeterioration[i].SetActive(true);
        }

        smartS.MasterInitiateParticles(2);
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
    }

    public void SecondTankDestroyHelper()
    {
        // Matches TankFireExtinguishedHelper, except that particle index 0 is started as well as
        // 2.
        soldierOnTankAnim.Play("Soldier_CollapseOnTank2", 0, 1.0f);

        soldierAnims[0].Play("Soldier_Collapse_Front", 0, 1.0f);
        soldierAnims[1].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[2].Play("Soldier_Collapse_Front", 0, 1.0f);
        soldierAnims[3].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[4].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[5].Play("Soldier_Collapse_Front", 0, 1.0f);

        for (int i = 0; i < groundDeterioration.Length; i++)
        {
            groundDeterioration[i].SetActive(true);
        }

        smartS.MasterInitiateParticles(0);
        smartS.MasterInitiateParticles(2);
        smartS.MasterDeactivateObject(0);
        smartS.MasterActivateObject(1);
    }

    public void MineHasExplodedHelper()
    {
        // Restores the state right after the mine: the shooters sit at the end of the
        // Shooting_Stand2 and Shooting_HalfStand2 states and turrets 1 and 2 are shown. Tank
        // speeds and tread animations are left untouched.
        soldierOnTankAnim.Play("Soldier_CollapseOnTank2", 0, 1.0f);

        soldierAnims[0].Play("Soldier_Collapse_Front", 0, 1.0f);
        soldierAnims[1].Play("Soldier_Collapse_Back", 0, 1.0f);
        soldierAnims[2].Play("Shooting_Stand2", 0, 1.0f);
        soldierAnims[3].Play("Shooting_HalfStand2", 0, 1.0f);
        soldierAnims[4].Play("Shooting_HalfStand2", 0, 1.0f);
        soldierAnims[5].Play("Shooting_Stand2", 0, 1.0f);

        turrets[1].SetActive(true);
        turrets[2].SetActive(true);

        smartS.MasterInitiateParticles(3);
    }

    /// <summary>
    /// Each physics step overwrites every tank's velocity with (tankSpeed, 0), so zeroing tankSpeed
    /// stops the tanks on the next step.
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
