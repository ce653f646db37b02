/*
 * Plays a timed intro of five UI texts, fading them in and out in pairs and singles, then fires
 * event callback 0. Each stage coroutine can be reached two ways: by its timer running out, or
 * early through ClickForTextChange. One flag per stage decides which of the two gets there first.
 * Update sizes two of the text boxes for the current language.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ArrivalTextControl : MonoBehaviour
{
    SmartUtilities smartS;
    CanvasManager canvasS;

    /// <summary>
    /// Needs at least five entries, since indices 3 and 4 are read directly in Awake.
    /// </summary>
    public Text[] arrivalTexts;
    public string[] engTexts;
    public string[] jpnTexts;
    RectTransform text3Rect;
    RectTransform text4Rect;

    /// <summary>
    /// A flag is false only while its stage is waiting for a tap or its timer. Whichever of the two
    /// sets it true first starts the next stage; the other then finds it true and does nothing.
    /// </summary>
    public bool clickOne;
    public bool clickTwo;
    public bool clickThree;
    public bool clickFour;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        canvasS = GameObject.FindWithTag("CanvasManager").GetComponent<CanvasManager>();

        for (int i = 0; i < arrivalTexts.Length; ++i)
        {
            arrivalTexts[i].canvasRenderer.SetAlpha(0);
        }

        text3Rect = arrivalTexts[3].GetComponent<RectTransform>();
        text4Rect = arrivalTexts[4].GetComponent<RectTransform>();

    }

    private void Start()
    {
        // All flags start true, so taps are ignored until Arrival opens the first window.
        clickOne = true;
        clickTwo = true;
        clickThree = true;
        clickFour = true;
        canvasS.GenericTextOpen();
        StartCoroutine("Arrival");
    }

    IEnumerator Arrival()
    {
        smartS.MasterCameraMove(0);
        yield return new WaitForSeconds(3f);
        arrivalTexts[0].CrossFadeAlpha(1f, 2f, false);
        arrivalTexts[1].CrossFadeAlpha(1f, 2f, false);
        yield return new WaitForSeconds(2f);
        // Opens the tap window 2 s after the fade starts. If no tap comes within another 2 s, the
        // timer advances the sequence itself.
        clickOne = false;
        yield return new WaitForSeconds(2f);
        if (!clickOne)
        {
            clickOne = true;
            StartCoroutine("WarOverText");
        }
    }

    IEnumerator WarOverText()
    {
        arrivalTexts[0].CrossFadeAlpha(0f, 2f, false);
        arrivalTexts[1].CrossFadeAlpha(0f, 2f, false);
        smartS.MasterPlayAudioClip(0);
        yield return new WaitForSeconds(2f);
        arrivalTexts[2].CrossFadeAlpha(1f, 2f, false);
        smartS.MasterPlayAudioClip(0);
        yield return new WaitForSeconds(2f);
        clickTwo = false;
        // The auto-advance waits are 4 s here and 5.5 s in the next two stages, counted from when
        // the tap window opens.
        yield return new WaitForSeconds(4f);
        if (!clickTwo)
        {
            clickTwo = true;
            StartCoroutine("HeavyCasualtiesText");
        }
    }

    IEnumerator HeavyCasualtiesText()
    {
        arrivalTexts[2].CrossFadeAlpha(0f, 2f, false);
        smartS.MasterPlayAudioClip(0);
        yield return new WaitForSeconds(2f);
        arrivalTexts[3].CrossFadeAlpha(1f, 2f, false);
        yield return new WaitForSeconds(2f);
        clickThree = false;
        yield return new WaitForSeconds(5.5f);
        if (!clickThree)
        {
            clickThree = true;
            StartCoroutine("ReturnHomeText");
        }
    }

    IEnumerator ReturnHomeText()
    {
        arrivalTexts[3].CrossFadeAlpha(0f, 2f, false);
        yield return new WaitForSeconds(2f);
        arrivalTexts[4].CrossFadeAlpha(1f, 2f, false);
        yield return new WaitForSeconds(2f);
        clickFour = false;
        yield return new WaitForSeconds(5.5f);
        if (!clickFour)
        {
            clickFour = true;
            StartCoroutine("SceneChange");
        }
    }

    IEnumerator SceneChange()
    {
        arrivalTexts[4].CrossFadeAlpha(0f, 2f, false);
        // The callback fires 1 s into the 2 s fade-out, so the fade is still running when it
        // fires.
        yield return new WaitForSeconds(1f);
        smartS.MasterEventCallBack(0);
    }

    /// <summary>
    /// Exactly one flag can be false at a time. Each branch matches only that state and sets the
    /// flag true, which leaves all four true. So one tap starts at most one stage, and a tap while
    /// every flag is true does nothing.
    /// </summary>
    public void ClickForTextChange()
    {
        if (clickOne && clickTwo && clickThree && !clickFour)
        {
            clickFour = true;
            StartCoroutine("SceneChange");
        }
        if (clickOne && clickTwo && !clickThree && clickFour)
        {
            clickThree = true;
            StartCoroutine("ReturnHomeText");
        }
        if (clickOne && !clickTwo && clickThree && clickFour)
        {
            clickTwo = true;
            StartCoroutine("HeavyCasualtiesText");
        }
        if (!clickOne && clickTwo && clickThree && clickFour)
        {
            clickOne = true;
            StartCoroutine("WarOverText");
        }
    }

    private void Update()
    {
        // Language 0 gets the wider boxes, 805 and 760; any other language gets 600 and 580. This
        // is reapplied every frame, so a language change mid-sequence takes effect at once.
        if (GameManager.instance.systemInfo["language"] == 0)
        {
            text3Rect.sizeDelta = new Vector2(805, 350);
            text4Rect.sizeDelta = new Vector2(760, 350);
        }
        else
        {
            text3Rect.sizeDelta = new Vector2(600, 350);
            text4Rect.sizeDelta = new Vector2(580, 350);
        }
    }
}
