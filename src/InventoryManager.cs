/*
 * Keeps one InventoryManager alive across scene loads, reachable through the static iManager
 * field.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public static InventoryManager iManager;
    Animator anim;

    public int currentScene;                                       // CheckPoint Scene 전환용

    void Awake()
    {
        // 인스턴트 생성
        if (iManager == null)
        {
            DontDestroyOnLoad(gameObject);
            iManager = this;
        }
        else if (iManager != this)
        {
            // A later copy destroys its own GameObject, leaving iManager on the first.
            Destroy(gameObject);
        }
    }
}
