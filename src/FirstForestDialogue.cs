/*
 * Uses Invoke to start dialogue 0 one second after the scene starts, and hides this object when
 * FirstForestDialogueHasTakenPlace is called.
 */
using UnityEngine;

public class FirstForestDialogue : MonoBehaviour
{
    SmartUtilities smartS;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    private void Start()
    {
        Invoke("FirstDialogue", 1.0f);
    }

    private void FirstDialogue()
    {
        smartS.MasterInitiateDialogue(0);
    }

    public void FirstForestDialogueHasTakenPlace()
    {
        this.gameObject.SetActive(false);
    }
}
