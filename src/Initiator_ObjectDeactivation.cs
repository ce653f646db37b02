/*
 * Shows or hides entries of the go array by index. Two variants also switch the entry's
 * Rigidbody2D kinematic flag after activating it.
 */
using UnityEngine;

public class Initiator_ObjectDeactivation : MonoBehaviour {
    //GAMEOBJECTS TO BE DEACTIVATED OR ACTIVATED
    public GameObject[] go;

    //DEACTIVATE GAMEOBJECT
    public void DeactivateGameObject(int goID)
    {
        go[goID].SetActive(false);
    }

    //ACTIVATE GAMEOBJECT
    public void ActivateGameObject(int goID)
    {
        go[goID].SetActive(true);
    }



    public void ActivateGameObjectKinematicTrue(int goID)
    {
        go[goID].SetActive(true);
        // These variants need a Rigidbody2D on the entry; a kinematic body no longer responds to
        // forces or gravity.
        go[goID].GetComponent<Rigidbody2D>().isKinematic = true;
    }

    public void ActivateGameObjectKinematicFalse(int goID)
    {
        go[goID].SetActive(true);
        go[goID].GetComponent<Rigidbody2D>().isKinematic = false;
    }
}
