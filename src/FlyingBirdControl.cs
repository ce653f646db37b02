using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the object still for 10 s after Start, then moves it right every physics step at
/// moveSpeed.
/// </summary>
public class FlyingBirdControl : MonoBehaviour
{
    public float moveSpeed;
    public bool fly;

    void Start()
    {
        StartCoroutine("Appear");
    }

    IEnumerator Appear()
    {
        yield return new WaitForSeconds(10f);
        fly = true;
    }

    private void FixedUpdate()
    {
        if (fly)
        {
            transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);
        }
    }
}
