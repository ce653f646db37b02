/*
 * Relays canvas actions to the rest of the scene through static events. Each public method raises
 * one event, checking it for null first because an event with no subscribers is null. The open
 * methods for dialogue, generic text, camera zoom and slow motion raise their event before setting
 * the matching GameManager flag. The close methods clear the flag before raising theirs, so open
 * subscribers still see the old flag while close subscribers already see it cleared. Awake applies
 * the scene's hint and inventory settings to the UI and GameManager, then saves.
 */
using UnityEngine;

public class CanvasManager : MonoBehaviour {

	// references to outside scripts:
	private Animator inventoryAnim;
	
	// public variables:
	public bool hideHint;				// if this scene doesn't use the Hint Script, make this variable true AND the button will be hidden (both used in Awake)
	public bool hideInventory;			// if this is set to true, Inventory will go away immediately in Awake
	
	// handling canvas something when something is done in a scene
	public delegate void CanvasAction();
	/// <summary>
	/// Static, so listeners subscribe on the class itself and receive the event from whichever
	/// CanvasManager instance raises it.
	/// </summary>
	public static event CanvasAction OnPauseOpen;
	public static event CanvasAction OnHintOpen;
	public static event CanvasAction OnDialogueOpen;
	public static event CanvasAction OnGenericTextOpen;
	public static event CanvasAction OnCamZoomOn;
	public static event CanvasAction OnSlowMotionOn;
	public static event CanvasAction OnPauseClose;
	public static event CanvasAction OnHintClose;
	public static event CanvasAction OnSettingsClose;
	public static event CanvasAction OnProgressClose;
	public static event CanvasAction OnDialogueClose;
	public static event CanvasAction OnGenericTextClose;
	public static event CanvasAction OnCamZoomOff;
	public static event CanvasAction OnSlowMotionOff;

	void Awake(){

		// Needs an object tagged Inventory with an Animator; both inventory branches below use
		// this reference.
		inventoryAnim = GameObject.FindWithTag ("Inventory").GetComponent<Animator> ();
	
		if(hideHint){
		
			GameManager.instance.hintInactive = true;
			GameObject.FindWithTag ("HintButton").SetActive (false);
		
		}
		
		if(hideInventory){
		
			// Normalized time 1 on layer 0 jumps straight to the end of the inactive state, so the
			// inventory is hidden at once instead of animating out.
			inventoryAnim.Play ("Inventory_Inactive", 0, 1f);
			inventoryAnim.SetBool ("inactive", true);
			GameManager.instance.inventoryInactive = true;

		}
		else {
		
			inventoryAnim.SetBool ("inactive", false);
			GameManager.instance.inventoryInactive = false;
		
		}

		// Runs after both GameManager flags are written, so Save sees this scene's values.
		GameManager.instance.Save ();

	}

	public void PausePanelOpen(){

		if (OnPauseOpen != null) {
		
			OnPauseOpen ();
		
		}

	}

	public void HintPanelOpen(){

		if(OnHintOpen != null){
		
			OnHintOpen();
		
		}

	}

	public void DialogueOpen(){

		if(OnDialogueOpen != null){
		
			OnDialogueOpen();
		
		}
		GameManager.instance.dialogueActive = true;

	}

	public void GenericTextOpen(){

		if(OnGenericTextOpen != null){
		
			OnGenericTextOpen();
		
		}
		GameManager.instance.genericTextActive = true;

	}

	public void CamZoomOn(){

		if(OnCamZoomOn != null){
		
			OnCamZoomOn();
		
		}
		GameManager.instance.camZoomOn = true;

	}

	public void SlowMotionOn(){

		if(OnSlowMotionOn != null){
		
			OnSlowMotionOn();
		
		}
		GameManager.instance.slowMotionOn = true;

	}

	public void PausePanelClose(){

		if (OnPauseClose != null) {
		
			OnPauseClose ();
		
		}

	}

	public void HintPanelClose(){

		if(OnHintClose != null){
		
			OnHintClose();
		
		}

	}

	public void SettingsPanelClose(){

		if(OnSettingsClose != null){
		
			OnSettingsClose();
		
		}

	}

	public void ProgressPanelClose(){

		if(OnProgressClose != null){
		
			OnProgressClose();
		
		}

	}

	public void DialogueClose(){

		GameManager.instance.dialogueActive = false;

		if(OnDialogueClose != null){
		
			OnDialogueClose();
		
		}

	}

	public void GenericTextClose(){

		GameManager.instance.genericTextActive = false;

		if(OnGenericTextClose != null){
		
			OnGenericTextClose();
		
		}

	}

	public void CamZoomOff(){

		GameManager.instance.camZoomOn = false;

		if(OnCamZoomOff != null){
		
			OnCamZoomOff();
		
		}

	}

	public void SlowMotionOff(){

		GameManager.instance.slowMotionOn = false;

		if(OnSlowMotionOff != null){
		
			OnSlowMotionOff();
		
		}

	}

}
