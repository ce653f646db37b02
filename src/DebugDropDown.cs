/*
 * Toggles a container of slot info: hidden at Start, then shown or hidden on each call to
 * OpenCloseContainer.
 */
using UnityEngine;

public class DebugDropDown : MonoBehaviour {
    public GameObject container;
    public bool isOpen;

    void Start()
    {
        container.SetActive(false);
    }

    //CONTAINER OPEN TO SHOW THE SLOT INFO
    public void OpenCloseContainer()
    {
        // Decides from isOpen, not from the container's actual active state, and then flips the
        // flag.
        if (isOpen)
        {
            container.SetActive(false);
        }
        else
        {
            container.SetActive(true);
        }
        isOpen = !isOpen;
    }
}
