using UnityEngine;
using System.Collections;

/// <summary>
/// Sends the object across the screen again and again for a menu backdrop. Each pass waits 10–30 s,
/// starts at x = -12 with a random height, and moves right for 55 s at a random speed before
/// stopping.
/// </summary>
public class FlyingBirdMainMenu : MonoBehaviour
{
    public float moveSpeed;
    float waitTime;
    bool fly;

    Vector3 startPos;

    void Start()
    {
        fly = true;
        StartCoroutine("FlyBird");
    }

    IEnumerator FlyBird()
    {
        // fly is never cleared, so this loop runs for the object's whole life.
        while (fly)
        {
            yield return new WaitForSeconds(Random.Range(10f, 30f));
            startPos = new Vector3(-12f, Random.Range(0f, 4.5f), 0f);
            transform.position = startPos;
            moveSpeed = Random.Range(0.45f, 0.6f);
            // At the top speed of 0.6, a 55 s pass covers about 33 units, ending near x = 21.
            yield return new WaitForSeconds(55f);
            moveSpeed = 0f;
        }
    }

    private void FixedUpdate()
    {
        if (fly)
        {
            transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);
        }
    }
}
