/*
 * Fades a looping clip in on the shared AudioPlayer's first loop source. StartRainSound zeroes the
 * volume, starts clip 0 and runs RainSound, which raises the volume toward the stored bgmVol;
 * PlayRainSound restarts the clip with no fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioControl_Advance : MonoBehaviour
{
    public AudioClip[] audioClips;

    public void StartRainSound()
    {
        AudioPlayer.instance.sfxLoopSource1.volume = 0f;
        AudioPlayer.instance.PlaySFXLoop1(audioClips[0]);
        StartCoroutine("RainSound");
    }

    IEnumerator RainSound()
    {
        while (AudioPlayer.instance.sfxLoopSource1.volume <= GameManager.instance.volume["bgmVol"])
        {
            AudioPlayer.instance.sfxLoopSource1.volume = AudioPlayer.instance.sfxLoopSource1.volume + 0.01f;
            // Each 0.01 step waits half a second, so reaching 0.5 takes about 25 seconds.
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void PlayRainSound()
    {
        AudioPlayer.instance.PlaySFXLoop1(audioClips[0]);
    }
}
