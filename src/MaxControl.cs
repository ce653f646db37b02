using UnityEngine;

/// <summary>
/// Forwards dog interactions to shared utilities. Each method starts a dialogue or switches between
/// two faded groups.
/// </summary>
public class MaxControl : MonoBehaviour
{

    SmartUtilities smartS;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void MaxDialogue()
    {
        smartS.MasterInitiateDialogue(2);
    }

    public void BeWithKyle()
    {
        smartS.MasterFadeOutLerp(0, 1.0f);
        smartS.MasterFadeInLerp(1, 2.0f);
    }

    public void WithKyleSegment()
    {
        smartS.MasterDeactivateObject(0);
        // A fade time of 0 shows group 1 at once, for restoring the state without a transition.
        smartS.MasterFadeInLerp(1, 0f);
    }
}
