using UnityEngine;

/// <summary>
/// Handles the title screen: it opens the generic text on Start. A tap plays a sound, triggers the
/// button's press animation and fires event callback 0.
/// </summary>
public class StartScreenControl : MonoBehaviour
{
    SmartUtilities smartS;
    SystemSoundControl systemSoundS;
    CanvasManager canvasS;

    public GameObject startButton;
    Animator startBtnAnim;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        systemSoundS = GameObject.FindWithTag("AudioPlayer").GetComponent<SystemSoundControl>();
        startBtnAnim = startButton.GetComponent<Animator>();
        canvasS = GameObject.FindWithTag("CanvasManager").GetComponent<CanvasManager>();
    }

    private void Start()
    {
        canvasS.GenericTextOpen();
    }

    /// <summary>
    /// Nothing stops repeated taps; each one fires the callback again.
    /// </summary>
    public void TapToPlay()
    {
        systemSoundS.PlayStartSound();
        startBtnAnim.SetBool("pressEffect", true);
        smartS.MasterEventCallBack(0);
    }
}
