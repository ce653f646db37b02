/*
 * Zooms the camera onto one of targetObject's transforms and back out, pausing the follow and
 * parallax scripts meanwhile. StartFocus tells CanvasManager the zoom is on, then WaitForZoom
 * waits for GameManager's opening zoom to end plus one second before disabling those scripts and
 * setting focus. Update lerps position and orthographic size over 1.5 s of unscaled time. EndFocus
 * runs the reverse lerp, and EndZoom restores the scripts and tells CanvasManager the zoom is off.
 */
using System.Collections;
using UnityEngine;

public class Cam_Zoom : MonoBehaviour
{
    private CanvasManager canvasS;
    private Cam_Follow followCamS;
    private Cam_BgParallax parallaxCamS;

    private int targetIndex;
    private Vector3 originalPos;
    private float targetOrthoSize;
    private float originalOrthoSize;

    private bool focus;
    private bool unfocus;
    private bool waitingToZoom;

    private float lerpTime;
    private float currentLerpTime;

    [Space(5), Header("CHECK IF EXIST"), Space(5)]
    public bool followCam;
    public bool parallaxCam;

    [Header("ASSIGN CAMERA TARGET OBJs")]
    [Space(5)]
    [Space(5)]
    public Transform[] targetObject;

    public bool deactivatedHint;

    private void Awake()
    {
        canvasS = GameObject.FindWithTag("CanvasManager").GetComponent<CanvasManager>();
        if (followCam)
        {
            followCamS = this.GetComponent<Cam_Follow>();
        }
        if(parallaxCam)
        {
            parallaxCamS = this.GetComponent<Cam_BgParallax>();
        }
    }

    private void Start()
    {
        originalOrthoSize = 5.0f;
        // At the halfway point of 0.75 s, the size is midway between 5.0 and 3.8, which is 4.4.
        targetOrthoSize = 3.8f;
        lerpTime = 1.5f;
    }

    public void StartFocus(int target)
    {
        canvasS.CamZoomOn();
        targetIndex = target;
        // The unfocus lerp returns the camera to this pre-zoom position.
        originalPos = transform.position;
        waitingToZoom = true;
        StartCoroutine("WaitForZoom");
    }

    IEnumerator WaitForZoom()
    {
        while (GameManager.instance.camIsInitialZooming == true)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        PrepareForZoom();
        currentLerpTime = 0.0f;
        waitingToZoom = false;
        focus = true;
    }

    public void EndFocus()
    {
        // A zoom still waiting to begin is called off. The camera has not moved, so it ends here.
        if (waitingToZoom)
        {
            StopCoroutine("WaitForZoom");
            waitingToZoom = false;
            EndZoom();
            return;
        }
        currentLerpTime = 0.0f;
        unfocus = true;
        focus = false;
    }

    void Update()
    {
        if (focus == true && unfocus == false)
        {
            currentLerpTime += Time.unscaledDeltaTime;
            // perc can pass 1 on the last frame; Lerp clamps t, so the camera ends exactly on the
            // target at size 3.8.
            float perc = currentLerpTime / lerpTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                // Clearing focus stops further updates, but the camera stays on the target until
                // EndFocus is called.
                focus = false;
            }
            transform.position = Vector3.Lerp(originalPos, targetObject[targetIndex].position, perc);
            Camera.main.orthographicSize = Mathf.Lerp(originalOrthoSize, targetOrthoSize, perc);
        }
        if(unfocus == true && focus == false)
        {
            currentLerpTime += Time.unscaledDeltaTime;
            float perc = currentLerpTime / lerpTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                // EndZoom clears unfocus, but the lerp below still runs this frame and places the
                // camera exactly at originalPos.
                EndZoom();
            }
            transform.position = Vector3.Lerp(targetObject[targetIndex].position, originalPos, perc);
            Camera.main.orthographicSize = Mathf.Lerp(targetOrthoSize, originalOrthoSize, perc);
        }
    }

    void PrepareForZoom()
    {
        if(followCam)
        {
            followCamS.enabled = false;
        }
        if(parallaxCam)
        {
            parallaxCamS.enabled = false;
        }
    }

    void EndZoom()
    {
        canvasS.CamZoomOff();
        if(followCam)
        {
            followCamS.enabled = true;
        }
        if(parallaxCam)
        {
            parallaxCamS.enabled = true;
        }
        unfocus = false;
    }
}
