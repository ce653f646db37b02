/*
 * Keeps one debug canvas across scene loads: the first instance persists, and any later copy
 * destroys its own GameObject.
 */
using UnityEngine;

public class DebugCanvas : MonoBehaviour {
    public static DebugCanvas instance;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
