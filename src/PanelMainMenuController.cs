/*
 * Main-menu bar that opens the pause and hint panels. Each open is refused while clicked is set or
 * a scene change is in progress. Otherwise it freezes time, fades this bar out, raises the
 * CanvasManager event and hands over to the panel. Those panels call ActivateMainMenu when they
 * close, which fades the bar back and releases clicked after half a second of real time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelMainMenuController : Canvas_Base {

	// references to outside scripts:
	private CanvasManager canvasS;
	private PanelHintController hintS;
	private PanelPauseController pauseS;

	private Animator anim;

	// public variables:
	public Image pauseBtn;
	public bool clicked;
	public bool fadeOut;
	public bool fadeIn;

	// Use this for initialization
	protected override void Awake () {
	
		canvasS = GameObject.FindWithTag ("CanvasManager").GetComponent <CanvasManager> ();
		pauseS = GameObject.FindWithTag ("PanelPause").GetComponent <PanelPauseController> ();

		if(!canvasS.hideHint){
		
			hintS = GameObject.FindWithTag ("PanelHint").GetComponent <PanelHintController> ();
		
		}
		
		anim = GetComponent<Animator> ();

		base.Awake ();

	}

	public void DisplayPausePanel(){

		if(!clicked && !GameManager.instance.sceneIsChanging){
		
			clicked = true;
			PlaybuttonSound ();
			SetTimeScaleToZero ();
			canvasS.PausePanelOpen ();
			anim.SetBool ("fadeOut", true);
			pauseS.DisplayPausePanel ();
		
		}

	}

	public void DisplayHintPanel(){

		// The hint also needs no camera zoom, no slow motion and a time scale of at least 1.
		if(!clicked && !GameManager.instance.camZoomOn && !GameManager.instance.slowMotionOn && Time.timeScale >= 1f && !GameManager.instance.sceneIsChanging){
		
			clicked = true;
			PlaybuttonSound ();
			SetTimeScaleToZero ();
			anim.SetBool ("fadeOut", true);
			canvasS.HintPanelOpen ();
			hintS.DisplayHintPanel ();
		
		}

	}

	public void ActivateMainMenu(){

		anim.SetBool ("fadeOut", false);
		StartCoroutine ("ActivateMainMenuDelay");

	}

	IEnumerator ActivateMainMenuDelay(){
	
		yield return new WaitForSecondsRealtime(0.5f);
		clicked = false;

	}

	public void FadeOut(){

		anim.SetBool ("fadeOut", true);

	}

}
