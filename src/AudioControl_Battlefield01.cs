/*
 * Drives battlefield sound on the shared AudioPlayer. Clip 0 loops from Start, and StartTankEngine
 * fades clips 2 and 1 in together on loop sources 2 and 3. StartBattleFieldSound sets the shared
 * loopClip flag and runs two coroutines that play random one-shots at random gaps until that flag
 * is cleared. Explosion layers clips 3 and 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioControl_Battlefield01 : MonoBehaviour
{
    public AudioClip[] audioClips;

    public AudioClip[] battlefieldClips;
    public AudioClip[] battlefieldClips2;

    private void Start()
    {
        AudioPlayer.instance.PlaySFXLoop1(audioClips[0]);
    }

    public void StartTankEngine()
    {
        StartCoroutine("TankEngine");
    }

    IEnumerator TankEngine()
    {
        // Both sources start silent so the climb below starts from zero; only source 2 is tested,
        // and source 3 rises in step with it.
        AudioPlayer.instance.sfxLoopSource2.volume = 0f;
        AudioPlayer.instance.sfxLoopSource3.volume = 0f;
        AudioPlayer.instance.PlaySFXLoop2(audioClips[2]);
        AudioPlayer.instance.PlaySFXLoop3(audioClips[1]);

        while (AudioPlayer.instance.sfxLoopSource2.volume < GameManager.instance.volume["sfxVol"])
        {
            AudioPlayer.instance.sfxLoopSource2.volume = AudioPlayer.instance.sfxLoopSource2.volume + 0.01f;
            AudioPlayer.instance.sfxLoopSource3.volume = AudioPlayer.instance.sfxLoopSource3.volume + 0.01f;

            yield return new WaitForSeconds(0.01f);
        }

    }

    public void StartBattleFieldSound()
    {
        AudioPlayer.instance.loopClip = true;
        StartCoroutine("Battlefield");
        StartCoroutine("Battlefield2");
    }

    IEnumerator Battlefield()
    {
        // The clip is chosen before the wait and played after it, so clearing loopClip mid-wait
        // still lets one more clip play. Random.Range with ints excludes the upper bound, so the
        // index stays in range for a non-empty array.
        while (AudioPlayer.instance.loopClip == true)
        {
            float waitTime = Random.Range(2f, 4f);
            AudioClip clip = battlefieldClips[Random.Range(0, battlefieldClips.Length)];

            yield return new WaitForSeconds(waitTime);
            AudioPlayer.instance.PlaySFX1(clip);
        }
    }

    IEnumerator Battlefield2()
    {
        while (AudioPlayer.instance.loopClip == true)
        {
            float waitTime = Random.Range(3f, 7f);
            AudioClip clip = battlefieldClips2[Random.Range(0, battlefieldClips2.Length)];

            yield return new WaitForSeconds(waitTime);
            AudioPlayer.instance.PlaySFX2(clip);
        }
    }

    public void Explosion()
    {
        AudioPlayer.instance.PlaySFX3(audioClips[3]);
        AudioPlayer.instance.PlaySFX4(audioClips[4]);
    }
}
