/*
 * Runs a settings panel. It opens and closes through Animator bools, switches between four tabs,
 * and pushes slider values to the AudioPlayer's sources and saves them. It also forwards language
 * switches, opens outside links, and runs a two-step delete that resets the game and then quits.
 * The public clicked flag is a shared input lock: guarded handlers do nothing while it is true,
 * and a coroutine clears it after a fixed real-time delay. OpenSettingsPanel, MenuSelect, the
 * sliders, the language switches and both delete steps never test it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSettingsController : Canvas_Base
{
    /// <summary>
    /// Each of these is looked up by tag in Awake; if a tag matches no object, FindWithTag returns
    /// null and the GetComponent call on it throws there.
    /// </summary>
    private CanvasManager canvasS;
    private PanelMainMenuController mainMenuS;
    private SystemSettingsManager systemS;
    private AudioPlayer audioPlayerS;
    /// <summary>
    /// Four tab headings, used by index 0 to 3 to match MenuSelect's menuIndex, so the array needs
    /// at least four entries; the selected heading is drawn orange and stops taking raycasts.
    /// </summary>
    public Text[] titleTexts;
    private Animator anim;
    public Slider sfxSlider;
    public Slider bgmSlider;
    public Text delete;
    public Text warning;
    public Text areYouSure;
    public Text deleted;
    public GameObject closeButton;
    /// <summary>
    /// Set true when a guarded action is accepted and cleared by OpenSettingsPanelDelay,
    /// OpenHowToPlayDelay, CloseHowToPlayDelay or OpenLinkDelay. CloseSettingsPanel starts no such
    /// coroutine, so the lock stays on until the next OpenSettingsPanel runs its delay.
    /// </summary>
    public bool clicked;

    protected override void Awake()
    {
        canvasS = GameObject.FindWithTag("CanvasManager").GetComponent<CanvasManager>();
        mainMenuS = GameObject.FindWithTag("MainMenu").GetComponent<PanelMainMenuController>();
        systemS = GameObject.FindWithTag("LevelManager").GetComponent<SystemSettingsManager>();
        audioPlayerS = GameObject.FindWithTag("AudioPlayer").GetComponent<AudioPlayer>();
        anim = GetComponent<Animator>();

        base.Awake();
    }

    /// <summary>
    /// Resets the headings to tab 0 highlighted without testing clicked, so this runs even while
    /// the lock is held.
    /// </summary>
    public void OpenSettingsPanel()
    {
        // Input stays locked while the panel fades in; OpenSettingsPanelDelay clears the lock.
        clicked = true;
        anim.SetBool("fadeIn", true);
        titleTexts[0].color = new Color32(245, 145, 25, 255);
        titleTexts[1].color = new Color(1f, 1f, 1f, 1f);
        titleTexts[2].color = new Color(1f, 1f, 1f, 1f);
        titleTexts[3].color = new Color(1f, 1f, 1f, 1f);
        titleTexts[0].raycastTarget = false;
        titleTexts[1].raycastTarget = true;
        titleTexts[2].raycastTarget = true;
        titleTexts[3].raycastTarget = true;
        // The coroutine is started by its name as a string, so renaming OpenSettingsPanelDelay
        // means changing this string too.
        StartCoroutine("OpenSettingsPanelDelay");
    }

    private IEnumerator OpenSettingsPanelDelay()
    {

        // WaitForSecondsRealtime ignores Time.timeScale, so the lock is released after half a real
        // second even when the time scale is 0.
        yield return new WaitForSecondsRealtime(0.5f);

        clicked = false;
    }

    public void CloseSettingsPanel()
    {
        if (!clicked)
        {
            clicked = true;

            PlaybuttonSound();

            SetTimeScaleBack();

            ResetDeleteTexts();

            // All five bools are cleared here; OpenSettingsPanel later sets only fadeIn, and the
            // tab bools are set again only through MenuSelect.
            anim.SetBool("fadeIn", false);
            anim.SetBool("settings", false);
            anim.SetBool("share", false);
            anim.SetBool("credits", false);
            anim.SetBool("reset", false);

            mainMenuS.ActivateMainMenu();
            canvasS.SettingsPanelClose();
        }
    }

    public void SwitchToEnglish()
    {
        PlaybuttonSound();

        systemS.SwitchToENG();
    }

    public void SwitchToJapanese()
    {
        PlaybuttonSound();

        systemS.SwitchToJPN();
    }

    public void SFXValueChanged()
    {
        // One slider value drives all eight effect and system sources, so they share the level set
        // here.
        audioPlayerS.sysSource.volume = sfxSlider.value;
        audioPlayerS.sfxSource1.volume = sfxSlider.value;
        audioPlayerS.sfxSource2.volume = sfxSlider.value;
        audioPlayerS.sfxSource3.volume = sfxSlider.value;
        audioPlayerS.sfxSource4.volume = sfxSlider.value;
        audioPlayerS.sfxLoopSource1.volume = sfxSlider.value;
        audioPlayerS.sfxLoopSource2.volume = sfxSlider.value;
        audioPlayerS.sfxLoopSource3.volume = sfxSlider.value;

        systemS.VolumeSFXSave();
    }

    public void BGMValueChanged()
    {
        audioPlayerS.soundtrackSource.volume = bgmSlider.value;
        audioPlayerS.soundtrackSource2.volume = bgmSlider.value;

        systemS.VolumeBGMSave();
    }

    /// <summary>
    /// Opening and closing the how-to-play view share clicked with the rest of the panel, but hold
    /// it only 0.25 real seconds.
    /// </summary>
    public void DisplayHowToPlay()
    {
        if (!clicked)
        {
            clicked = true;

            PlaybuttonSound();

            anim.SetBool("howToPlay", true);
            StartCoroutine("OpenHowToPlayDelay");
        }
    }

    private IEnumerator OpenHowToPlayDelay()
    {

        yield return new WaitForSecondsRealtime(0.25f);

        clicked = false;
    }

    public void CloseHowToPlay()
    {
        if (!clicked)
        {
            clicked = true;

            PlaybuttonSound();

            anim.SetBool("howToPlay", false);
            StartCoroutine("CloseHowToPlayDelay");
        }
    }

    private IEnumerator CloseHowToPlayDelay()
    {

        yield return new WaitForSecondsRealtime(0.25f);

        clicked = false;
    }

    /// <summary>
    /// menuIndex selects tab 0 to 3; each branch highlights that heading, makes only it
    /// non-clickable, and sets just its bool among settings, share, credits and reset. For example
    /// MenuSelect(2) colours titleTexts[2] orange and sets credits true and the other three false.
    /// An index outside 0 to 3 matches no branch, but the sound still plays and the delete prompt
    /// is still reset.
    /// </summary>
    public void MenuSelect(int menuIndex)
    {
        PlaybuttonSound();

        // Switching tabs, even to the reset tab, puts a half-finished delete confirmation back to
        // its start state.
        ResetDeleteTexts();

        if (menuIndex == 0)
        {
            titleTexts[0].color = new Color32(245, 145, 25, 255);
            titleTexts[1].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[2].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[3].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[0].raycastTarget = false;
            titleTexts[1].raycastTarget = true;
            titleTexts[2].raycastTarget = true;
            titleTexts[3].raycastTarget = true;

            anim.SetBool("settings", true);
            anim.SetBool("share", false);
            anim.SetBool("credits", false);
            anim.SetBool("reset", false);
        }

        if (menuIndex == 1)
        {
            titleTexts[0].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[1].color = new Color32(245, 145, 25, 255);
            titleTexts[2].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[3].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[0].raycastTarget = true;
            titleTexts[1].raycastTarget = false;
            titleTexts[2].raycastTarget = true;
            titleTexts[3].raycastTarget = true;

            anim.SetBool("settings", false);
            anim.SetBool("share", true);
            anim.SetBool("credits", false);
            anim.SetBool("reset", false);
        }

        if (menuIndex == 2)
        {
            titleTexts[0].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[1].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[2].color = new Color32(245, 145, 25, 255);
            titleTexts[3].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[0].raycastTarget = true;
            titleTexts[1].raycastTarget = true;
            titleTexts[2].raycastTarget = false;
            titleTexts[3].raycastTarget = true;

            anim.SetBool("settings", false);
            anim.SetBool("share", false);
            anim.SetBool("credits", true);
            anim.SetBool("reset", false);
        }

        if (menuIndex == 3)
        {
            titleTexts[0].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[1].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[2].color = new Color(1f, 1f, 1f, 1f);
            titleTexts[3].color = new Color32(245, 145, 25, 255);
            titleTexts[0].raycastTarget = true;
            titleTexts[1].raycastTarget = true;
            titleTexts[2].raycastTarget = true;
            titleTexts[3].raycastTarget = false;

            anim.SetBool("settings", false);
            anim.SetBool("share", false);
            anim.SetBool("credits", false);
            anim.SetBool("reset", true);
        }
    }

    /// <summary>
    /// Each link handler follows the same pattern: take the lock, open the link, release it after
    /// 0.5 real seconds via OpenLinkDelay, so a quick second tap on any link button is ignored.
    /// </summary>
    public void VisitOurWebsite()
    {
        if (!clicked)
        {
            clicked = true;
            Website();
            StartCoroutine("OpenLinkDelay");
        }
    }

    public void GoToPrivacyPage()
    {
        if (!clicked)
        {
            clicked = true;
            PrivacyPage();
            StartCoroutine("OpenLinkDelay");
        }
    }

    public void GooglePlayLink()
    {
        if (!clicked)
        {
            clicked = true;
            GooglePlay();
            StartCoroutine("OpenLinkDelay");
        }
    }

    public void FaceBookLink()
    {
        if (!clicked)
        {
            clicked = true;
            FaceBook();
            StartCoroutine("OpenLinkDelay");
        }
    }

    public void TwitterLink()
    {
        if (!clicked)
        {
            clicked = true;
            Twitter();
            StartCoroutine("OpenLinkDelay");
        }
    }

    public void GooglePlusLink()
    {
        if (!clicked)
        {
            clicked = true;
            GooglePlus();
            StartCoroutine("OpenLinkDelay");
        }
    }

    public void YouTubeLink()
    {
        if (!clicked)
        {
            clicked = true;
            YouTube();
            StartCoroutine("OpenLinkDelay");
        }
    }

    public void InstagramLink()
    {
        if (!clicked)
        {
            clicked = true;
            Instagram();
            StartCoroutine("OpenLinkDelay");
        }
    }

    private IEnumerator OpenLinkDelay()
    {

        yield return new WaitForSecondsRealtime(0.5f);

        clicked = false;
    }

    /// <summary>
    /// First delete step: fades delete and warning out and the confirmation in over half a second,
    /// ignoring the time scale, and moves raycasts from delete to areYouSure so only the
    /// confirmation can be clicked.
    /// </summary>
    public void PreDeleteAllData()
    {
        PlaybuttonSound();

        delete.CrossFadeAlpha(0f, 0.5f, true);
        delete.raycastTarget = false;
        warning.CrossFadeAlpha(0f, 0.5f, true);
        areYouSure.CrossFadeAlpha(1f, 0.5f, true);
        areYouSure.raycastTarget = true;
    }

    /// <summary>
    /// Second delete step, not gated by clicked: the close button and all four headings are hidden
    /// and made unclickable so no other panel action remains, then GameManager.instance.Reset runs
    /// and the app quits three real seconds later.
    /// </summary>
    public void DeleteAllData()
    {
        PlaybuttonSound();

        areYouSure.CrossFadeAlpha(0f, 0.5f, true);
        areYouSure.raycastTarget = false;
        deleted.CrossFadeAlpha(1f, 0.5f, true);
        closeButton.SetActive(false);
        titleTexts[0].canvasRenderer.SetAlpha(0f);
        titleTexts[1].canvasRenderer.SetAlpha(0f);
        titleTexts[2].canvasRenderer.SetAlpha(0f);
        titleTexts[3].canvasRenderer.SetAlpha(0f);
        titleTexts[0].raycastTarget = false;
        titleTexts[1].raycastTarget = false;
        titleTexts[2].raycastTarget = false;
        titleTexts[3].raycastTarget = false;
        GameManager.instance.Reset();
        StartCoroutine("ExitApplication");
    }

    private IEnumerator ExitApplication()
    {

        yield return new WaitForSecondsRealtime(3f);
        // Application.Quit has no effect in the Unity Editor, so this path ends the app only in a
        // player build.
        Application.Quit();
    }


    private void ResetDeleteTexts()
    {
        // A zero-length CrossFadeAlpha is instant and also ends a fade PreDeleteAllData started,
        // which SetAlpha would not, so the prompt returns to its start state at once: delete and
        // warning visible, the rest hidden.
        delete.CrossFadeAlpha(1f, 0f, true);
        // Restoring raycasts on delete and removing them from areYouSure undoes the swap made in
        // PreDeleteAllData.
        delete.raycastTarget = true;
        warning.CrossFadeAlpha(1f, 0f, true);
        areYouSure.CrossFadeAlpha(0f, 0f, true);
        areYouSure.raycastTarget = false;
        deleted.canvasRenderer.SetAlpha(0f);
    }
}
