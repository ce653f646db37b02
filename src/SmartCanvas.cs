/*
 * Lets one component serve several UI panels: the inspector-chosen uIType decides which static
 * CanvasManager events the panel subscribes to and how FadeIn and FadeOut respond, by setting
 * Animator bools once GameManager flags allow it. Awake caches the Animator, plus
 * PanelPlayerControlController for the PlayerController type, before any event can reach the
 * handlers. OnEnable and OnDisable add and remove the same handler set per type, so a disabled
 * panel stops reacting and the static events keep no delegate to it.
 */
using UnityEngine;

public class SmartCanvas : MonoBehaviour
{
    /// <summary>
    /// ChooseType is the first value and so the default; no switch has a case for it, so such a
    /// panel only caches its Animator and never reacts to events.
    /// </summary>
    public enum UIType { ChooseType, PlayerController, Dialogue, Inventory, GenericText, HintButton };
    /// <summary>
    /// Read in Awake, OnEnable and OnDisable; if it changed while the panel is enabled, OnDisable
    /// would remove a different handler set than OnEnable added.
    /// </summary>
    public UIType uIType;
    private Animator anim;
    /// <summary>
    /// Only assigned for PlayerController, which is also the only case that uses it.
    /// </summary>
    private PanelPlayerControlController playerControllerS;

    private void Awake()
    {
        anim = GetComponent<Animator>();

        switch (uIType)
        {
            case UIType.PlayerController:
                playerControllerS = GetComponent<PanelPlayerControlController>();
                break;
            case UIType.Dialogue:

                break;
            case UIType.Inventory:

                break;
            case UIType.GenericText:

                break;
            case UIType.HintButton:

                break;
        }
    }

    /// <summary>
    /// Dialogue panels show while their fadeIn bool is true, so hiding clears fadeIn; every other
    /// type hides by setting fadeOut. PlayerController hides without any check and calls
    /// ResetPlayer first, while the others hide only when their GameManager flag marks them as
    /// shown (inventoryInactive and hintInactive are tested for false).
    /// </summary>
    private void FadeOut()
    {
        switch (uIType)
        {
            case UIType.PlayerController:
                playerControllerS.ResetPlayer();
                anim.SetBool("fadeOut", true);
                break;
            case UIType.Dialogue:
                if (GameManager.instance.dialogueActive)
                {
                    anim.SetBool("fadeIn", false);
                }
                break;
            case UIType.Inventory:
                if (GameManager.instance.inventoryInactive == false)
                {
                    anim.SetBool("fadeOut", true);
                }
                break;
            case UIType.GenericText:
                if (GameManager.instance.genericTextActive)
                {
                    anim.SetBool("fadeOut", true);
                }
                break;
            case UIType.HintButton:
                if (GameManager.instance.hintInactive == false)
                {
                    anim.SetBool("fadeOut", true);
                }
                break;
        }
    }

    /// <summary>
    /// Showing again mirrors FadeOut, but Inventory and HintButton also wait for every other
    /// blocker to clear. For example, if slow motion is still on when OnCamZoomOff fires, a
    /// HintButton stays hidden because slowMotionOn is true, and reappears only on OnSlowMotionOff
    /// with camZoomOn already false. This relies on GameManager's flags already being current when
    /// the event is raised.
    /// </summary>
    private void FadeIn()
    {
        switch (uIType)
        {
            case UIType.PlayerController:
                // PlayerController returns only when neither camera zoom nor slow motion is on, so
                // ending one while the other continues leaves it hidden.
                if (GameManager.instance.camZoomOn == false && GameManager.instance.slowMotionOn == false)
                {
                    anim.SetBool("fadeOut", false);
                }
                break;
            case UIType.Dialogue:
                if (GameManager.instance.dialogueActive)
                {
                    anim.SetBool("fadeIn", true);
                }
                break;
            case UIType.Inventory:
                if (GameManager.instance.inventoryInactive == false && GameManager.instance.genericTextActive == false && GameManager.instance.dialogueActive == false && GameManager.instance.camZoomOn == false && GameManager.instance.slowMotionOn == false)
                {
                    anim.SetBool("fadeOut", false);
                }
                break;
            case UIType.GenericText:
                if (GameManager.instance.genericTextActive)
                {
                    anim.SetBool("fadeOut", false);
                }
                break;
            case UIType.HintButton:
                if (GameManager.instance.hintInactive == false && GameManager.instance.genericTextActive == false && GameManager.instance.dialogueActive == false && GameManager.instance.camZoomOn == false && GameManager.instance.slowMotionOn == false)
                {
                    anim.SetBool("fadeOut", false);
                }
                break;
        }
    }

