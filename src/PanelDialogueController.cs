/*
 * Finds the tagged DialogueManager in Awake and forwards the panel's continue button to it.
 */
using UnityEngine;

public class PanelDialogueController : MonoBehaviour {

	// references to outside scripts:
	private DialogueManager dManagerS;
	
	void Awake () {

		dManagerS = GameObject.FindWithTag ("DialogueManager").GetComponent <DialogueManager> ();
	
	}

	public void ContinueDialogue(){

		dManagerS.ContinueDialogue ();

	}

}
