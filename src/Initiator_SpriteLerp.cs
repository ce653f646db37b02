/*
 * Fades the sprites of chosen objects out to alpha 0 or in to alpha 1 over a given time.
 * FadeOutLerp and FadeInLerp mark an entry and collect its child SpriteRenderers. If no start is
 * already pending, they schedule the fade to begin 0.1 s later. Update then sets every marked
 * renderer's alpha from the elapsed time and clears all marks once the time is up. Fade-out and
 * fade-in each keep one shared timer, so entries marked together finish together.
 */
using UnityEngine;

public class Initiator_SpriteLerp : MonoBehaviour {
    [System.Serializable]
    public class ObjectsToLerp
    {
        public GameObject obj;
        /// <summary>
        /// Refilled on every fade call, so sprites added under obj since the last call are
        /// included.
        /// </summary>
        public SpriteRenderer[] rends;
        /// <summary>
        /// Tells Update which way, if any, this entry is fading; each fade call sets one mark and
        /// clears the other, so a newer fade-in stops an older fade-out on the same entry.
        /// </summary>
        public bool lerpOut;
        public bool lerpIn;
    }
    public ObjectsToLerp[] objectsToLerp;

    float fadeOutLerpTime;
    float fadeInLerpTime;

    float fadeOutCurrentLerpTime;
    float fadeInCurrentLerpTime;

    //KEEP TRACK OF THEM WITH SMART TOOLS
    public bool fadeIn;
    public bool fadeOut;

    /// <summary>
    /// True only during the 0.1 s between a fade call and the start of its fade.
    /// </summary>
    public bool fadeOutCalled;
    public bool fadeInCalled;

    //FADE OUT GAMEOBJECT
    public void FadeOutLerp(int goID, float fadeTime)
    {
        objectsToLerp[goID].rends = objectsToLerp[goID].obj.GetComponentsInChildren<SpriteRenderer>();

        objectsToLerp[goID].lerpOut = true;
        objectsToLerp[goID].lerpIn = false;

        // Calls inside that 0.1 s window only mark their entry, and the first call's fadeTime is
        // kept. A call made while a fade is running resets the elapsed time to 0, which restarts
        // the fade for every marked entry.
        if (!fadeOutCalled)
        {
            fadeOutCalled = true;
            fadeOutLerpTime = fadeTime;
            fadeOutCurrentLerpTime = 0;
            Invoke("FadeOut", 0.1f);

        }
    }
    void FadeOut()
    {
        fadeOut = true;
        fadeOutCalled = false;
    }
    //END

    //FADE IN GAMEOBJECT
    public void FadeInLerp(int goID, float fadeTime)
    {
        objectsToLerp[goID].rends = objectsToLerp[goID].obj.GetComponentsInChildren<SpriteRenderer>();

        objectsToLerp[goID].lerpOut = false;
        objectsToLerp[goID].lerpIn = true;

        if (!fadeInCalled)
        {
            fadeInCalled = true;
            fadeInLerpTime = fadeTime;
            fadeInCurrentLerpTime = 0;
            Invoke("FadeIn", 0.1f);

        }
    }
    void FadeIn()
    {
        fadeIn = true;
        fadeInCalled = false;
    }
    //END

    void Update()
    {
        //SMOOTH TRANSITION FROM ALPHA 1 TO ALPHA 0
        if (fadeOut)
        {
            fadeOutCurrentLerpTime += Time.deltaTime;
            // Mathf.Lerp clamps this ratio to 0..1. With fadeTime 2, 0.5 s in gives 0.25, so a
            // fading-out alpha is 0.75. A fadeTime of 0 gives infinity, clamped to 1, so the fade
            // finishes at once.
            float lerp = fadeOutCurrentLerpTime / fadeOutLerpTime;

            for (int i = 0; i < objectsToLerp.Length; i++)
            {
                if (objectsToLerp[i].lerpOut)
                {
                    for (int j = 0; j < objectsToLerp[i].rends.Length; j++)
                    {
                        // Only alpha changes and the colour channels are kept. The starting alpha
                        // is ignored, so a fade-out always begins from 1.
                        objectsToLerp[i].rends[j].color = new Color(objectsToLerp[i].rends[j].color.r, objectsToLerp[i].rends[j].color.g, objectsToLerp[i].rends[j].color.b, Mathf.Lerp(1f, 0f, lerp));
                    }
                }
            }

            // The frame that passes fadeTime has already written the clamped end value, so sprites
            // end at exactly 0 (or 1 for a fade-in).
            if (fadeOutCurrentLerpTime > fadeOutLerpTime)
            {
                fadeOutCurrentLerpTime = fadeOutLerpTime;
                fadeOut = false;

                // Clears every entry's mark, not just the entries this fade started with.
                for (int i = 0; i < objectsToLerp.Length; i++)
                {
                    objectsToLerp[i].lerpOut = false;
                }
            }
        }
        //END

        //SMOOTH TRANSITION FROM ALPHA 0 TO ALPHA 1
        if (fadeIn)
        {
            fadeInCurrentLerpTime += Time.deltaTime;
            float lerp = fadeInCurrentLerpTime / fadeInLerpTime;

            for (int i = 0; i < objectsToLerp.Length; i++)
            {
                if (objectsToLerp[i].lerpIn)
                {
                    for (int j = 0; j < objectsToLerp[i].rends.Length; j++)
                    {
                        objectsToLerp[i].rends[j].color = new Color(objectsToLerp[i].rends[j].color.r, objectsToLerp[i].rends[j].color.g, objectsToLerp[i].rends[j].color.b, Mathf.Lerp(0f, 1f, lerp));
                    }
                }
            }

            if (fadeInCurrentLerpTime > fadeInLerpTime)
            {
                fadeInCurrentLerpTime = fadeInLerpTime;
                fadeIn = false;

                for (int i = 0; i < objectsToLerp.Length; i++)
                {
                    objectsToLerp[i].lerpIn = false;
                }
            }
        }
        //END
    }
}
