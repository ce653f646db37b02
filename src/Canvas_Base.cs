/*
 * Base class for the UI panels. Awake finds the sound and time controllers by tag, and subclasses
 * override Awake and call base.Awake after their own lookups. Thin public wrappers let UI buttons
 * reach those controllers. Each link button sets its own flag and starts OpenLink, which plays the
 * click sound, waits a quarter second of real time, then opens the page for the first set flag and
 * clears it.
 */
using UnityEngine;
using System.Collections;

public class Canvas_Base : MonoBehaviour {

	// references to outside scripts:
	private SystemSoundControl systemSoundS;
	private TimeManager timeManagerS;

	// private variables:
	private float timeScaleValue;
	/// <summary>
	/// One flag per link button, set by its public method and cleared by OpenLink once that page is
	/// opened.
	/// </summary>
	private bool website;
	private bool privacy;
	private bool googlePlay;
	private bool facebook; 
	private bool twitter; 
	private bool googlePlus;
	private bool youtube;
	private bool instagram; 

	protected virtual void Awake(){

		systemSoundS = GameObject.FindWithTag ("AudioPlayer").GetComponent <SystemSoundControl>();
		timeManagerS = GameObject.FindWithTag ("LevelManager").GetComponent <TimeManager> ();

	}

	public void SetTimeScaleToZero(){

		timeManagerS.SetTimeScaleZero ();

	}

	public void SetTimeScaleBack(){

		timeManagerS.SetTimeScaleBack ();

	}

	public void SetTimeScaleToOne(){

		timeManagerS.SetTimeScaleToOne ();

	}

	public void PlaybuttonSound(){

		systemSoundS.PlayButtonSound ();

	}

	public void PlayStartSound(){
	
		systemSoundS.PlayStartSound ();

	}

	public void Website(){

		website = true;
		StartCoroutine ("OpenLink");

	}

	public void PrivacyPage(){

		privacy = true;
		StartCoroutine ("OpenLink");

	}

	public void GooglePlay(){

		googlePlay = true;
		StartCoroutine ("OpenLink");

	}

	public void FaceBook(){

		facebook = true;
		StartCoroutine ("OpenLink");

	}

	public void Twitter(){

		twitter = true;
		StartCoroutine ("OpenLink");

	}

	public void GooglePlus(){

		googlePlus = true;
		StartCoroutine ("OpenLink");

	}

	public void YouTube(){

		youtube = true;
		StartCoroutine ("OpenLink");

	}

	public void Instagram(){

		instagram = true;
		StartCoroutine ("OpenLink");

	}

	IEnumerator OpenLink(){

		PlaybuttonSound ();

		// Real time, so the delay still passes while the game is paused with time scale zero.
		yield return new WaitForSecondsRealtime(0.25f);
	
		// Flags are checked in this fixed order and each branch ends the coroutine, so one run
		// opens one page; any other flag set meanwhile stays true for the next run.
		if(website){
		
			Application.OpenURL("http://studio.example/");
			website = false;
			yield break;

		}

		if(privacy){

			Application.OpenURL("http://studio.example/privacy/");
			privacy = false;
			yield break;

		}

		if(googlePlay){

			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
			googlePlay = false;
			yield break;

		}

		if(facebook){

			Application.OpenURL("https://www.facebook.com/examplestudio/");
			facebook = false;
			yield break;

		}

		if(twitter){

			Application.OpenURL("https://twitter.com/examplestudio");
			twitter = false;
			yield break;

		}

		if(googlePlus){

			Application.OpenURL("https://plus.google.com/000000000000000000000");
			googlePlus = false;
			yield break;

		}

		if(youtube){

			Application.OpenURL("https://www.youtube.com/channel/UC0000000000000000000000");
			youtube = false;
			yield break;

		}

		if(instagram){

			Application.OpenURL("https://www.instagram.com/examplestudio/");
			instagram = false;
			yield break;

		}

	}


}