    /// <summary>
    /// The events are static, so every enabled panel of a type gets its own handler call. Dialogue
    /// and GenericText listen to the same six events; Inventory adds dialogue open and close on top
    /// of PlayerController's ten; HintButton reacts only to slow motion and camera zoom.
    /// </summary>
    private void OnEnable()
    {
        switch (uIType)
        {
            case UIType.PlayerController:
                // Opening events map to FadeOut and closing ones to FadeIn; ProgressClose and
                // SettingsClose have no opening counterpart in these lists.
                CanvasManager.OnPauseOpen += FadeOut;
                CanvasManager.OnPauseClose += FadeIn;
                CanvasManager.OnProgressClose += FadeIn;
                CanvasManager.OnSettingsClose += FadeIn;
                CanvasManager.OnHintOpen += FadeOut;
                CanvasManager.OnSlowMotionOn += FadeOut;
                CanvasManager.OnCamZoomOn += FadeOut;
                CanvasManager.OnHintClose += FadeIn;
                CanvasManager.OnSlowMotionOff += FadeIn;
                CanvasManager.OnCamZoomOff += FadeIn;
                break;
            case UIType.Dialogue:
                CanvasManager.OnPauseOpen += FadeOut;
                CanvasManager.OnPauseClose += FadeIn;
                CanvasManager.OnProgressClose += FadeIn;
                CanvasManager.OnSettingsClose += FadeIn;
                CanvasManager.OnHintOpen += FadeOut;
                CanvasManager.OnHintClose += FadeIn;
                break;
            case UIType.Inventory:
                CanvasManager.OnPauseOpen += FadeOut;
                CanvasManager.OnPauseClose += FadeIn;
                CanvasManager.OnProgressClose += FadeIn;
                CanvasManager.OnSettingsClose += FadeIn;
                CanvasManager.OnHintOpen += FadeOut;
                CanvasManager.OnDialogueOpen += FadeOut;
                CanvasManager.OnSlowMotionOn += FadeOut;
                CanvasManager.OnCamZoomOn += FadeOut;
                CanvasManager.OnHintClose += FadeIn;
                CanvasManager.OnDialogueClose += FadeIn;
                CanvasManager.OnSlowMotionOff += FadeIn;
                CanvasManager.OnCamZoomOff += FadeIn;
                break;
            case UIType.GenericText:
                CanvasManager.OnPauseOpen += FadeOut;
                CanvasManager.OnPauseClose += FadeIn;
                CanvasManager.OnProgressClose += FadeIn;
                CanvasManager.OnSettingsClose += FadeIn;
                CanvasManager.OnHintOpen += FadeOut;
                CanvasManager.OnHintClose += FadeIn;
                break;
            case UIType.HintButton:
                CanvasManager.OnSlowMotionOn += FadeOut;
                CanvasManager.OnCamZoomOn += FadeOut;
                CanvasManager.OnSlowMotionOff += FadeIn;
                CanvasManager.OnCamZoomOff += FadeIn;
                break;
        }
    }

    /// <summary>
    /// Each case must remove exactly what the same case in OnEnable added; a static event left
    /// holding FadeIn or FadeOut would keep invoking this component after it is destroyed.
    /// </summary>
    private void OnDisable()
    {
        switch (uIType)
        {
            case UIType.PlayerController:
                CanvasManager.OnPauseOpen -= FadeOut;
                CanvasManager.OnPauseClose -= FadeIn;
                CanvasManager.OnProgressClose -= FadeIn;
                CanvasManager.OnSettingsClose -= FadeIn;
                CanvasManager.OnHintOpen -= FadeOut;
                CanvasManager.OnSlowMotionOn -= FadeOut;
                CanvasManager.OnCamZoomOn -= FadeOut;
                CanvasManager.OnHintClose -= FadeIn;
                CanvasManager.OnSlowMotionOff -= FadeIn;
                CanvasManager.OnCamZoomOff -= FadeIn;
                break;
            case UIType.Dialogue:
                CanvasManager.OnPauseOpen -= FadeOut;
                CanvasManager.OnPauseClose -= FadeIn;
                CanvasManager.OnProgressClose -= FadeIn;
                CanvasManager.OnSettingsClose -= FadeIn;
                CanvasManager.OnHintOpen -= FadeOut;
                CanvasManager.OnHintClose -= FadeIn;
                break;
            case UIType.Inventory:
                CanvasManager.OnPauseOpen -= FadeOut;
                CanvasManager.OnPauseClose -= FadeIn;
                CanvasManager.OnProgressClose -= FadeIn;
                CanvasManager.OnSettingsClose -= FadeIn;
                CanvasManager.OnHintOpen -= FadeOut;
                CanvasManager.OnDialogueOpen -= FadeOut;
                CanvasManager.OnSlowMotionOn -= FadeOut;
                CanvasManager.OnCamZoomOn -= FadeOut;
                CanvasManager.OnHintClose -= FadeIn;
                CanvasManager.OnDialogueClose -= FadeIn;
                CanvasManager.OnSlowMotionOff -= FadeIn;
                CanvasManager.OnCamZoomOff -= FadeIn;
                break;
            case UIType.GenericText:
                CanvasManager.OnPauseOpen -= FadeOut;
                CanvasManager.OnPauseClose -= FadeIn;
                CanvasManager.OnProgressClose -= FadeIn;
                CanvasManager.OnSettingsClose -= FadeIn;
                CanvasManager.OnHintOpen -= FadeOut;
                CanvasManager.OnHintClose -= FadeIn;
                break;
            case UIType.HintButton:
                CanvasManager.OnSlowMotionOn -= FadeOut;
                CanvasManager.OnCamZoomOn -= FadeOut;
                CanvasManager.OnSlowMotionOff -= FadeIn;
                CanvasManager.OnCamZoomOff -= FadeIn;
                break;
        }
    }
}
