/*
 * Keeps the camera at its starting horizontal offset from the object tagged Player, but only in
 * steps where PlayerControl reports walking left or right. Only x moves, and it is clamped between
 * minPos.x and maxPos.x.
 */
using UnityEngine;

public class Cam_Follow : MonoBehaviour
{
    private GameObject player;
    private PlayerControl playerS;

    private Vector2 offset;
    private Vector2 velocity;

    public Vector3 minPos, maxPos; //FOR X

    private float smoothTimeX;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player");
        playerS = player.GetComponent<PlayerControl>();
    }

    private void Start()
    {
        offset = transform.position - player.transform.position; //distance bet 2 things
        // A smooth time of 0 makes SmoothDamp land on the target almost at once, so the camera
        // tracks without lag.
        smoothTimeX = .0f;
    }

    private void FixedUpdate()
    {
        if (playerS.walkLeft == true || playerS.walkRight == true)
        {
            float posX = Mathf.SmoothDamp(transform.position.x, player.transform.position.x + offset.x, ref velocity.x, smoothTimeX);
            transform.position = new Vector3(posX, transform.position.y, transform.position.z);

            //SETTING MIN/MAX FOR X
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPos.x, maxPos.x), transform.position.y, transform.position.z);
        }
    }
}
