/*
 * When StartBrigadeText is called, plays dialogue 0, waits until the GameManager reports it closed
 * plus two seconds, then hides this object; FirstDialogueHasTakenPlace hides it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrigadeTextControl : MonoBehaviour
{
    SmartUtilities smartS;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void StartBrigadeText()
    {
        StartCoroutine("Arrival");
    }

    private IEnumerator Arrival()
    {
        smartS.MasterInitiateDialogue(0);

        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }

        yield return new WaitForSeconds(2.0f);

        this.gameObject.SetActive(false);
    }
    public void FirstDialogueHasTakenPlace()
    {
        this.gameObject.SetActive(false);
    }
}
