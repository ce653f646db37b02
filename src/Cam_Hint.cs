/*
 * Moves the camera to a fixed hint position and later glides it back. StartHintCameraMove saves
 * the current position and arms the move only when the hint is more than 1 unit away on x.
 * EndHintCameraMove starts the return, which moves at 4 units per second of unscaled time so it
 * also runs while paused.
 */
using UnityEngine;

public class Cam_Hint : MonoBehaviour
{
    public Vector3 hintPosition;
    private Vector3 originalPosition;

    [Space(5), Header("SET MIN/MAX CLAMP POSITIONS FOR X"), Space(10)]
    public float minX;
    public float maxX;

    public bool hintMove;
    public bool endHintMove;
    public bool camBackInPosition;
    public bool movableDistance;

    private float speed = 4.0f;

    public void StartHintCameraMove()
    {
        originalPosition = transform.position;
        if(Mathf.Abs(originalPosition.x - hintPosition.x) > 1.0f)
        {
            camBackInPosition = false;
            hintMove = true;
            movableDistance = true;
        }
    }

    public void EndHintCameraMove()
    {
        if(movableDistance)
        {
            hintMove = false;
            endHintMove = true;
        }
        else
        {
            // No move was armed, so the camera never left and counts as back in place at once.
            camBackInPosition = true;
        }
    }

    void Update()
    {
        if (hintMove && !endHintMove)
        {
            transform.position = hintPosition;
            // x is clamped between minX and maxX in both the jump and the return.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), transform.position.y, transform.position.z);
        }
        if (endHintMove && !hintMove)
        {
            float step = speed * Time.unscaledDeltaTime;
            transform.position = Vector3.MoveTowards(transform.position, originalPosition, step);
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), transform.position.y, transform.position.z);


            // Reaching originalPosition clears the flags, so a later hint can arm again.
            if (transform.position == originalPosition)
            {
                endHintMove = false;
                movableDistance = false;
                camBackInPosition = true;
            }
        }
    }
}
