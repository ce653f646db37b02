/*
 * Slides every aircraft leftward once ActivateAircrafts sets the speed and flag, and hides this
 * whole object thirty seconds after activation.
 */
using System.Collections;
using UnityEngine;

public class AirCraftControl : MonoBehaviour
{
    public GameObject[] aircrafts;
    public float speed;
    public bool activate;

    public void ActivateAircrafts()
    {
        speed = 5f;
        activate = true;
        StartCoroutine("Aircrafts");
    }

    IEnumerator Aircrafts()
    {
        // Deactivating this object also stops FixedUpdate, so the aircraft stop moving when it
        // hides.
        yield return new WaitForSeconds(30f);
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (activate)
        {
            for (int i = 0; i < aircrafts.Length; i++)
            {
                // Moves along local x. With the default 0.02 s physics step, a speed of 5 gives 5
                // × 0.02 = 0.1 units per step.
                aircrafts[i].transform.Translate(-speed * Time.deltaTime, 0f, 0f);
            }
        }
    }
}
