/*
 * Moves this object to x = 1.31, keeping y. Assigning a Vector2 sets z to 0.
 */
using UnityEngine;

public class TheWholeBrigadeControl : MonoBehaviour
{
    public void SetTransformToCenter()
    {
        transform.position = new Vector2(1.31f, transform.position.y);
    }
}
