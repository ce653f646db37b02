/*
 * Runs the end-of-game screen. On Start it opens the CanvasManager's generic text and sets the end
 * scroll animator's startScroll flag; each public link method only forwards to the inherited
 * Canvas_Base method of the matching name.
 */
using UnityEngine;

using UnityEngine.UI;

public class EndMenuControl : Canvas_Base
{
    public GameObject endScroll;

    private Animator animEndScroll;

    private CanvasManager canvasS;

    protected override void Awake()
    {
        animEndScroll = endScroll.GetComponent<Animator>();
        // Found by tag; without an object tagged CanvasManager, FindWithTag returns null and
        // GetComponent throws.
        canvasS = GameObject.FindWithTag("CanvasManager").GetComponent<CanvasManager>();

        base.Awake();
    }

    void Start()
    {
        canvasS.GenericTextOpen();
        animEndScroll.SetBool("startScroll", true);
    }

    public void GooglePlayLink()
    {
        GooglePlay();
    }

    public void FaceBookLink()
    {
        FaceBook();
    }

    public void TwitterLink()
    {
        Twitter();
    }

    public void GooglePlusLink()
    {
        GooglePlus();
    }

    public void YouTubeLink()
    {
        YouTube();
    }

    public void InstagramLink()
    {
        Instagram();
    }
}
