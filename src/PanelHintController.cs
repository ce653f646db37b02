/*
 * Drives the hint panel, choosing between offering a rewarded ad, showing the hint directly, or a
 * no-internet message, and closes again through the main menu and CanvasManager. A shared clicked
 * flag blocks repeat taps. It is released after a half-second real-time delay or, for an ad, in
 * the ad result callback. Closing a shown hint waits until the hint camera is back in place before
 * time resumes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PanelHintController : Canvas_Base {

	// references to outside scripts:
	private CanvasManager canvasS;
	private PanelMainMenuController mainMenuS;
	private HintManager hintManagerS;
	private Cam_Hint hintCam;

	private Animator anim;

	// public variables:
	public bool clicked;
	/// <summary>
	/// True only while a hint was shown without an ad; CloseThisHint reads it to pick which
	/// animator bool to clear.
	/// </summary>
	public bool noAdAndHintShown;

	// Use this for initialization
	protected override void Awake () {

		canvasS = GameObject.FindWithTag ("CanvasManager").GetComponent <CanvasManager> ();
		mainMenuS = GameObject.FindWithTag ("MainMenu").GetComponent <PanelMainMenuController> ();
		hintManagerS = GameObject.FindWithTag ("HintManager").GetComponent <HintManager> ();
		hintCam = Camera.main.GetComponent <Cam_Hint>();
		anim = GetComponent<Animator> ();

		base.Awake ();

	}

	public void DisplayHintPanel(){

		clicked = true;

		// No ad ready: without internet the no-internet view shows, otherwise the hint is shown
		// directly after a short delay; with an ad ready the panel fades in to offer it.
		if(!Advertisement.IsReady("rewardedVideo")){

			if(Application.internetReachability == NetworkReachability.NotReachable){

				anim.SetBool ("noInternet", true);

			}
			else{
			
				anim.SetBool ("justShowHint", true);
				noAdAndHintShown = true;
				StartCoroutine ("NoAdAndShowHintDelay");
			
			}

		}

		else{

			anim.SetBool ("fadeIn", true);

		}

		StartCoroutine ("DisplayHintPanelDelay");

	}

	IEnumerator NoAdAndShowHintDelay(){

		// Real time, because the main menu sets time scale to zero before opening this panel.
		yield return new WaitForSecondsRealtime(0.5f);
		hintManagerS.ShowHint ();

	}

	IEnumerator DisplayHintPanelDelay(){

		yield return new WaitForSecondsRealtime(0.5f);
		clicked = false;

	}

	public void CloseNoAds(){
	
		anim.SetBool ("noInternet", false);
		anim.SetBool ("noAds", false);
		SetTimeScaleBack ();
		canvasS.HintPanelClose ();
		mainMenuS.ActivateMainMenu ();

	}

	public void CloseHintPanel(){

		if(!clicked){
		
			clicked = true;
			PlaybuttonSound ();
			SetTimeScaleBack ();
			anim.SetBool ("fadeIn", false);
			mainMenuS.ActivateMainMenu ();
			canvasS.HintPanelClose ();
		
		}

	}

	public void ShowRewardedAd(){

		if(!clicked){
		
			// Left true until HandleShowResult runs, so no button here responds while the ad is
			// up.
			clicked = true;

			ShowOptions options = new ShowOptions {

				resultCallback = HandleShowResult
			
			};

			Advertisement.Show ("rewardedVideo", options);
			anim.SetBool ("prepareForHint", true);
		
		}

	}

	/// <summary>
	/// Only a finished ad shows the hint. Skipped falls through to Failed, and both release the
	/// panel without it.
	/// </summary>
	private void HandleShowResult (ShowResult result) {
	
		switch (result)
		{
			case ShowResult.Finished:
				anim.SetBool ("prepareForHint", false);
				hintManagerS.ShowHint ();
				clicked = false;
				break;

			case ShowResult.Skipped:
			
		
			case ShowResult.Failed:

				anim.SetBool ("prepareForHint", false);
				clicked = false;
				break;

		}

	}

	public void CloseThisHint(){

		if(!clicked){
		
			clicked = true;
			PlaybuttonSound ();
			hintManagerS.CloseHint ();

			if(!noAdAndHintShown){

				anim.SetBool ("fadeIn", false);

			}
			else{
			
				anim.SetBool ("justShowHint", false);
				noAdAndHintShown = false;
			
			}

			StartCoroutine ("TimeScaleBack");
		
		}

	}

	IEnumerator TimeScaleBack(){

		while(!hintCam.camBackInPosition){

			yield return null;

		}
	
		SetTimeScaleBack ();
		mainMenuS.ActivateMainMenu ();
		canvasS.HintPanelClose ();
	
	}

}
