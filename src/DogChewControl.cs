/*
 * Releases the chew into the physics simulation by making its body dynamic and enabling every
 * collider on the object. After a fixed delay it shows object 0.
 */
using UnityEngine;
using System.Collections;

public class DogChewControl : MonoBehaviour
{
    Collider2D[] col;
    Rigidbody2D rb;
    SmartUtilities smartS;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        col = GetComponents<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
    }

    public void ActivateDogChew()
    {
        rb.isKinematic = false;
        for (int i = 0; i < col.Length; i++)
        {
            col[i].enabled = true;
        }
        StartCoroutine("ShowShadow");
    }

    IEnumerator ShowShadow()
    {
        // The 1.7 s delay gives the chew time to fall before object 0 is activated.
        yield return new WaitForSeconds(1.7f);
        smartS.MasterActivateObject(0);
    }
}
