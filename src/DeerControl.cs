/*
 * Starts the deer's run animation and movement, with the opposite sign to Deer2Control's 2.5, then
 * deactivates it after 8 seconds; MatchIsPickedup deactivates it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeerControl : MonoBehaviour
{
    SmartUtilities smartS;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void StartRunning()
    {
        smartS.MasterPlayAnimationBool("deerRun", true);
        smartS.MasterMoveTranslate(-2.5f, 0.0f);

        StartCoroutine("DeerDisappear");
    }

    private IEnumerator DeerDisappear()
    {
        yield return new WaitForSeconds(8.0f);
        this.gameObject.SetActive(false);
    }

    public void MatchIsPickedup()
    {
        this.gameObject.SetActive(false);
    }
}
