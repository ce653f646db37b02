/*
 * Once FireEnemyMortar is called, moves toward target every frame at speed units per second,
 * stopping exactly on it because MoveTowards never overshoots.
 */
using UnityEngine;

public class EnemyMortar : MonoBehaviour
{

    public Transform target;
    public float speed;
    public bool fire;

    public void FireEnemyMortar()
    {
        fire = true;
    }

    void Update()
    {
        if (fire)
        {
            var step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        }
    }
}
