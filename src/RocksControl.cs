/*
 * Blows up rocks with the hand grenade. When it is the selected item, the grenade is used, the
 * collider is disabled, and Explosion runs timed effects that swap objects 0-2 and 6-8 for 3-5 and
 * release the metal bar to physics. RockHasExploded does the same swap without effects or timing
 * and leaves the bar alone; MetalBarControl.RockHasExploded releases it separately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocksControl : MonoBehaviour
{
    SmartUtilities smartS;

    public GameObject metalBar;

    public bool pickedup;
    public bool hasExploded;

    private void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
    }

    public void UseGrenadeItem()
    {
        if(GameManager.instance.selectedItemName == "Hand Grenade" && !hasExploded && !pickedup)
        {
            smartS.MasterUseItem(0);

            GetComponent<Collider2D>().enabled = false;
            StartCoroutine("Explosion");
            // pickedup is set at once, while hasExploded only turns true at the end of Explosion,
            // so repeat uses during the roughly 5.2 s sequence are rejected.
            pickedup = true;
        }
    }

    private IEnumerator Explosion()
    {
        smartS.MasterCameraShakeFlashBoth();
        smartS.MasterPlayAudioClip(0);
        smartS.MasterInitiateParticles(0);
        smartS.MasterInitiateParticles(1);
        smartS.MasterDeactivateObject(0);
        smartS.MasterDeactivateObject(1);
        smartS.MasterDeactivateObject(2);
        smartS.MasterDeactivateObject(6);
        smartS.MasterDeactivateObject(7);
        smartS.MasterDeactivateObject(8);
        smartS.MasterActivateObject(3);
        smartS.MasterActivateObject(4);
        smartS.MasterActivateObject(5);

        yield return new WaitForSeconds(0.1f);

        // Particles 0 are triggered again at 0.1 s and 0.6 s and stopped at 0.7 s.
        smartS.MasterInitiateParticles(0);

        yield return new WaitForSeconds(0.5f);

        smartS.MasterInitiateParticles(0);

        yield return new WaitForSeconds(0.1f);

        smartS.MasterStopParticles(0);

        metalBar.GetComponent<Rigidbody2D>().isKinematic = false;

        yield return new WaitForSeconds(2.0f);

        smartS.MasterStopParticles(1);

        yield return new WaitForSeconds(2.5f);

        hasExploded = true;
        this.enabled = false;
    }

    public void RockHasExploded()
    {
        GetComponent<Collider2D>().enabled = false;
        smartS.MasterDeactivateObject(0);
        smartS.MasterDeactivateObject(1);
        smartS.MasterDeactivateObject(2);
        smartS.MasterDeactivateObject(6);
        smartS.MasterDeactivateObject(7);
        smartS.MasterDeactivateObject(8);
        smartS.MasterActivateObject(3);
        smartS.MasterActivateObject(4);
        smartS.MasterActivateObject(5);
        this.enabled = false;
    }
}
