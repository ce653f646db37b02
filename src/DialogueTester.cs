/*
 * Steps through dialogues: each ShowDialogue call advances the ID and passes it to the
 * SmartUtilities on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueTester : MonoBehaviour {
    SmartUtilities smartS;

    public int dialogueID;

    void Start()
    {
        smartS = GetComponent<SmartUtilities>();
        // Starting at -1 makes the first call show dialogue 0, then 1, 2 and so on, with no upper
        // bound here.
        dialogueID = -1;
    }

    public void ShowDialogue()
    {
        dialogueID += 1;
        smartS.MasterInitiateDialogue(dialogueID);
    }
}
