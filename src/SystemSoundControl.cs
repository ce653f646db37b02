/*
 * Plays interface sounds on AudioPlayer's single system source by fixed index into
 * systemAudioClips, which needs at least five entries.
 */
using UnityEngine;

public class SystemSoundControl : MonoBehaviour
{
    public AudioClip[] systemAudioClips;

    public void PlayButtonSound()
    {
        AudioPlayer.instance.PlaySYS(systemAudioClips[0]);
    }

    public void PlayStartSound()
    {
        AudioPlayer.instance.PlaySYS(systemAudioClips[1]);
    }

    public void PlayItemPickupSound()
    {
        // Skipped while any system sound is playing, so rapid pickups do not cut each other off.
        if (!AudioPlayer.instance.sysSource.isPlaying)
        {
            AudioPlayer.instance.PlaySYS(systemAudioClips[2]);
        }
    }

    public void PlayItemSelectSound()
    {
        AudioPlayer.instance.PlaySYS(systemAudioClips[3]);
    }

    public void PlayItemUseSound()
    {
        AudioPlayer.instance.PlaySYS(systemAudioClips[4]);
    }
}
