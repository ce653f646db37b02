using UnityEngine;

public class Initiator_Audio : MonoBehaviour
{
	//plays audio clips in the list associated with this script
	//ideally: each script has a list of audio clips from an external system (audio player) to be played at certain conditions
	//for example: footsteps sounds while walking, items pickup/use sounds, scratching sound when battlefield 1 battlefield 2 starts

	private AudioPlayer audioPlayerS;

	public AudioClip[] systemAudioClips;

	void Awake()
	{
		audioPlayerS = GameObject.FindWithTag("AudioPlayer").GetComponent<AudioPlayer>();
	}

	public void PlayAudioClip(int clipID)
	{
		// clipID must be a valid index into systemAudioClips. Every clip plays through PlaySFX1.
		audioPlayerS.PlaySFX1(systemAudioClips[clipID]);
	}
}
