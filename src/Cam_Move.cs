using UnityEngine;

public class Cam_Move : MonoBehaviour
{
    public Transform[] target;
    private Vector3 originalPosition;
    public int targetIndex;

    public float speed;

    public bool move;

    public void StartCameraMove(int targetID)
    {
        // targetID must be a valid index into the target array, or FixedUpdate throws every step.
        targetIndex = targetID;
        move = true;
    }

    private void FixedUpdate()
    {
        if (move)
        {
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target[targetIndex].position, step);

            // MoveTowards lands exactly on the target when within one step, so this check reliably
            // ends the move.
            if (transform.position == target[targetIndex].position)
            {
                move = false;
            }
        }
    }
}
