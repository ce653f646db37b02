/*
 * Picks the music behaviour for the current scene and drives AudioPlayer's shared soundtrack
 * sources. Awake records the build index, and Start takes one of three paths. Index 1 fades the
 * title track in. Index 13 fades running music out and stops it. Any other index fades out, fades
 * back in, then runs two loops that replay bgmClip at a random pitch and scatter random drone
 * clips over it. Nothing starts when bgmClip is null. The private flags fadeIn, fadeOut and
 * playBGM gate the loops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class BGMControl : MonoBehaviour
{
    public AudioClip bgmClip;
    public AudioClip[] droneClips;

    private int currentScene;
    public float waitTime;

    private bool playBGM;
    private bool fadeOut;
    private bool fadeIn;

    /// <summary>
    /// Bounds for the random soundtrack pitch in BGM01. Awake sets them to 0.8 and 1.2, overwriting
    /// any value from the Inspector.
    /// </summary>
    public float lowPitchRange;
    public float highPitchRange;

    public bool playing;

    private void Awake()
    {
        currentScene = SceneManager.GetActiveScene().buildIndex;
        lowPitchRange = 0.8f;
        highPitchRange = 1.2f;
    }

    private void Start()
    {
        if (currentScene == 1 && bgmClip != null)
        {
            playBGM = false;
            fadeIn = true;
            fadeOut = false;
            // The title music loops on the source itself, so no replay coroutine is needed for it.
            AudioPlayer.instance.soundtrackSource.loop = true;
            AudioPlayer.instance.StopSoundTrack2();
            StartCoroutine("TitleScreen");
        }
        if (currentScene == 13 && bgmClip != null)
        {
            playBGM = false;
            fadeOut = true;
            fadeIn = false;
            AudioPlayer.instance.soundtrackSource.loop = true;
            AudioPlayer.instance.soundtrackSource2.loop = false;
            StartCoroutine("Park");
        }
        if (currentScene != 1 && currentScene != 13 && bgmClip != null)
        {
            playBGM = true;
            fadeOut = true;
            fadeIn = false;
            // Looping is off here because BGM01 restarts the clip itself, with a new pitch each
            // round.
            AudioPlayer.instance.soundtrackSource.loop = false;
            AudioPlayer.instance.soundtrackSource2.loop = false;
            StartCoroutine("Normal");
        }
    }

    /// <summary>
    /// Adds 0.005 per 0.01 s step, so rising from 0 to a bgmVol of 1.0 takes 200 steps, at least
    /// two seconds. WaitForSeconds uses scaled time, so the ramp holds while Time.timeScale is 0.
    /// </summary>
    IEnumerator TitleScreen()
    {
        AudioPlayer.instance.soundtrackSource.pitch = 1f;
        AudioPlayer.instance.PlaySoundTrack(bgmClip);
        while (AudioPlayer.instance.soundtrackSource.volume < GameManager.instance.volume["bgmVol"] && fadeIn)
        {
            AudioPlayer.instance.soundtrackSource.volume = AudioPlayer.instance.soundtrackSource.volume + 0.005f;
            yield return new WaitForSeconds(0.01f);
        }
        fadeIn = false;
        AudioPlayer.instance.soundtrackSource.volume = GameManager.instance.volume["bgmVol"];
    }

    /// <summary>
    /// After the fade to silence, both sources are stopped and then reset to bgmVol, so the next
    /// clip started on them plays at the full level without a fade of its own.
    /// </summary>
    IEnumerator Park()
    {
        while (AudioPlayer.instance.soundtrackSource.volume > 0 && fadeOut)
        {
            AudioPlayer.instance.soundtrackSource.volume = AudioPlayer.instance.soundtrackSource.volume - 0.01f;
            AudioPlayer.instance.soundtrackSource2.volume = AudioPlayer.instance.soundtrackSource2.volume - 0.01f;
            yield return new WaitForSeconds(0.01f);
        }
        fadeOut = false;
        AudioPlayer.instance.soundtrackSource.volume = 0;
        AudioPlayer.instance.soundtrackSource2.volume = 0;
        AudioPlayer.instance.soundtrackSource.pitch = 1;
        AudioPlayer.instance.StopSoundTrack();
        AudioPlayer.instance.StopSoundTrack2();
        AudioPlayer.instance.soundtrackSource.volume = GameManager.instance.volume["bgmVol"];
        AudioPlayer.instance.soundtrackSource2.volume = GameManager.instance.volume["bgmVol"];
    }

    /// <summary>
    /// Fades at half the Park rate, 0.005 per step, then hands over to NormalFadeIn. fadeIn is
    /// raised here so that coroutine's loop can run.
    /// </summary>
    IEnumerator Normal()
    {
        while (AudioPlayer.instance.soundtrackSource.volume > 0 && fadeOut)
        {
            AudioPlayer.instance.soundtrackSource.volume = AudioPlayer.instance.soundtrackSource.volume - 0.005f;
            AudioPlayer.instance.soundtrackSource2.volume = AudioPlayer.instance.soundtrackSource2.volume - 0.005f;
            yield return new WaitForSeconds(0.01f);
        }
        fadeOut = false;
        fadeIn = true;
        AudioPlayer.instance.soundtrackSource.volume = 0;
        AudioPlayer.instance.soundtrackSource2.volume = 0;
        AudioPlayer.instance.StopSoundTrack();
        AudioPlayer.instance.StopSoundTrack2();
        StartCoroutine("NormalFadeIn");
    }

    /// <summary>
    /// Both sources climb together, but only soundtrackSource's level ends the loop. The two music
    /// loops start only after the volumes have been snapped to bgmVol.
    /// </summary>
    IEnumerator NormalFadeIn()
    {
        while (AudioPlayer.instance.soundtrackSource.volume < GameManager.instance.volume["bgmVol"] && fadeIn)
        {
            AudioPlayer.instance.soundtrackSource.volume = AudioPlayer.instance.soundtrackSource.volume + 0.01f;
            AudioPlayer.instance.soundtrackSource2.volume = AudioPlayer.instance.soundtrackSource2.volume + 0.01f;
            yield return new WaitForSeconds(0.01f);
        }
        fadeIn = false;
        AudioPlayer.instance.soundtrackSource.volume = GameManager.instance.volume["bgmVol"];
        AudioPlayer.instance.soundtrackSource2.volume = GameManager.instance.volume["bgmVol"];
        StartCoroutine("BGM01");
        StartCoroutine("BGM02");
    }

    /// <summary>
    /// Each round plays bgmClip for 42 s of scaled time at a fresh pitch, stops it, then stays
    /// silent for 5 to 10 s. It repeats while playBGM is true, which Start sets for the default
    /// path.
    /// </summary>
    IEnumerator BGM01()
    {
        while (playBGM)
        {
            AudioPlayer.instance.soundtrackSource.pitch = Random.Range(lowPitchRange, highPitchRange);
            AudioPlayer.instance.PlaySoundTrack(bgmClip);
            yield return new WaitForSeconds(42f);
            AudioPlayer.instance.StopSoundTrack();
            yield return new WaitForSeconds(Random.Range(5f, 10f));
        }
    }

    /// <summary>
    /// Waits 10 to 20 s, then plays a drone chosen from droneClips for 22 s and stops it. The
    /// integer Random.Range excludes droneClips.Length, so every index is valid, but an empty array
    /// makes the lookup throw.
    /// </summary>
    IEnumerator BGM02()
    {
        while (playBGM)
        {
            yield return new WaitForSeconds(Random.Range(10f, 20f));
            AudioClip clip = droneClips[Random.Range(0, droneClips.Length)];
            AudioPlayer.instance.PlaySoundTrack2(clip);
            yield return new WaitForSeconds(22f);
            AudioPlayer.instance.StopSoundTrack2();
        }
    }

    /// <summary>
    /// Starts bgmClip at once at the full bgmVol level, with no fade and with whatever pitch and
    /// loop setting the source already has.
    /// </summary>
    public void StartEndingSong()
    {
        AudioPlayer.instance.soundtrackSource.volume = GameManager.instance.volume["bgmVol"];
        AudioPlayer.instance.PlaySoundTrack(bgmClip);
    }
}
