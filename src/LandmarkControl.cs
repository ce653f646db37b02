/*
 * Half a second after StartLandmarkStory or SoldierHasAppeared, plays dialogue 0 and waits for the
 * GameManager to report it closed. It then fires event callback 0 and disables this script;
 * firstDialogueHasTakenPlace only disables the script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LandmarkControl : MonoBehaviour
{
    SmartUtilities smartS;

   

    

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        
    }

    public void StartLandmarkStory()
    {
        StartCoroutine("LandmarkStory");
    }

    private IEnumerator LandmarkStory()
    {
        yield return new WaitForSeconds(0.5f);

        smartS.MasterInitiateDialogue(0);

        while (GameManager.instance.dialogueActive)
        {
            yield return null;
        }

        smartS.MasterEventCallBack(0);

        this.enabled = false;
        
    }

    public void SoldierHasAppeared()
    {
        StartLandmarkStory();
    }

    public void firstDialogueHasTakenPlace()
    {
        this.enabled = false;
    }
}
