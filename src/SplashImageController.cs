/*
 * Drives an Animator on this object: SceneOpening sets fadeIn, while FadeOut and FadeIn toggle the
 * single fadeOut bool.
 */
using UnityEngine;

public class SplashImageController : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void SceneOpening()
    {
        anim.SetBool("fadeIn", true);
    }

    public void FadeOut()
    {
        anim.SetBool("fadeOut", true);
    }

    public void FadeIn()
    {
        anim.SetBool("fadeOut", false);
    }
}
