/*
 * Moves the transform at stored speeds on every physics step until StopTranslate zeroes them;
 * Translate works in local space by default.
 */
using UnityEngine;

public class Initiator_MoveTranslate : MonoBehaviour {
    float moveSpeedH;
    float moveSpeedV;

    //START MOVING
    public void MoveTranslate(float speedHorizontal, float speedVertical)
    {
        moveSpeedH = speedHorizontal;
        moveSpeedV = speedVertical;
    }

    //STOP MOVING
    public void StopTranslate()
    {
        moveSpeedH = 0;
        moveSpeedV = 0;
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, deltaTime is the fixed step. A speed of 2 with a 0.02 s step moves
        // 0.04 per step, 2 units per second.
        transform.Translate(moveSpeedH * Time.deltaTime, moveSpeedV * Time.deltaTime , 0);
    }
}
