using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Runs the first-launch screens: an optional language choice, then a disclaimer, then a headphones
/// notice, then a load of scene 1. Start seeds missing settings with defaults and saves them. The
/// disclaimer and headphones screens advance on a timer or on a tap. The flags set by whichever
/// comes first keep the other path from starting a second advance.
/// </summary>
public class PreloadControl : Canvas_Base
{
    SystemSettingsManager systemS;
    Animator anim;
    SplashImageController splashS;
    public Image eng;
    public Image jpn;
    public bool langClicked;
    public bool disclaimerClicked;
    public bool headphonesClicked;

    protected override void Awake()
    {
        systemS = GameObject.FindWithTag("LevelManager").GetComponent<SystemSettingsManager>();
        anim = GetComponent<Animator>();
        splashS = GameObject.FindWithTag("SplashImage").GetComponent<SplashImageController>();
        eng.canvasRenderer.SetAlpha(0);
        jpn.canvasRenderer.SetAlpha(0);
    }

    void Start()
    {
        // Only missing keys are added, so saved choices survive. The defaults are scene index 2,
        // language 0 and both volumes at 1.0.
        if (!GameManager.instance.systemInfo.ContainsKey("sceneIndex"))
        {
            GameManager.instance.systemInfo.Add("sceneIndex", 2);
        }
        if (!GameManager.instance.systemInfo.ContainsKey("language"))
        {
            GameManager.instance.systemInfo.Add("language", 0);
        }
        if (!GameManager.instance.volume.ContainsKey("bgmVol"))
        {
            GameManager.instance.volume.Add("bgmVol", 1.0f);
        }
        if (!GameManager.instance.volume.ContainsKey("sfxVol"))
        {
            GameManager.instance.volume.Add("sfxVol", 1.0f);
        }
        GameManager.instance.Save();

        // The language buttons appear only for a Japanese system language when scene 2 is not yet
        // unlocked. Everyone else goes straight to the disclaimer.
        if (!GameManager.instance.scenesUnlocked.Contains(2) && Application.systemLanguage == SystemLanguage.Japanese)
        {
            eng.CrossFadeAlpha(1.0f, 0.5f, false);
            eng.raycastTarget = true;
            jpn.CrossFadeAlpha(1.0f, 0.5f, false);
            jpn.raycastTarget = true;
        }
        else
        {
            StartCoroutine("DisclaimerFadeIn");
        }
    }

    public void SwitchToEnglish()
    {
        // langClicked makes each button work once, and both buttons share it, so only the first
        // choice counts.
        if (!langClicked)
        {
            langClicked = true;
            systemS.SwitchToENG();
            eng.CrossFadeAlpha(0.0f, 0.5f, false);
            eng.raycastTarget = false;
            jpn.CrossFadeAlpha(0.0f, 0.5f, false);
            jpn.raycastTarget = false;
            StartCoroutine("DisclaimerFadeIn");
        }
    }

    public void SwitchToJapanese()
    {
        if (!langClicked)
        {
            langClicked = true;
            systemS.SwitchToJPN();
            eng.CrossFadeAlpha(0.0f, 0.5f, false);
            eng.raycastTarget = false;
            jpn.CrossFadeAlpha(0.0f, 0.5f, false);
            jpn.raycastTarget = false;
            StartCoroutine("DisclaimerFadeIn");
        }
    }

    IEnumerator DisclaimerFadeIn()
    {
        yield return new WaitForSeconds(0.6f);
        anim.SetBool("disclaimer", true);
        // If the disclaimer is not tapped within 7 s, it advances by itself.
        yield return new WaitForSeconds(7.0f);
        if (!disclaimerClicked)
        {
            disclaimerClicked = true;
            StartCoroutine("HeadphonesFadeIn");
        }
    }

    IEnumerator HeadphonesFadeIn()
    {
        anim.SetBool("disclaimer", false);
        // The headphones notice lasts 8 s unless tapped.
        yield return new WaitForSeconds(8.0f);
        if (!headphonesClicked)
        {
            headphonesClicked = true;
            SceneChange();
        }
    }

    public void ClickOnDisclaimer()
    {
        if (!disclaimerClicked)
        {
            disclaimerClicked = true;
            StartCoroutine("HeadphonesFadeIn");
        }
    }

    public void ClickOnHeadphones()
    {
        if (!headphonesClicked)
        {
            headphonesClicked = true;
            SceneChange();
        }
    }

    public void SceneChange()
    {
        anim.SetBool("sceneChange", true);
        StartCoroutine("ChangeScene");
    }

    IEnumerator ChangeScene()
    {
        // The scene loads 2 s after the splash fade starts.
        splashS.FadeOut();
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene(1);
    }
}
