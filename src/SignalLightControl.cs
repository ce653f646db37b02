/*
 * Sets the activateSignal animator bool through SmartUtilities: true in ActivateSignal, false in
 * DeactivateSignal.
 */
using UnityEngine;

public class SignalLightControl : MonoBehaviour
{
    SmartUtilities smartS;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void ActivateSignal()
    {
        smartS.MasterPlayAnimationBool("activateSignal", true);
    }

    public void DeactivateSignal()
    {
        smartS.MasterPlayAnimationBool("activateSignal", false);
    }
}
