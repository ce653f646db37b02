using UnityEngine;

public class AcornsControl : MonoBehaviour
{
    SmartUtilities smartS;
    AcornsControlHelper helperS;

    public bool pickedup;
    public bool timeToFlyAway;

    void Awake()
    {
        smartS = GetComponent<SmartUtilities>();
        helperS = GetComponent<AcornsControlHelper>();
    }

    /// <summary>
    /// The helper is told on the first Player entry. The flag then allows the pickup.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !timeToFlyAway)
        {
            helperS.TimeToFlyAway();
            timeToFlyAway = true;
        }
    }

    public void PickupTheItem()
    {
        // Pickup works only after the Player has entered the trigger, and only once.
        if (!pickedup && timeToFlyAway)
        {
            smartS.MasterPickupItem();
            pickedup = true;
        }
    }
}
