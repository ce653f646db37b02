/*
 * Drives a fire-pit puzzle keyed on the name of the item selected in the GameManager. Dry leaves
 * and twigs can be placed in either order, and whichever comes second lights the fire and saves a
 * checkpoint. Wet matches on a full pit lead, after 1.5 s, to an item pickup and the start of
 * rain. The rain ramps up its particle count, puts out the fire halfway and saves a second
 * checkpoint, while Update fades smoke in and fire out. The segment methods set the scene straight
 * to a saved checkpoint's state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireControl : MonoBehaviour
{
    SmartUtilities smartS;
    SmartSave saveS;

    public ParticleSystem pRain;
    public ParticleSystem pSmoke;
    public ParticleSystem pFire;
    public ParticleSystem pRainHittingGround;

    float lerpTime;
    float currentLerpTime;
    /// <summary>
    /// These flags record which pit parts are in place and gate every branch of FirePitSequence.
    /// </summary>
    public bool dryLeavesOn;
    public bool woodSticksOn;
    public bool matchIsObtained;
    public bool rainHasStarted;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        saveS = GetComponent<SmartSave>();

        lerpTime = 20.0f;

    }

    public void FirePitSequence()
    {
        // The branches are separate ifs checked in order within one call; each first-placement
        // branch needs the other part absent, so placing one part can't also trigger a
        // second-placement branch in the same call.
        if (GameManager.instance.selectedItemName == "Dry Leaves" && !dryLeavesOn && !woodSticksOn)
        {
            smartS.MasterUseItem(0);
            smartS.MasterFadeInLerp(0, 1.0f);
            dryLeavesOn = true;
        }

        if (GameManager.instance.selectedItemName == "Twigs" && !woodSticksOn && !dryLeavesOn)
        {
            smartS.MasterUseItem(1);
            smartS.MasterFadeInLerp(1, 1.0f);
            woodSticksOn = true;
        }

        // Second placement: for example, Twigs first sets woodSticksOn, then selecting Dry Leaves
        // lands here, lights pFire and saves ADVFireOn.
        if (GameManager.instance.selectedItemName == "Dry Leaves" && woodSticksOn)
        {
            smartS.MasterUseItem(0);
            smartS.MasterFadeInLerp(0, 1.0f);
            pFire.Play();
            dryLeavesOn = true;
            saveS.SaveCheckPoint(CheckPoints.ADVFireOn);
        }


        if (GameManager.instance.selectedItemName == "Twigs" && dryLeavesOn)
        {
            smartS.MasterUseItem(1);
            smartS.MasterFadeInLerp(1, 1.0f);
            pFire.Play();
            woodSticksOn = true;
            saveS.SaveCheckPoint(CheckPoints.ADVFireOn);
        }

        if (GameManager.instance.selectedItemName == "Wet Matches" && dryLeavesOn && woodSticksOn)
        {
            smartS.MasterUseItem(2);
            smartS.MasterFadeInLerp(2, 1.0f);
            StartCoroutine("GetDryMatch");
        }

        // This runs after the placement branches, so a click that just placed the first part no
        // longer sees an empty pit; dialogue 1 plays for an empty pit with any other item
        // selected, or once matchIsObtained is set.
        if ((!woodSticksOn && !dryLeavesOn) || matchIsObtained)
        {
            smartS.MasterInitiateDialogue(1);
        }
    }

    private IEnumerator GetDryMatch()
    {
        yield return new WaitForSeconds(1.5f);

        smartS.MasterPickupItem();
        rainHasStarted = true;
        InitiateRain();
    }




    public void InitiateRain()
    {
        pRain.Play();
        pSmoke.Play();
        pRainHittingGround.Play();
        smartS.MasterFadeOutLerp(0, 10.0f);
        smartS.MasterFadeOutLerp(1, 10.0f);
        smartS.MasterEventCallBack(1);
        StartCoroutine("RainIncrease");
    }

    private IEnumerator RainIncrease()
    {
        var main = pRain.main;
        // Starting at 0 and adding 4 every 0.1 s reaches 1000 after 250 steps, about 25 s. It hits
        // 500 exactly on step 125, about 12.5 s in, so the equality test below fires once.
        main.maxParticles = 0;

        while(main.maxParticles < 1000)
        {
            main.maxParticles += 4;
            yield return new WaitForSeconds(0.1f);

            if(main.maxParticles == 500)
            {
                smartS.MasterEventCallBack(0);
                pRainHittingGround.Play();
                pFire.Stop();
                smartS.MasterFadeOutLerp(3, 2.0f);

                saveS.SaveCheckPoint(CheckPoints.ADVCanteenIsReady);
            }
        }
    }

    public void DryLeavesHaveBeenPlaced()
    {
        smartS.MasterFadeInLerp(0, 0.0f);
        dryLeavesOn = true;
    }

    public void WoodSticksHaveBeenPlaced()
    {
        smartS.MasterFadeInLerp(1, 0.0f);
        woodSticksOn = true;
    }

    public void FireIsOn()
    {
        pFire.Play();
        dryLeavesOn = true;
        woodSticksOn = true;
    }

    public void AfterGettingDryMatchSegment()
    {
        GetComponent<Collider2D>().enabled = false;
        pFire.Play();
        rainHasStarted = true;

        InitiateRain();
    }

    public void CanteenIsReadySegment()
    {
        GetComponent<Collider2D>().enabled = false;
        pRain.Play();
        pSmoke.Play();
        pFire.Stop();
        pRainHittingGround.Play();
        smartS.MasterFadeOutLerp(3, 0.0f);
        smartS.MasterEventCallBack(0);
        smartS.MasterEventCallBack(2);
    }

    public void AfterGettingCanteenSegment()
    {
        GetComponent<Collider2D>().enabled = false;
        pRain.Play();
        pSmoke.Play();
        pFire.Stop();
        pRainHittingGround.Play();
        smartS.MasterFadeOutLerp(3, 0.0f);
        smartS.MasterEventCallBack(2);
    }

    private void Update()
    {
        if (rainHasStarted)
        {

            var mainSmoke = pSmoke.main;
            var mainFire = pFire.main;

            // Over lerpTime, which is 20 s, smoke alpha rises from 0 to 1 and fire alpha falls
            // from 1 to 0; at 5 s perc is 0.25, giving smoke 0.25 and fire 0.75.
            currentLerpTime += Time.deltaTime;
            float perc = currentLerpTime / lerpTime;

            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            mainSmoke.startColor = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(0.0f, 1.0f, perc));
            mainFire.startColor = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(1.0f, 0.0f, perc));
        }
        
    }
}
