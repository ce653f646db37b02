/*
 * Starts clip 0 looping on the shared AudioPlayer when the scene starts.
 */
using UnityEngine;

public class AudioControl_Landmark : MonoBehaviour
{
    public AudioClip[] audioClips;

    private void Start()
    {
        AudioPlayer.instance.PlaySFXLoop1(audioClips[0]);
    }
}
