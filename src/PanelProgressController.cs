/*
 * Scene-select panel reached from the pause panel. Opening it reads the current scene from
 * GameManager.systemInfo and tints each list entry, and SceneSelection moves the highlight and
 * switches the info area between current, unlocked and locked views. Starting a scene takes two
 * taps: confirmation text, then PreStartNewScene's final text, then StartNewScene. StartNewScene
 * resets audio and, after a two-second real-time fade, loads build index 15 with the chosen scene
 * stored in GameManager. Language flags follow systemInfo at Start and SystemSettingsManager
 * events while enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class PanelProgressController : Canvas_Base {

	// references to outside scripts:
	private CanvasManager canvasS;
	private PanelMainMenuController mainMenuS;
	private SplashImageController splashS;

	private Animator anim;

	// public variables:
	public Text[] sceneNames;
	public Text currentSceneText;
	public Text unlockedText;
	public Text lockedText;
	public Text confirmationText;
	public Text finalConfirmationText;
	public Image arrow;
	/// <summary>
	/// Scene number read from systemInfo; sceneNames is indexed by the same number, so
	/// sceneNames[4] is the entry for scene 4.
	/// </summary>
	public int currentScene;
	public int sceneToLoad;
	public bool english;
	public bool japanese;
	public bool clicked;
	public bool fadeOut;
	public bool fadeIn;
	
	// Use this for initialization
	protected override void Awake () {
		
		canvasS = GameObject.FindWithTag ("CanvasManager").GetComponent <CanvasManager> ();
		mainMenuS = GameObject.FindWithTag ("MainMenu").GetComponent <PanelMainMenuController> ();
		splashS = GameObject.FindWithTag ("SplashImage").GetComponent <SplashImageController> ();

		anim = GetComponent<Animator> ();
		
		base.Awake ();
		
	}

	void Start(){

		// A stored language of 1 selects Japanese; any other value selects English.
		if(GameManager.instance.systemInfo["language"] == 1){
		
			JPN ();
		
		}
		else{
		
			ENG ();
		
		}

	}

	public void OpenProgressPanel(){

		clicked = true;
		currentScene = GameManager.instance.systemInfo["sceneIndex"];
		sceneToLoad = currentScene;

		anim.SetBool ("fadeIn", true);

		// Starts at 2, so entries 0 and 1 are never tinted by this loop: unlocked entries are
		// opaque white, locked ones half transparent.
		for(int i = 2; i < sceneNames.Length; i ++){

			if(GameManager.instance.scenesUnlocked.Contains(i)){
			
				sceneNames[i].color = new Color (1f, 1f, 1f, 1f);
			
			}
			else{
			
				sceneNames[i].color = new Color (1f, 1f, 1f, 0.5f);
			
			}
		
		}

		sceneNames[currentScene].color = new Color32 (245, 145, 25, 255);

		CurrentScene ();

		StartCoroutine ("OpenProgressPanelDelay");

	}

	IEnumerator OpenProgressPanelDelay(){
		
		yield return new WaitForSecondsRealtime(0.5f);
		clicked = false;
		
	}

	public void CloseProgressPanel(){

		if(!clicked){
		
			clicked = true;
			PlaybuttonSound ();
			SetTimeScaleBack ();
			anim.SetBool ("fadeIn", false);
			mainMenuS.ActivateMainMenu ();
			canvasS.ProgressPanelClose ();
		
		}

	}

	/// <summary>
	/// Example: with currentScene 4 and scene 6 unlocked, selecting 6 turns entry 6 orange and
	/// shows the unlocked view, while entry 4 falls back to white.
	/// </summary>
	public void SceneSelection(int selectedScene){

		PlaybuttonSound ();
		sceneToLoad = selectedScene;
		
		for(int i = 2; i < sceneNames.Length; i ++){
			
			if(i == selectedScene){
			
				sceneNames[i].color = new Color32 (245, 145, 25, 255);
			
				if(selectedScene == currentScene){
				
					CurrentScene ();
				
				}

				// These three conditions exclude each other, so one info view is shown; a
				// selectedScene below 2 or past the array matches no entry and changes only
				// sceneToLoad and the tints.
				if(selectedScene != currentScene &&GameManager.instance.scenesUnlocked.Contains (selectedScene)){
				
					UnlockedScene ();
				
				}

				if(selectedScene != currentScene &&!GameManager.instance.scenesUnlocked.Contains (selectedScene)){
				
					LockedScene ();
				
				}
			
			}

			if(i != selectedScene){
			
				if(GameManager.instance.scenesUnlocked.Contains(i)){
				
					sceneNames[i].color = new Color (1f, 1f, 1f, 1f);
				
				}
				else{
				
					sceneNames[i].color = new Color (1f, 1f, 1f, 0.5f);
				
				}
			
			}
		
		}
		
	}

	public void PreStartNewScene(){

		PlayStartSound ();
		confirmationText.canvasRenderer.SetAlpha (0);
		confirmationText.raycastTarget = false;
		finalConfirmationText.canvasRenderer.SetAlpha (1);
		finalConfirmationText.raycastTarget = true;

	}

	public void StartNewScene(){

		// Turned off before the fade so taps on the final text no longer reach it.
		finalConfirmationText.raycastTarget = false;
		// The last argument ignores time scale, so these fades run even while time is frozen.
		finalConfirmationText.CrossFadeAlpha (0.2f, 0.5f, true);
		arrow.CrossFadeAlpha (0.2f, 0.5f, true);

		AudioPlayer.instance.ResetAllAudio ();
		AudioPlayer.instance.StopAlsoBGM ();

		StartCoroutine ("SceneTransit");

	}

	IEnumerator SceneTransit(){

		splashS.FadeOut ();
		GameManager.instance.ResetInventory = true;
		GameManager.instance.sceneToOpen = sceneToLoad;
		yield return new WaitForSecondsRealtime(2f);
		SceneManager.LoadScene (15);

	}

	void AllInvisible(){

		currentSceneText.canvasRenderer.SetAlpha (0);
		unlockedText.canvasRenderer.SetAlpha (0);
		lockedText.canvasRenderer.SetAlpha (0);
		confirmationText.canvasRenderer.SetAlpha (0);
		confirmationText.raycastTarget = false;
		arrow.canvasRenderer.SetAlpha (0);
		finalConfirmationText.canvasRenderer.SetAlpha (0);
		finalConfirmationText.raycastTarget = false;

	}

	/// <summary>
	/// Each view snaps its elements to zero alpha, then cross-fades the needed ones over 0.1 s of
	/// real time, so every fade starts from invisible; the arrow stops at half alpha.
	/// </summary>
	void CurrentScene (){

		currentSceneText.canvasRenderer.SetAlpha (0);
		confirmationText.canvasRenderer.SetAlpha (0);
		arrow.canvasRenderer.SetAlpha (0);
		currentSceneText.CrossFadeAlpha (1, 0.1f, true);
		unlockedText.canvasRenderer.SetAlpha (0);
		lockedText.canvasRenderer.SetAlpha (0);
		confirmationText.CrossFadeAlpha (1, 0.1f, true);
		confirmationText.raycastTarget = true;
		arrow.CrossFadeAlpha (0.5f, 0.1f, true);
		finalConfirmationText.canvasRenderer.SetAlpha (0);
		finalConfirmationText.raycastTarget = false;

	}

	void UnlockedScene(){

		unlockedText.canvasRenderer.SetAlpha (0);
		confirmationText.canvasRenderer.SetAlpha (0);
		arrow.canvasRenderer.SetAlpha (0);
		currentSceneText.canvasRenderer.SetAlpha (0);
		unlockedText.CrossFadeAlpha (1, 0.1f, true);
		lockedText.canvasRenderer.SetAlpha (0);
		confirmationText.CrossFadeAlpha (1, 0.1f, true);
		confirmationText.raycastTarget = true;
		arrow.CrossFadeAlpha (0.5f, 0.1f, true);
		finalConfirmationText.canvasRenderer.SetAlpha (0);
		finalConfirmationText.raycastTarget = false;

	}

	/// <summary>
	/// The locked view leaves the confirmation text hidden and not a raycast target, so a locked
	/// scene offers no way to start it.
	/// </summary>
	void LockedScene(){

		lockedText.canvasRenderer.SetAlpha (0);
		currentSceneText.canvasRenderer.SetAlpha (0);
		unlockedText.canvasRenderer.SetAlpha (0);
		lockedText.CrossFadeAlpha (1, 0.1f, true);
		confirmationText.canvasRenderer.SetAlpha (0);
		confirmationText.raycastTarget = false;
		arrow.canvasRenderer.SetAlpha (0);
		finalConfirmationText.canvasRenderer.SetAlpha (0);
		finalConfirmationText.raycastTarget = false;

	}

	void OnEnable(){

		SystemSettingsManager.OnENG += ENG;
		SystemSettingsManager.OnJPN += JPN;

	}

	void OnDisable(){

		SystemSettingsManager.OnENG -= ENG;
		SystemSettingsManager.OnJPN -= JPN;

	}

	void ENG(){

		english = true;
		japanese = false;

	}

	void JPN(){

		english = false;
		japanese = true;

	}

}
