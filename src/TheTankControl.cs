/*
 * Starts the tank through SmartUtilities' rigidbody move and spins its wheels and treads. A mine
 * explosion stops all three and activates object 0. Overheating plays particles 0 and hides object
 * 0 again.
 */
using UnityEngine;

public class TheTankControl : MonoBehaviour
{
    SmartUtilities smartS;
    public GameObject[] wheels;
    public GameObject tankTreads;
    Animator tankTreadAnim;
    public float tankWheelSpeed;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        tankTreadAnim = tankTreads.GetComponent<Animator>();
    }

	public void TimeToMove()
    {
        smartS.MasterMoveRigidBody(-0.5f, 0f);
        // 50 degrees per second is 1 degree per 0.02 s physics step in FixedUpdate.
        tankWheelSpeed = 50f;
        tankTreadAnim.SetBool("animate", true);
    }

    public void MineHasExploded()
    {
        smartS.MasterStopRigidBody();
        tankWheelSpeed = 0f;
        tankTreadAnim.SetBool("animate", false);
        // Object 0 is shown here and hidden again by TankIsOverHeated, so these two calls are
        // expected in this order.
        smartS.MasterActivateObject(0);
    }

    public void TankIsOverHeated()
    {
        smartS.MasterInitiateParticles(0);
        smartS.MasterDeactivateObject(0);
    }

    void FixedUpdate()
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].transform.Rotate(Vector3.forward * Time.deltaTime * tankWheelSpeed);
        }
    }
}
