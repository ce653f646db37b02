/*
 * Shows a frame rate on a Text every half second, taken from the latest frame's delta time rather
 * than an average.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    float fps;

    [SerializeField]
    public Text show;

    bool countFps;

    IEnumerator Start()
    {
        countFps = true;
        while (countFps)
        {
            show.text = Math.Round(fps, 0).ToString() + "fps";

            yield return new WaitForSeconds(0.5f);
        }
    }

    //GET THE NUMBER OF FPS
    void Update()
    {
        // A 0.02 s frame gives 1 / 0.02 = 50 fps.
        fps = 1 / Time.deltaTime;
    }
}
