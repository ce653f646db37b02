using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Cam_ShakeFlash : MonoBehaviour
{
    private Image flashImage;

    private float shakeAmount;
    public Vector3 originalPos; //orig pos of camera
    private Vector2 shakePos;
    public bool shake;
    public int flashRepeatCount;

    private void Awake()
    {
        // Awake needs a UI Image tagged "FlashImage" in the scene.
        flashImage = GameObject.FindWithTag("FlashImage").GetComponent<Image>();
        shakeAmount = 0.03f;
    }

    public void StartFlash()
    {
        StartCoroutine("Flash");
    }

    public void StartShake()
    {
        // The shake is centred on this position and returns to it afterwards, so any camera
        // movement during the shake is overwritten. A shake started during another keeps its
        // centre and lasts a full second from now.
        if (!shake)
        {
            originalPos = transform.position;
        }
        shake = true;
        StopCoroutine("StopShake");
        StartCoroutine("StopShake");
        StartCoroutine("Shake");
    }

    IEnumerator StopShake()
    {
        // The shake lasts one real second. Realtime waits keep it working at timeScale 0.
        yield return new WaitForSecondsRealtime(1f);
        shake = false;
    }

    IEnumerator Shake()
    {
        while (shake)
        {
            // Each step the camera is offset up to 0.03 units in any direction, and z is kept.
            shakePos = Random.insideUnitCircle * shakeAmount;
            transform.position = new Vector3(originalPos.x + shakePos.x, originalPos.y + shakePos.y, transform.position.z); //move cam
            yield return new WaitForSecondsRealtime(0.01f);
        }
        transform.position = originalPos;
    }

    IEnumerator Flash()
    {
        flashRepeatCount = 0;
        // The counter runs from 0 to 5, giving six on/off cycles of at least two frames each.
        while (flashRepeatCount <= 5)
        {
            flashImage.enabled = true;
            yield return new WaitForSecondsRealtime(0.01f);
            flashImage.enabled = false;
            yield return new WaitForSecondsRealtime(0.01f);
            flashRepeatCount++;
        }
    }
}
