using UnityEngine;
using System.Collections;

public class Generic_StartDialogue : MonoBehaviour
{
	private DialogueManager dManagerS;

	public int dialogueID;

	void Awake()
	{
		dManagerS = GameObject.FindWithTag("DialogueManager").GetComponent<DialogueManager>();
	}

	//just display dialogue with wait time
	public void InitiateDialogue()
	{
		StartCoroutine("StartDialogue");
	}
	IEnumerator StartDialogue()
	{
		// Scaled 0.3 s delay, so it stalls while paused.
		yield return new WaitForSeconds(0.3f);
		dManagerS.DisplayDialogue(dialogueID);
	}

	//display dialogue and wait until dialogue is done; then enable collider (meaning, player can interact with this)
	public void InitiateDialogueAndActivateCollider()
	{
		//display dialogue
		dManagerS.DisplayDialogue(dialogueID);

		//wait
		StartCoroutine("FirstDialogue");
	}
	IEnumerator FirstDialogue()
	{
		// Delay before polling. If dialogueActive is false by then, the collider is enabled at
		// once.
		yield return new WaitForSeconds(0.3f);

		//wait while dialogue is playing
		while(GameManager.instance.dialogueActive)
		yield return null;

		//once dialogue is finished, allow player to interact with this
		GetComponent<Collider2D>().enabled = true;
	}

	//call this to only enable collider (mainly for animation events)
	public void JustEnableCollider()
	{
		GetComponent<Collider2D>().enabled = true;
	}

	//call this to disable this script
	public void JustDisableThisScript()
	{
		this.enabled = false;
	}

	//call this to disable the main gameobject
	public void DeactivateThisGameObject()
	{
		this.gameObject.SetActive(false);
	}
}
