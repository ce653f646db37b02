/*
 * Uses the Water item on the burning tank once the second-tank checkpoint exists, stopping
 * particles 0 and disabling this component. The helper stops the fire without using the item when
 * a save is restored.
 */
using UnityEngine;

public class UseCanteenWater : MonoBehaviour
{
    SmartUtilities smartS;
    public bool alreadyClicked;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void ExtinguishTankFire()
    {
        if (!alreadyClicked)
        {
            // Both conditions must hold: the checkpoint string is recorded and the selected item
            // name is exactly "Water".
            if (GameManager.instance.checkPoints.Contains(CheckPoints.BFDSecondTankDestroyed.ToString()) && GameManager.instance.selectedItemName == "Water")
            {
                smartS.MasterUseItem(0);
                smartS.MasterStopParticles(0);
                alreadyClicked = true;
                // Public methods stay callable on a disabled component, so alreadyClicked is what
                // prevents a second use.
                enabled = false;
            }
        }
    }

    public void TankFireExtinguishedHelper()
    {
        smartS.MasterStopParticles(0);
        enabled = false;
    }
}
