/*
 * Runs a short scene where hidden birds appear, play a fly-away animation and drift upward while
 * acorns drop. Start hides every bird and acorn and works out two targets from the fourth bird's
 * start position. TimeToFlyAway reveals them, hands the acorns to physics and starts the drift in
 * Update. BirdsDestroy deactivates the birds again five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcornsControlHelper : MonoBehaviour
{
    public GameObject[] birds;
    public GameObject[] acorns;

    Vector3 endPos;
    Vector3 endPos2;

    float lerpTime;
    float currentLerpTime;
    public bool timeToFlyAway;

    void Start()
    {
        // Both targets sit 10 units above the local start of bird index 3, one 1 unit to the right
        // and one 2 units to the left, so the birds array needs at least four entries.
        endPos = new Vector3(birds[3].transform.localPosition.x + 1.0f, birds[3].transform.localPosition.y + 10.0f, birds[3].transform.localPosition.z);
        endPos2 = new Vector3(birds[3].transform.localPosition.x - 2.0f, birds[3].transform.localPosition.y + 10.0f, birds[3].transform.localPosition.z);

        for(int z = 0; z < acorns.Length; z++)
        {
            // A kinematic Rigidbody2D ignores gravity, so the hidden acorns stay put until
            // TimeToFlyAway clears this flag and they fall.
            acorns[z].GetComponent<Rigidbody2D>().isKinematic = true;
            acorns[z].SetActive(false);
        }

        for(int k = 0; k < birds.Length; k++)
        {
            birds[k].SetActive(false);
        }

        lerpTime = 60.0f;
    }

    public void TimeToFlyAway()
    {
        timeToFlyAway = true;

        for (int z = 0; z < birds.Length; z++)
        {
            birds[z].SetActive(true);
            birds[z].GetComponent<Animator>().SetBool("flyAway", true);
        }

        for (int z = 0; z < acorns.Length; z++)
        {
            acorns[z].SetActive(true);
            acorns[z].GetComponent<Rigidbody2D>().isKinematic = false;
        }


        StartCoroutine("BirdsDestroy");
    }

    private IEnumerator BirdsDestroy()
    {
        yield return new WaitForSeconds(5.0f);

        for (int z = 0; z < birds.Length; z++)
        {
            birds[z].SetActive(false);
        }
    }

    private void Update()
    {
        if(timeToFlyAway)
        {
            currentLerpTime += Time.deltaTime;
            // Each frame a bird moves the fraction perc of its remaining distance, so motion
            // speeds up as perc grows; after 6 s perc is 0.1, and once currentLerpTime reaches 60
            // the clamp holds perc at 1.
            float perc = currentLerpTime / lerpTime;

            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            birds[0].transform.localPosition = Vector3.Lerp(birds[0].transform.localPosition,endPos,perc);
            birds[1].transform.localPosition = Vector3.Lerp(birds[1].transform.localPosition, endPos2, perc);
            birds[2].transform.localPosition = Vector3.Lerp(birds[2].transform.localPosition, endPos2, perc);
            birds[3].transform.localPosition = Vector3.Lerp(birds[3].transform.localPosition, endPos, perc);


        }
    }
}
