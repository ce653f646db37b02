/*
 * Plays two clips at random intervals on the shared AudioPlayer for as long as its loopClip flag,
 * set in Start, stays true. Clip 0 plays every 15 to 25 seconds on SFX source 1, and clip 1 every
 * 10 to 20 seconds on source 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioControl_Forest : MonoBehaviour
{
    public AudioClip[] audioClips;

    /// <summary>
    /// Separate fields, so each coroutine keeps its own delay.
    /// </summary>
    private float waitTime;
    private float waitTime2;

    private void Start()
    {
        AudioPlayer.instance.loopClip = true;
        StartCoroutine("ForestSound");
        StartCoroutine("RavenSound");
    }

    IEnumerator ForestSound()
    {
        while (AudioPlayer.instance.loopClip == true)
        {
            waitTime = Random.Range(15f, 25f);

            yield return new WaitForSeconds(waitTime);
            AudioPlayer.instance.PlaySFX1(audioClips[0]);
        }
    }

    IEnumerator RavenSound()
    {
        while (AudioPlayer.instance.loopClip == true)
        {
            waitTime2 = Random.Range(10f, 20f);

            yield return new WaitForSeconds(waitTime2);
            AudioPlayer.instance.PlaySFX2(audioClips[1]);
        }
    }
}
