/*
 * Gives other objects one entry point to the camera's shake/flash, zoom and move scripts on the
 * same GameObject, passing each call on unchanged. Awake looks up only the components whose use
 * flags are set, so calling a method whose flag was off at Awake throws a NullReferenceException.
 */
using UnityEngine;

public class SmartCamera : MonoBehaviour
{
    private Cam_ShakeFlash shakeS;
    private Cam_Zoom zoomS;
    private Cam_Move moveS;

    public bool useShakeFlash;
    public bool useZoom;
    public bool useMove;

    private void Awake()
    {
        if(useShakeFlash == true)
        {
            shakeS = this.GetComponent<Cam_ShakeFlash>();
        }
        if (useZoom == true)
        {
            zoomS = this.GetComponent<Cam_Zoom>();
        }
        if(useMove == true)
        {
            moveS = this.GetComponent<Cam_Move>();
        }
    }

    public void ShakeCamera()
    {
        shakeS.StartShake();
    }

    public void FlashCamera()
    {
        shakeS.StartFlash();
    }

    public void ShakeAndFlash()
    {
        shakeS.StartShake();
        shakeS.StartFlash();
    }

    public void ZoomCamera(int targetID)
    {
        zoomS.StartFocus(targetID);
    }

    public void EndZoom()
    {
        zoomS.EndFocus();
    }

    public void StartCameraMove(int targetID)
    {
        moveS.StartCameraMove(targetID);
    }
}
