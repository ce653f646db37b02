/*
 * On Start, checks the saved checkpoint list to either hide this object or run checkpoint events.
 * It also offers methods that record a checkpoint by its enum name, save, and refresh hints. Start
 * applies the first matching rule in order: hide if the deactivate checkpoint is reached, hide if
 * the activate checkpoint is not yet reached, otherwise run events. The hint manager is only
 * looked up when CanvasManager's hideHint is false, and both later hint calls check the same flag.
 */
using UnityEngine;
using UnityEngine.Events;

//DEACTIVATE GAMEOBJECT OR SAVE CHECKPOINT BASED ON WHICH CHECKPOINT HAS BEEN REACHED
public class SmartSave : MonoBehaviour {
    CanvasManager canvasManagerS;
    HintManager hintManagerS;

    Animator progressAnim;

    /// <summary>
    /// SelectCheckpoint on either field turns that rule off.
    /// </summary>
    [Header("DEACTIVATE GAMEOBJECT ON START?")]
    //DEFAULT VALUE OF NONE
    [Space(5)]
    public CheckPoints activateAtCheckpoint;

    [Space(5)]
    [Space(10)]
    [Header("DEACTIVATE GAMEOBJECT AT CHECKPOINT?")]
    public CheckPoints deactivateAtCheckpoint;

    //ADD EVENTS AT CHECKPOINTS
    [System.Serializable]
    public class TriggerEvents
    {
        public CheckPoints triggerCheckpoint;

        /// <summary>
        /// When false, the scan stops after this entry's event fires; when true, later entries
        /// whose checkpoint is reached fire too.
        /// </summary>
        [Space(5)]
        public bool dontReturn;

        [Space(5)]
        public UnityEvent EventToTrigger;
    }

    [Space(5)]
    [Header("EVENTS TRIGGERED AT CHECKPOINTS?")]
    [Space(10)]
    public TriggerEvents[] triggerEvents;

    void Awake()
    {
        canvasManagerS = GameObject.FindWithTag("CanvasManager").GetComponent<CanvasManager>();
        progressAnim = GameObject.FindWithTag("ProgressButton").GetComponent<Animator>();
    }

    void Start()
    {
        if (!canvasManagerS.hideHint)
        {
            hintManagerS = GameObject.FindWithTag("HintManager").GetComponent<HintManager>();
        }

        //DEACTIVATE GAMEOBJECT IF CONTAINS CHECKPOINT
        if (deactivateAtCheckpoint != CheckPoints.SelectCheckpoint && GameManager.instance.checkPoints.Contains(deactivateAtCheckpoint.ToString()))
        {
            gameObject.SetActive(false);
        }

        //DEACTIVATE GAMEOBJECT IF DOESNT CONTAIN CHECKPOINT
        else if (activateAtCheckpoint != CheckPoints.SelectCheckpoint && !GameManager.instance.checkPoints.Contains(activateAtCheckpoint.ToString()))
        {
            gameObject.SetActive(false);
        }

        //TRIGGER EVENTS
        else if (triggerEvents.Length > 0)
        {
            // With entries A then B both reached: if A's dontReturn is false only A fires, and if
            // it is true A then B fire. Entries whose checkpoint is not reached are skipped.
            for (int i = 0; i < triggerEvents.Length; i++)
            {
                if (GameManager.instance.checkPoints.Contains(triggerEvents[i].triggerCheckpoint.ToString()))
                {
                    triggerEvents[i].EventToTrigger.Invoke();

                    if (!triggerEvents[i].dontReturn)
                    {
                        break;
                    }
                }
            }
        }
    }

    //SAVE THE CHECKPOINT
    public void SaveCheckPoint(CheckPoints checkpoint)
    {

        // Saving a checkpoint that is already listed does nothing, so the save, animation and hint
        // update happen only the first time.
        if (!GameManager.instance.checkPoints.Contains(checkpoint.ToString()))
        {
            GameManager.instance.checkPoints.Add(checkpoint.ToString());
            GameManager.instance.Save();

            //PLAY THE ANIMATION ON THE PROGRESS BUTTON
            progressAnim.SetTrigger("play");

            if (!canvasManagerS.hideHint)
            {
                hintManagerS.UpdateHintID();
            }
        }
    }

    //SAVE THE CHECKPOINT
    public void SaveCheckPointNoAnim(CheckPoints checkpoint)
    {

        // Same as SaveCheckPoint, minus the progress button animation.
        if (!GameManager.instance.checkPoints.Contains(checkpoint.ToString()))
        {
            GameManager.instance.checkPoints.Add(checkpoint.ToString());
            GameManager.instance.Save();

            if (!canvasManagerS.hideHint)
            {
                hintManagerS.UpdateHintID();
            }
        }
    }
}
