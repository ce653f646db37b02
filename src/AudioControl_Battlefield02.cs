/*
 * Plays the same kind of battlefield sound as the first battlefield controller, but Start begins
 * all three loops and the random one-shot coroutines at once. AircraftFlyOver plays clip 5 and
 * runs a timeline with explosions (clips 3 and 4) at 15, 16.5 and 18.5 seconds. loopClip is
 * cleared after the second explosion, so the random one-shots stop once their pending wait ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioControl_Battlefield02 : MonoBehaviour
{
    public AudioClip[] audioClips;

    public AudioClip[] battlefieldClips;
    public AudioClip[] battlefieldClips2;

    private void Start()
    {
        AudioPlayer.instance.PlaySFXLoop1(audioClips[0]);
        AudioPlayer.instance.PlaySFXLoop2(audioClips[2]);
        AudioPlayer.instance.PlaySFXLoop3(audioClips[1]);

        StartBattleFieldSound();
    }

    public void StartBattleFieldSound()
    {
        AudioPlayer.instance.loopClip = true;
        StartCoroutine("Battlefield");
        StartCoroutine("Battlefield2");
    }

    IEnumerator Battlefield()
    {
        while (AudioPlayer.instance.loopClip == true)
        {
            float waitTime = Random.Range(2f, 4f);
            // Gaps run 2 to 4 seconds here and 3 to 7 in Battlefield2, so the two streams keep
            // independent timing.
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

    public void StartExplosion()
    {
        AudioPlayer.instance.PlaySFX3(audioClips[3]);
        AudioPlayer.instance.PlaySFX4(audioClips[4]);
    }

    public void AircraftFlyOver()
    {
        StartCoroutine("Aircraft");
        AudioPlayer.instance.PlaySFX3(audioClips[5]);
    }

    IEnumerator Aircraft()
    {
        AudioPlayer.instance.PlaySFX3(audioClips[5]);
        yield return new WaitForSeconds(15f);
        StartExplosion();
        yield return new WaitForSeconds(1.5f);
        StartExplosion();
        // Clears the shared flag that both random loops test, ending them after their current
        // wait; the third explosion still plays 2 seconds later.
        AudioPlayer.instance.loopClip = false;
        yield return new WaitForSeconds(2f);
        StartExplosion();
    }
}
