/*
 * Keeps one set of audio channels alive across scene loads and lets other scripts play, stop and
 * fade them. Each Play method swaps one source's clip and restarts it, and the Stop methods halt
 * sources. Fades run as coroutines started by name. They share the flag pairs
 * decreaseVol1/increaseVol1 and decreaseVol2/increaseVol2: the fade-out and fade-in methods clear
 * the opposite flag and stop the opposite coroutine, and a loop exits at its next check once its
 * own flag is cleared. Target levels are read from GameManager.instance.volume under "sfxVol" and
 * "bgmVol", so GameManager must exist before a fade-in or reset completes.
 */
using System.Collections;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Set by the first AudioPlayer to wake, and stays null until that Awake has run; callers reach
    /// the channels through it.
    /// </summary>
    public static AudioPlayer instance;

    public AudioSource sysSource;
    public AudioSource soundtrackSource;
    public AudioSource soundtrackSource2;
    public AudioSource sfxSource1;
    public AudioSource sfxSource2;
    public AudioSource sfxSource3;
    public AudioSource sfxSource4;
    /// <summary>
    /// The loop sources fade as a group, and only sfxLoopSource1's volume decides when an SFX fade
    /// ends, so the other two take the same steps whatever their own levels.
    /// </summary>
    public AudioSource sfxLoopSource1;
    public AudioSource sfxLoopSource2;
    public AudioSource sfxLoopSource3;

    /// <summary>
    /// Direction flags that the fade coroutines read on every step. The ...1 pair belongs to the
    /// loop-effect fades and ResetAudio, and the ...2 pair to the soundtrack fades.
    /// </summary>
    public bool decreaseVol1;
    public bool decreaseVol2;
    public bool increaseVol1;
    public bool increaseVol2;

    public bool loopClip;

    /// <summary>
    /// False while ResetAudio fades and stops the effect sources, and true once every SFX source is
    /// stopped and back at the sfxVol level. Other scripts can read it to learn when a reset has
    /// finished.
    /// </summary>
    public bool audioResetReady;

    private void Awake()
    {
        // A second AudioPlayer that arrives with a newly loaded scene destroys its own GameObject,
        // so the one carried over by DontDestroyOnLoad keeps playing without a break.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void PlaySYS(AudioClip sysClip)
    {
        // Assigning the clip before Play replaces whatever the source was playing; the other Play
        // methods do the same on their own sources.
        sysSource.clip = sysClip;
        sysSource.Play();
    }

    public void PlaySoundTrack(AudioClip soundtrackClip)
    {
        soundtrackSource.clip = soundtrackClip;
        soundtrackSource.Play();
    }

    public void PlaySoundTrack2(AudioClip soundtrackClip)
    {
        soundtrackSource2.clip = soundtrackClip;
        soundtrackSource2.Play();
    }

    public void PlaySFX1(AudioClip sfxClip)
    {
        sfxSource1.clip = sfxClip;
        sfxSource1.Play();
    }

    public void PlaySFX2(AudioClip sfxClip)
    {
        sfxSource2.clip = sfxClip;
        sfxSource2.Play();
    }

    public void PlaySFX3(AudioClip sfxClip)
    {
        sfxSource3.clip = sfxClip;
        sfxSource3.Play();
    }

    public void PlaySFX4(AudioClip sfxClip)
    {
        sfxSource4.clip = sfxClip;
        sfxSource4.Play();
    }

    public void PlaySFXLoop1(AudioClip sfxLoopClip)
    {
        sfxLoopSource1.clip = sfxLoopClip;
        sfxLoopSource1.Play();
    }

    public void PlaySFXLoop2(AudioClip sfxLoopClip)
    {
        sfxLoopSource2.clip = sfxLoopClip;
        sfxLoopSource2.Play();
    }

    public void PlaySFXLoop3(AudioClip sfxLoopClip)
    {
        sfxLoopSource3.clip = sfxLoopClip;
        sfxLoopSource3.Play();
    }

    public void StopSoundTrack()
    {
        soundtrackSource.Stop();
    }

    public void StopSoundTrack2()
    {
        soundtrackSource2.Stop();
    }

    public void StopSFX1()
    {
        sfxSource1.Stop();
    }

    public void StopSFX2()
    {
        sfxSource2.Stop();
    }

    public void StopSFX3()
    {
        sfxSource3.Stop();
    }

    public void StopSFX4()
    {
        sfxSource4.Stop();
    }

    public void StopSFXLoop1()
    {
        sfxLoopSource1.Stop();
    }

    public void StopSFXLoop2()
    {
        sfxLoopSource2.Stop();
    }

    public void StopSFXLoop3()
    {
        sfxLoopSource3.Stop();
    }

    /// <summary>
    /// Silences the one-shot SFX sources at once and fades the three loop sources out. Stopping
    /// SFXVolumeToCurrent and clearing increaseVol1 first keeps a running fade-in from pushing the
    /// level back up.
    /// </summary>
    public void VolumeToZero()
    {
        increaseVol1 = false;
        decreaseVol1 = true;
        StopCoroutine("SFXVolumeToCurrent");
        sfxSource1.volume = 0;
        sfxSource2.volume = 0;
        sfxSource3.volume = 0;
        sfxSource4.volume = 0;
        StartCoroutine("SFXVolumeToZero");
    }

    /// <summary>
    /// Lowers each loop source by 0.03 per step, waiting 0.01 s of real time between steps, so a
    /// level of 1.0 reaches zero in about 34 steps. WaitForSecondsRealtime keeps the fade moving
    /// while Time.timeScale is 0. The assignments after the loop pin all three sources at exactly
    /// 0.
    /// </summary>
    IEnumerator SFXVolumeToZero()
    {
        while (sfxLoopSource1.volume >= 0 && decreaseVol1)
        {
            sfxLoopSource1.volume = sfxLoopSource1.volume - 0.03f;
            sfxLoopSource2.volume = sfxLoopSource2.volume - 0.03f;
            sfxLoopSource3.volume = sfxLoopSource3.volume - 0.03f;
            if (sfxLoopSource1.volume <= 0)
            {
                decreaseVol1 = false;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
        sfxLoopSource1.volume = 0f;
        sfxLoopSource2.volume = 0f;
        sfxLoopSource3.volume = 0f;
    }

    /// <summary>
    /// Acts only when sfxLoopSource1 is below the sfxVol level. At or above that level nothing
    /// changes, so a repeated call does not restart a fade.
    /// </summary>
    public void VolumeToCurrentLevel()
    {
        if (sfxLoopSource1.volume < GameManager.instance.volume["sfxVol"])
        {
            // A running SFXVolumeToZero is stopped, and clearing decreaseVol1 makes a running
            // ResetAudio exit at its next check, so a fade-out and a fade-in never fight over the
            // volume.
            decreaseVol1 = false;
            increaseVol1 = true;
            StopCoroutine("SFXVolumeToZero");
            // The one-shot sources jump straight to the target level; only the loop sources ramp.
            sfxSource1.volume = GameManager.instance.volume["sfxVol"];
            sfxSource2.volume = GameManager.instance.volume["sfxVol"];
            sfxSource3.volume = GameManager.instance.volume["sfxVol"];
            sfxSource4.volume = GameManager.instance.volume["sfxVol"];
            StartCoroutine("SFXVolumeToCurrent");
        }
    }

    /// <summary>
    /// Raises the loop sources by 0.01 per step, so going from 0 to an sfxVol of 0.6 takes about 60
    /// real-time steps. The final assignments snap all three to the exact sfxVol value.
    /// </summary>
    IEnumerator SFXVolumeToCurrent()
    {
        while (sfxLoopSource1.volume <= GameManager.instance.volume["sfxVol"] && increaseVol1)
        {
            sfxLoopSource1.volume = sfxLoopSource1.volume + 0.01f;
            sfxLoopSource2.volume = sfxLoopSource2.volume + 0.01f;
            sfxLoopSource3.volume = sfxLoopSource3.volume + 0.01f;
            if (sfxLoopSource1.volume >= GameManager.instance.volume["sfxVol"])
            {
                increaseVol1 = false;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
        sfxLoopSource1.volume = GameManager.instance.volume["sfxVol"];
        sfxLoopSource2.volume = GameManager.instance.volume["sfxVol"];
        sfxLoopSource3.volume = GameManager.instance.volume["sfxVol"];
    }

    /// <summary>
    /// Fades both soundtrack sources down together by 0.02 per step, leaving the SFX sources alone.
    /// soundtrackSource alone decides when the fade stops.
    /// </summary>
    public void BGMVolumeToZero()
    {
        increaseVol2 = false;
        decreaseVol2 = true;
        StopCoroutine("SoundTrackVolumeToCurrent");
        StartCoroutine("SoundTrackVolumeToZero");
    }

    IEnumerator SoundTrackVolumeToZero()
    {
        while (soundtrackSource.volume >= 0 && decreaseVol2)
        {
            soundtrackSource.volume = soundtrackSource.volume - 0.02f;
            soundtrackSource2.volume = soundtrackSource2.volume - 0.02f;
            if (soundtrackSource.volume <= 0)
            {
                decreaseVol2 = false;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
        soundtrackSource.volume = 0f;
    }

    public void BGMVolumeToCurrentLevel()
    {
        // A running fade-out is stopped before this one raises the volume.
        decreaseVol2 = false;
        increaseVol2 = true;
        StopCoroutine("SoundTrackVolumeToZero");
        StartCoroutine("SoundTrackVolumeToCurrent");
    }

    /// <summary>
    /// If soundtrackSource is already at or above bgmVol, the loop is skipped and both sources are
    /// set straight to bgmVol, which also lowers a louder source.
    /// </summary>
    IEnumerator SoundTrackVolumeToCurrent()
    {
        while (soundtrackSource.volume < GameManager.instance.volume["bgmVol"] && increaseVol2)
        {
            soundtrackSource.volume = soundtrackSource.volume + 0.01f;
            soundtrackSource2.volume = soundtrackSource2.volume + 0.01f;
            if (soundtrackSource.volume >= GameManager.instance.volume["bgmVol"])
            {
                increaseVol2 = false;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
        soundtrackSource.volume = GameManager.instance.volume["bgmVol"];
        soundtrackSource2.volume = GameManager.instance.volume["bgmVol"];
    }

    /// <summary>
    /// Begins a full SFX reset. The one-shot sources go silent at once, the loop sources fade out
    /// in ResetAudio at 0.01 per step, and audioResetReady stays false until that coroutine ends.
    /// </summary>
    public void ResetAllAudio()
    {
        audioResetReady = false;
        sfxSource1.volume = 0f;
        sfxSource2.volume = 0f;
        sfxSource3.volume = 0f;
        sfxSource4.volume = 0f;
        decreaseVol1 = true;
        StartCoroutine("ResetAudio");
    }

    IEnumerator ResetAudio()
    {
        while (sfxLoopSource1.volume >= 0 && decreaseVol1)
        {
            sfxLoopSource1.volume = sfxLoopSource1.volume - 0.01f;
            sfxLoopSource2.volume = sfxLoopSource2.volume - 0.01f;
            sfxLoopSource3.volume = sfxLoopSource3.volume - 0.01f;
            if (sfxLoopSource1.volume <= 0)
            {
                decreaseVol1 = false;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
        // Everything below runs whether the fade finished or was cut short. Every SFX source is
        // stopped, then all seven are set back to sfxVol, so the next Play call is heard at the
        // normal level.
        loopClip = false;
        StopSFX1();
        StopSFX2();
        StopSFX3();
        StopSFX4();
        StopSFXLoop1();
        StopSFXLoop2();
        StopSFXLoop3();
        sfxSource1.volume = GameManager.instance.volume["sfxVol"];
        sfxSource2.volume = GameManager.instance.volume["sfxVol"];
        sfxSource3.volume = GameManager.instance.volume["sfxVol"];
        sfxSource4.volume = GameManager.instance.volume["sfxVol"];
        sfxLoopSource1.volume = GameManager.instance.volume["sfxVol"];
        sfxLoopSource2.volume = GameManager.instance.volume["sfxVol"];
        sfxLoopSource3.volume = GameManager.instance.volume["sfxVol"];
        audioResetReady = true;
    }

    /// <summary>
    /// Stops both soundtrack sources and leaves their volumes and loop settings unchanged.
    /// </summary>
    public void StopAlsoBGM()
    {
        StopSoundTrack();
        StopSoundTrack2();
    }
}
