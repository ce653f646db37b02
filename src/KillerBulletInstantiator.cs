/*
 * After InitiateBullet, moves toward target each physics step. On touching an object tagged
 * "Jikyle2" or "GournamiFinal", it saves the matching checkpoint and deactivates itself; the
 * second tag also fires event 0.
 */
using UnityEngine;

public class KillerBulletInstantiator : MonoBehaviour
{
    SmartSave saveS;
    SmartUtilities smartS;

    public Transform target;
    public float speed;

    public string tagName;

    public bool fire;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();
    }

    public void InitiateBullet()
    {
        fire = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Jikyle2")
        {
            saveS.SaveCheckPoint(CheckPoints.BFDJikyleHit);
            gameObject.SetActive(false);
        }

        if (other.gameObject.tag == "GournamiFinal")
        {
            saveS.SaveCheckPoint(CheckPoints.BFD02GournaomiHit);
            smartS.MasterEventCallBack(0);
            gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (fire)
        {
            // MoveTowards limits each step to speed times the fixed step and stops on target
            // without overshooting.
            var step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        }
    }
}
