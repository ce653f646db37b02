/*
 * Forwards mine, overheat and restore events to animation bools, named animation states and
 * dialogue 2 through SmartUtilities.
 */
using UnityEngine;

public class TheGournamiControl : MonoBehaviour
{
    SmartUtilities smartS;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void MineExploded()
    {
        smartS.MasterPlayAnimationBool("getDown", true);
    }

    /// <summary>
    /// The dialogue and the shooting animation start together; nothing here waits for the dialogue
    /// to close.
    /// </summary>
    public void TankOverheated()
    {
        smartS.MasterInitiateDialogue(2);
        smartS.MasterPlayAnimationBool("shootingHalfStand", true);
    }

    public void MineHasExplodedHelper()
    {
        smartS.MasterPlayAnimationState("BFD_Gournami_GetDown", 0, 1f);
    }

    public void Jikyle01Done()
    {
        smartS.MasterPlayAnimationState("BFD_Shooting_HalfStandLoop_D&G", 0, 1f);
    }
}
