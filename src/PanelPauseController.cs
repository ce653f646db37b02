/*
 * Pause panel opened by the main menu, with buttons for progress, settings, resume and the title
 * screen, all sharing the clicked lock. Resume restores time scale, reactivates the main menu and
 * raises the pause-close event; progress and settings fade this panel out and open their own.
 * Going to the title resets audio, fades the splash image, waits two real-time seconds, stores
 * sceneToLoad in GameManager.sceneToOpen and loads build index 15.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class PanelPauseController : Canvas_Base {

	// references to outside scripts:
	private CanvasManager canvasS;
	private PanelMainMenuController mainMenuS;
	private PanelSettingsController settingsS;
	private PanelProgressController progressS;
	private SplashImageController splashS;

	private Animator anim;

	// public variables:
	public bool clicked;
	public bool fadeIn;
	public bool fadeOut;

	private int sceneToLoad = 1; // 1 = title

	// Use this for initialization
	protected override void Awake () {
	
		canvasS = GameObject.FindWithTag ("CanvasManager").GetComponent <CanvasManager> ();
		mainMenuS = GameObject.FindWithTag ("MainMenu").GetComponent <PanelMainMenuController> ();
		settingsS = GameObject.FindWithTag ("PanelSettings").GetComponent <PanelSettingsController> ();
		progressS = GameObject.FindWithTag ("PanelProgress").GetComponent <PanelProgressController> ();
		splashS = GameObject.FindWithTag ("SplashImage").GetComponent <SplashImageController> ();
		anim = GetComponent<Animator> ();

		base.Awake ();

	}

	public void DisplayPausePanel(){

		// Set unconditionally so taps during the fade-in are ignored until DisplayPausePanelDelay
		// clears it.
		clicked = true;
		anim.SetBool ("fadeIn", true);
		StartCoroutine ("DisplayPausePanelDelay");

	}

	IEnumerator DisplayPausePanelDelay(){

		yield return new WaitForSecondsRealtime(0.5f);
		clicked = false;

	}

	public void DisplayProgressPanel(){

		if(!clicked){
		
			clicked = true;
			PlaybuttonSound ();
			// clicked stays true afterwards; in this class only DisplayPausePanelDelay clears it,
			// so these buttons respond again after the next DisplayPausePanel.
			anim.SetBool ("fadeIn", false);
			progressS.OpenProgressPanel ();
		
		}

	}

	public void DisplaySettingsPanel(){
	
		if(!clicked){
		
			clicked = true;
			PlaybuttonSound ();
			anim.SetBool ("fadeIn", false);
			settingsS.OpenSettingsPanel ();
		
		}

	}

	public void Resume(){
	
		if(!clicked){
		
			clicked = true;
			PlaybuttonSound ();
			SetTimeScaleBack ();
			anim.SetBool ("fadeIn", false);
			mainMenuS.ActivateMainMenu ();
			canvasS.PausePanelClose ();

		}
	
	}

	public void ToTitleScreen(){

		if(!clicked){
		
			clicked = true;
			PlayStartSound ();
			AudioPlayer.instance.ResetAllAudio ();
			AudioPlayer.instance.StopAlsoBGM ();
			StartCoroutine ("SceneTransit");
		
		}

	}

	IEnumerator SceneTransit(){

		splashS.FadeOut ();
		yield return new WaitForSecondsRealtime(2f);
		GameManager.instance.sceneToOpen = sceneToLoad;
		SceneManager.LoadScene (15);

	}

}
