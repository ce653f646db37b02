/*
 * Single-tank version of the advance. TimeToMove sets the speeds and starts the tread animation,
 * FixedUpdate applies the speeds every physics step, and MineHasExploded stops the tank half a
 * second later and shows the turret.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Brigade3Control : MonoBehaviour
{
    public GameObject tank, turret, tankTreads;
    public GameObject[] wheels;

    Rigidbody2D tRB;

    Animator tankTreadAnim;

    public float tankSpeed, tankWheelSpeed;

    void Awake()
    {
        tRB = tank.GetComponent<Rigidbody2D>();
        tankTreadAnim = tankTreads.GetComponent<Animator>();
    }

    public void TimeToMove()
    {
        tankSpeed = -0.5f;
        tankWheelSpeed = 50.0f;

        tankTreadAnim.SetBool("animate", true);
    }

    public void MineHasExploded()
    {
        StartCoroutine("StopTank");
    }

    /// <summary>
    /// The turret appears only once the tank has stopped, 0.5 s after MineHasExploded.
    /// </summary>
    IEnumerator StopTank()
    {
        yield return new WaitForSeconds(0.5f);

        tankSpeed = 0.0f;
        tankWheelSpeed = 0.0f;

        tankTreadAnim.SetBool("animate", false);

        turret.SetActive(true);
    }

    void FixedUpdate()
    {
        tRB.velocity = new Vector2(tankSpeed, 0.0f);

        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].transform.Rotate(Vector3.forward * Time.deltaTime * tankWheelSpeed);
        }
    }
}
