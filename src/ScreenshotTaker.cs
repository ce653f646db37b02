/*
 * Saves a screenshot named after the scene that was active at Start, so each capture in that scene
 * overwrites the previous file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenshotTaker : MonoBehaviour {
    string currentSceneName;

    void Start()
    {
        currentSceneName = SceneManager.GetActiveScene().name;
    }

    public void TakeScreenShot()
    {
        ScreenCapture.CaptureScreenshot("Screenshot_" + currentSceneName + ".png");
        Debug.Log("Screenshot captured: " + "Screenshot_" + currentSceneName + ".png");
    }
}
