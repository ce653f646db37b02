/*
 * Starts the scene's splash and, when startZoom is set, eases the main camera's orthographic size
 * from 5.25 to 5.0 over two seconds. While the zoom runs, GameManager.instance.camIsInitialZooming
 * stays true, and Cam_Zoom waits on it. When the time is up, the flag is cleared and the component
 * disables itself; without startZoom it disables itself in Start.
 */
using UnityEngine;

public class SceneOpening : MonoBehaviour
{
    private Camera cam;
    private SplashImageController splashS;

    private float startOrthoSize;
    private float targetOrthoSize;

    private float lerpTime;
    private float currentLerpTime;

    public bool startZoom;

    private void Awake()
    {
        cam = Camera.main;
        splashS = GameObject.FindWithTag("SplashImage").GetComponent<SplashImageController>();
    }

    void Start()
    {
        splashS.SceneOpening();
        if(startZoom) //for levels
        {
            GameManager.instance.camIsInitialZooming = true;
            startOrthoSize = 5.25f;
            targetOrthoSize = 5.0f;
            lerpTime = 2f;
        }
        else
        {
            this.enabled = false;
        }
    }

    void Update()
    {
        if (startZoom)
        {
            // This uses scaled time, so a paused game holds the zoom and keeps camIsInitialZooming
            // set.
            currentLerpTime += Time.deltaTime;
            float perc = currentLerpTime / lerpTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                GameManager.instance.camIsInitialZooming = false;
                startZoom = false;
                this.enabled = false;
            }
            cam.orthographicSize = Mathf.Lerp(startOrthoSize, targetOrthoSize, perc);
        }
    }
}
