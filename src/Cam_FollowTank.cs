/*
 * Follows tankToFollow horizontally while shrinking the camera's starting x offset from the tank
 * to zero over seven seconds. Each FixedUpdate smooth-damps x toward the tank's x plus the current
 * offset, then clamps it between minPos.x and maxPos.x.
 */
using UnityEngine;

public class Cam_FollowTank : MonoBehaviour
{
    public GameObject tankToFollow;

    private Vector2 startPos;
    private Vector2 endPos;
    private Vector2 offset;
    private Vector2 velocity;

    public Vector3 minPos, maxPos; //FOR X

    public float smoothTimeX;
    public float smoothTimeY;

    private float lerpTime;
    private float currentLerpTime;

    void Start()
    {
        startPos = new Vector2(transform.position.x, transform.position.y);
        endPos = new Vector2(tankToFollow.transform.position.x, transform.position.y);
        lerpTime = 7f;
    }

    private void FixedUpdate()
    {
        currentLerpTime += Time.deltaTime;
        // perc is computed before the clamp, so it can pass 1 on the last step; Vector2.Lerp
        // clamps t, so the offset stops at zero. For example, after 3.5 s an initial gap of 4 has
        // shrunk to 2.
        float perc = currentLerpTime / lerpTime;
        if (currentLerpTime > lerpTime)
        {
            currentLerpTime = lerpTime;
        }
        offset = Vector2.Lerp(startPos - endPos, Vector2.zero, perc);

        float posX = Mathf.SmoothDamp(transform.position.x, tankToFollow.transform.position.x + offset.x, ref velocity.x, smoothTimeX);
        transform.position = new Vector3(posX, transform.position.y, transform.position.z);

        //SETTING MIN/MAX FOR X
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPos.x, maxPos.x), transform.position.y, transform.position.z);
    }
}
