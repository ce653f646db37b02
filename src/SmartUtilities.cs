/*
 * A single component whose public Master methods forward to the Initiator scripts on the same
 * object and to scene managers found by tag. Through it, one component drives dialogue, items,
 * particles, fades, camera, audio, animation, movement and time scale. Awake fetches a reference
 * only for each checked bool, so a Master method whose bool is unchecked, or whose script is
 * absent, has nothing to call. The splash methods coordinate the main menu and the splash image
 * through GameManager's sceneIsChanging flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SmartUtilities : MonoBehaviour {
    //SCRIPT REFERENCES
    DialogueManager dManagerS;
    Cam_ShakeFlash cameraShakeFlashS;
    SmartCamera cameraS;
    Cam_Zoom cameraZoomS;
    Cam_Move cameraMoveS;
    Initiator_ItemPickup itemPickupS;
    Initiator_ItemUse itemUseS;
    Initiator_ObjectDeactivation deactivationS;
    Initiator_Particles particleS;
    Initiator_EventCallBack eventCallBackS;
    Initiator_SpriteLerp lerpS;
    Initiator_Audio audioS;
    Initiator_MoveRigidbody rigidBodyS;
    Initiator_MoveTranslate translateS;

    TimeManager timeManagerS;

    SplashImageController splashS;
    PanelMainMenuController mainMenuS;

    //WHICH SCRIPTS ARE BEING USED
    [Space(5)]
    [Header("ADD AN INITIATOR SCRIPT IF CHECKED")]
    public bool itemPickup;
    public bool itemUse;
    public bool objectDeactivation;
    public bool spriteLerp;
    public bool eventCallBack;

    public bool moveTranslate;
    public bool moveRigidBody;

    public bool particle;

    public bool playAudio;

    [Space(5)]
    [Header("NO NEED TO ADD A SCRIPT")]
    public bool dialogue;
    /// <summary>
    /// Shake, flash, zoom and move all go to the SmartCamera on the MainCamera-tagged object.
    /// </summary>
    public bool cameraActions;
    /// <summary>
    /// Needs objects tagged MainMenu and SplashImage in the scene.
    /// </summary>
    public bool splashImage;
    public bool playAnimation;
    public bool timeScale;

    //SPLASH
    int newScene;
    //END

    //PLAY ANIMATION
    Animator anim;
    //END

    void Awake()
    {
        // References are taken once here, so the bools must be set before this object wakes;
        // changing one later does not fetch the script.
        if (dialogue)
        {
            dManagerS = GameObject.FindWithTag("DialogueManager").GetComponent<DialogueManager>();
        }

        if (itemPickup)
        {
            itemPickupS = GetComponent<Initiator_ItemPickup>();
        }
        if (itemUse)
        {
            itemUseS = GetComponent<Initiator_ItemUse>();
        }
        if (particle)
        {
            particleS = GetComponent<Initiator_Particles>();
        }
        if (objectDeactivation)
        {
            deactivationS = GetComponent<Initiator_ObjectDeactivation>();
        }
        if (timeScale)
        {
            // Slow motion goes through the TimeManager on the LevelManager-tagged object, not
            // through this object.
            timeManagerS = GameObject.FindWithTag("LevelManager").GetComponent<TimeManager>();
        }

        //SPLASH IMAGE INIT
        if (splashImage)
        {
            mainMenuS = GameObject.FindWithTag("MainMenu").GetComponent<PanelMainMenuController>();
            splashS = GameObject.FindWithTag("SplashImage").GetComponent<SplashImageController>();
        }
        //END

        if (cameraActions)
        {
            cameraS = GameObject.FindWithTag("MainCamera").GetComponent<SmartCamera>();
        }
        if(eventCallBack)
        {
            eventCallBackS = GetComponent<Initiator_EventCallBack>();
        }
        if(spriteLerp)
        {
            lerpS = GetComponent<Initiator_SpriteLerp>();
        }
        if(playAudio)
        {
            audioS = GetComponent<Initiator_Audio>();
        }

        //FOR PLAYING ANIMATIONS
        if(playAnimation)
        {
            // The Animator must be on this same object; the animation methods pass parameter and
            // state names straight to it.
            anim = GetComponent<Animator>();
        }
        //END

        //MOVEMENT SCRIPTS
        if(moveRigidBody)
        {
            rigidBodyS = GetComponent<Initiator_MoveRigidbody>();
        }
        if(moveTranslate)
        {
            translateS = GetComponent<Initiator_MoveTranslate>();
        }
        //END
    }

    #region MASTER FUNCTIONS

    #region SMART INITIATORS

    //DIALOGUE
    public void MasterInitiateDialogue(int dialogueID)
    {
        //INITIATE DIALOGUE 
        dManagerS.DisplayDialogue(dialogueID);
    }

    //ITEM PICKUP
    public void MasterPickupItem()
    {
        itemPickupS.PickupTheItem();
    }

    //ITEM USE
    public void MasterUseItem(int itemID)
    {
        // itemID is passed unchanged as an index into Initiator_ItemUse's itemsToBeUsed.
        itemUseS.UseTheItem(itemID);
    }

    //PARTICLES
    public void MasterInitiateParticles(int particleID)
    {
        // particleID indexes Initiator_Particles' particle array.
        particleS.PlayParticles(particleID);
    }

    //PLAY ALL PARTICLES
    public void MasterinitiateAllParticles()
    {
        particleS.PlayAllParticles();
    }

    //STOP PARTICLES
    public void MasterStopParticles(int particleID)
    {
        particleS.StopParticles(particleID);
    }

    //STOP PARTICLES
    public void MasterStopAllParticles()
    {
        particleS.StopAllParticles();
    }

    //DEACTIVATE GAMEOBJECT
    public void MasterDeactivateObject(int goID)
    {
        // goID indexes Initiator_ObjectDeactivation's go array.
        deactivationS.DeactivateGameObject(goID);
    }

    //ACTIVATE GAMEOBJECT KINEMATIC TRUE
    public void MasterActivateObjectKinematicTrue(int goID)
    {
        deactivationS.ActivateGameObjectKinematicTrue(goID);
    }

    //ACTIVATE GAMEOBJECT KINEMATIC FALSE
    public void MasterActivateObjectKinematicFalse(int goID)
    {
        deactivationS.ActivateGameObjectKinematicFalse(goID);
    }

    //ACTIVATE GAMEOBJECT
    public void MasterActivateObject(int goID)
    {
        deactivationS.ActivateGameObject(goID);
    }

    //SLOW MOTION
    public void MasterStartSlowMotion()
    {
        timeManagerS.StartSlowMotion();
    }

    //REGULAR MOTION
    public void MasterEndSlowMotion()
    {
        timeManagerS.EndSlowMotion();
    }

    //SPLASH FADE OUT
    public void MasterFadeOut()
    {
        // Set before the fades start and cleared only by SplashFadeIn after MasterFadeIn, so it
        // stays true from a fade-out until the next fade-in has finished waiting.
        GameManager.instance.sceneIsChanging = true;

        //DAIABLE MAIN MENU BUTTONS WHILE CHANGING SCENES
        mainMenuS.FadeOut();

        //FADING OUT
        splashS.FadeOut();
    }

    //SPLASH FADE IN
    public void MasterFadeIn()
    {
        //FADING IN
        splashS.FadeIn();
        // Started by name on this component. Deactivating this object within the 2 s stops the
        // coroutine before ActivateMainMenu runs and before sceneIsChanging is cleared.
        StartCoroutine("SplashFadeIn");
    }

    //SPLASH FADE IN
    IEnumerator SplashFadeIn()
    {
        // Real-time wait, so the 2 s still pass when timeScale is 0 or slowed.
        //WAIT FOR TEXT TO BE VISIBLE
        yield return new WaitForSecondsRealtime(2);

        // The menu is reactivated before the flag is cleared, and both happen only after the wait.
        mainMenuS.ActivateMainMenu();

        GameManager.instance.sceneIsChanging = false;

    }

    //FADE OUT A GAMEOBJECT
    public void MasterFadeOutLerp(int goID, float fadeTime)
    {
        // goID indexes Initiator_SpriteLerp's objectsToLerp. fadeTime is in seconds of scaled
        // time, since the fade advances by Time.deltaTime.
        lerpS.FadeOutLerp(goID, fadeTime);
    }

    //FADE IN A GAMEOBJECT
    public void MasterFadeInLerp(int goID, float fadeTime)
    {
        lerpS.FadeInLerp(goID, fadeTime);
    }

    #endregion

    #region CAMERA FUNCTIONS

    //CAMERA SHAKE
    public void MasterCameraShake()
    {
        cameraS.ShakeCamera();
    }

    //CAMERA FLASH
    public void MasterCameraFlash()
    {
        cameraS.FlashCamera();
    }
    //CAMERA SHAKE FLASH BOTH AT THE SAME TIME
    public void MasterCameraShakeFlashBoth()
    {
        cameraS.ShakeAndFlash();
    }

    //CAMERA ZOOM
    public void MasterStartCameraZoom(int camTarget)
    {
        // camTarget, like moveID below, is passed to SmartCamera unchanged.
        cameraS.ZoomCamera(camTarget);
    }

    //CAMERA ZOOM LERP BACK TO NORMAL
    public void MasterEndCameraZoom()
    {
        cameraS.EndZoom();
    }

    //CAMERA MOVE
    public void MasterCameraMove(int moveID)
    {
        cameraS.StartCameraMove(moveID);
    }

    #endregion

    #region CALLBACK

    //EVENT CALLBACK
    public void MasterEventCallBack(int eventID)
    {
        // eventID is forwarded unchanged to Initiator_EventCallBack.
        eventCallBackS.CallBackEvent(eventID);
    }
    #endregion

    #region AUDIO
    //AUDIO PLAY
    public void MasterPlayAudioClip(int audioClipID)
    {
        audioS.PlayAudioClip(audioClipID);
    }
    #endregion

    #region ANIMATION

    //ANIMATOR PLAY BOOLEAN
    public void MasterPlayAnimationBool(string parameter, bool trueOrFalse)
    {
        anim.SetBool(parameter, trueOrFalse);
    }

    //ANIMATOR PLAY TRIGGER
    public void MasterPlayAnimationTrigger(string parameter)
    {
        anim.SetTrigger(parameter);
    }

    //ANIMATOR PLAY STATE
    public void MasterPlayAnimationState(string stateName, int layer, float normalizedTime)
    {
        // normalizedTime is a 0 to 1 offset into the state, e.g. 0.5 starts it halfway; a layer of
        // -1 plays the first state found with that name.
        anim.Play(stateName, layer, normalizedTime);
    }
    #endregion

    #region MOVEMENT 

    //RIGIDBODY
    public void MasterMoveRigidBody(float speedHorizontal, float speedVertical)
    {
        // The speeds are velocities in units per second, applied on every physics step until
        // MasterStopRigidBody.
        rigidBodyS.MoveRigidBody(speedHorizontal, speedVertical);
    }

    //STOP RIGIDBODY
    public void MasterStopRigidBody()
    {
        rigidBodyS.StopRigidBody();
    }

    //TRANSLATE
    public void MasterMoveTranslate(float speedHorizontal, float speedVertical)
    {
        // The speeds are units per second, scaled by the physics step inside
        // Initiator_MoveTranslate.
        translateS.MoveTranslate(speedHorizontal, speedVertical);
    }

    //STOP TRANSLATE
    public void MasterStopTranslate()
    {
        translateS.StopTranslate();
    }

    #endregion
    #endregion
}
