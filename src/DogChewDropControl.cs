/*
 * Keeps this body kinematic for five seconds, then lets physics take over, and fires event
 * callback 0 four seconds after that. From Start onward, every physics step moves jikyle and lex
 * right at 0.3 units/s while this component is enabled.
 */
using System.Collections;
using UnityEngine;

public class DogChewDropControl : MonoBehaviour
{
    SmartUtilities smartS;
    public GameObject jikyle;
    public GameObject lex;
    public float moveSpeed;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        // Kinematic is set in Awake, so the body cannot fall before the coroutine releases it.
        GetComponent<Rigidbody2D>().isKinematic = true;
    }
    
    void Start()
    {
        moveSpeed = 0.3f;
        StartCoroutine("DogChewDrop");
    }

    IEnumerator DogChewDrop()
    {
        yield return new WaitForSeconds(5f);
        // Once isKinematic is false, gravity and collisions act on the body.
        GetComponent<Rigidbody2D>().isKinematic = false;
        yield return new WaitForSeconds(4f);
        smartS.MasterEventCallBack(0);
    }

    void FixedUpdate()
    {
        jikyle.transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);
        lex.transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);
    }
}
