using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class CameraSoundToolsTests
    {
        /// <summary>Holds (PointerDown) or lets go of (PointerUp) an EventTrigger button.</summary>
        static void Touch(string name, EventTriggerType type)
        {
            foreach (EventTrigger.Entry entry in Harness.Find(name).GetComponent<EventTrigger>().triggers.Where(e => e.eventID == type))
                entry.callback.Invoke();
        }

        /// <summary>A story object whose SmartUtilities has the given boxes ticked.</summary>
        static SmartUtilities Smart(bool cameraActions = false, bool timeScale = false, bool dialogue = false)
        {
            SmartUtilities smart = null;
            Harness.Story(() =>
            {
                smart = new GameObject("Story").AddComponent<SmartUtilities>();
                smart.cameraActions = cameraActions;
                smart.timeScale = timeScale;
                smart.dialogue = dialogue;
            });
            return smart;
        }

        // J16: the opening zoom, zoom on a target and back, shake, flash, a scripted move with the
        // parallax layers, then the camera rig following a tank.
        [Fact]
        public void TheCameraZoomsShakesFlashesMovesAndFollowsATank()
        {
            Harness.Level(9);
            Camera cam = Camera.main;
            Vector3 home = cam.transform.position;
            Assert.True(Harness.Find("SplashImage").GetComponent<Animator>().GetBool("fadeIn"));
            Assert.True(GameManager.instance.camIsInitialZooming);
            Assert.InRange(cam.orthographicSize, 5.1f, 5.25f);
            SmartUtilities smart = Smart(cameraActions: true);
            Harness.Find("ZoomTarget").transform.position = new Vector3(4, 1, -10);

            smart.MasterStartCameraZoom(0);
            Assert.True(GameManager.instance.camZoomOn);
            Assert.True(Harness.Find("PlayerController").GetComponent<Animator>().GetBool("fadeOut"));
            Harness.Wait(2.1f);
            Assert.False(GameManager.instance.camIsInitialZooming);
            Assert.Equal(5f, cam.orthographicSize);
            Assert.Equal(home, cam.transform.position);
            Harness.Wait(2.6f);
            Assert.Equal(new Vector3(4, 1, -10), cam.transform.position);
            Assert.Equal(3.8f, cam.orthographicSize, 3);
            Assert.False(cam.GetComponent<Cam_Follow>().enabled);
            smart.MasterEndCameraZoom();
            Harness.Wait(1.6f);
            Assert.Equal(home, cam.transform.position);
            Assert.Equal(5f, cam.orthographicSize, 3);
            Assert.False(GameManager.instance.camZoomOn);
            Assert.True(cam.GetComponent<Cam_Follow>().enabled);

            smart.MasterCameraShake();
            Engine.Step();
            Assert.NotEqual(home, cam.transform.position);
            Assert.InRange(Mathf.Abs(cam.transform.position.x - home.x), 0f, 0.03f);
            Harness.Wait(1.1f);
            Assert.Equal(home, cam.transform.position);

            UnityEngine.UI.Image flash = Harness.Find("FlashImage").GetComponent<UnityEngine.UI.Image>();
            smart.MasterCameraFlash();
            int flashes = flash.enabled ? 1 : 0;
            for (int i = 0; i < 20; i++)
            {
                bool shown = flash.enabled;
                Engine.Step();
                flashes += !shown && flash.enabled ? 1 : 0;
            }
            Assert.Equal(6, flashes);
            Assert.False(flash.enabled);

            Transform layer = null;
            Harness.Story(() =>
            {
                layer = new GameObject("Layer").transform;
                layer.position = new Vector3(0, 0, 2);
                Cam_BgParallax parallax = cam.gameObject.AddComponent<Cam_BgParallax>();
                parallax.backgrounds = new[] { layer };
                parallax.smoothing = 4;
            });
            Harness.Find("CameraTarget").transform.position = new Vector3(3, 0, -10);
            smart.MasterCameraMove(0);
            Harness.Wait(2);
            Assert.Equal(new Vector3(3, 0, -10), cam.transform.position);
            Assert.False(cam.GetComponent<Cam_Move>().move);
            Assert.Equal(1.5f, layer.position.x, 3);

            Cam_FollowTank follow = Harness.Find("CameraManager").GetComponent<Cam_FollowTank>();
            Harness.Story(() =>
            {
                GameObject tank = new GameObject("Tank");
                tank.transform.position = new Vector3(20, 0, 0);
                tank.AddComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
                follow.tankToFollow = tank;
            });
            follow.minPos = new Vector3(-100, 0, 0);
            follow.maxPos = new Vector3(100, 0, 0);
            follow.enabled = true;
            Harness.Wait(3.5f);
            Assert.InRange(follow.transform.position.x, 2f, 20f);
            Harness.Wait(4);
            Assert.Equal(Harness.Find("Tank").transform.position.x, follow.transform.position.x, 1);
        }

        // J15: holding a move button walks the player within its limits, the camera follows within
        // its own, letting go stops, and the pause panel sets a walking player idle.
        [Fact]
        public void TheMoveButtonsWalkThePlayerAndTheCameraFollows()
        {
            Harness.Level(3);
            GameObject player = Harness.Find("Player");
            Animator anim = player.GetComponent<Animator>();
            Transform cam = Camera.main.transform;
            Camera.main.GetComponent<Cam_Follow>().minPos = new Vector3(-5, 0, 0);

            Touch("LeftButton", EventTriggerType.PointerDown);
            Harness.Wait(1);
            Assert.True(anim.GetBool("walk"));
            Assert.True(player.transform.localScale.x < 0);
            Assert.InRange(player.transform.position.x, -3.6f, -3.4f);
            Assert.InRange(cam.position.x - player.transform.position.x, 0f, 0.08f);
            Harness.Wait(3);
            Assert.InRange(player.transform.position.x, -8.1f, -8f);
            Assert.Equal(-5f, cam.position.x);

            Touch("LeftButton", EventTriggerType.PointerUp);
            Harness.Wait(0.5f);
            Assert.False(anim.GetBool("walk"));
            Assert.InRange(player.transform.position.x, -8.1f, -8f);

            Touch("RightButton", EventTriggerType.PointerDown);
            Touch("LeftButton", EventTriggerType.PointerUp);
            Harness.Wait(1);
            Assert.True(player.transform.localScale.x > 0);
            Assert.InRange(player.transform.position.x, -4.7f, -4.4f);
            Assert.True(Harness.Tap("PauseButton"));
            Assert.False(anim.GetBool("walk"));
            Assert.False(player.GetComponent<PlayerControl>().walkRight);
            Assert.True(Harness.Find("PlayerController").GetComponent<Animator>().GetBool("fadeOut"));
        }

        // J17: slow motion tells the UI, takes the scale to 0.2 after a second, survives a pause
        // and ends back at 1.
        [Fact]
        public void SlowMotionSurvivesAPauseAndEnds()
        {
            Harness.Level(3);
            Animator controls = Harness.Find("PlayerController").GetComponent<Animator>();
            SmartUtilities smart = Smart(timeScale: true);
            smart.MasterStartSlowMotion();
            Assert.True(GameManager.instance.slowMotionOn);
            Assert.True(controls.GetBool("fadeOut"));
            Assert.True(Harness.Find("HintButton").GetComponent<Animator>().GetBool("fadeOut"));
            Harness.Wait(0.9f);
            Assert.Equal(1f, Time.timeScale);
            Harness.Wait(0.2f);
            Assert.Equal(0.2f, Time.timeScale);

            Assert.True(Harness.Tap("PauseButton"));
            Assert.Equal(0f, Time.timeScale);
            Harness.Wait(0.6f);
            Assert.True(Harness.Tap("ResumeButton"));
            Assert.Equal(0.2f, Time.timeScale);
            Assert.True(controls.GetBool("fadeOut"));

            smart.MasterEndSlowMotion();
            Harness.Wait(0.9f);
            Assert.Equal(0.2f, Time.timeScale);
            Harness.Wait(0.2f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(GameManager.instance.slowMotionOn);
            Assert.False(controls.GetBool("fadeOut"));
        }

        // J21: each tap moves the ripple to the tapped point in the world and plays it, paused too.
        [Fact]
        public void ATapPlaysTheRippleWhereItLands()
        {
            Harness.Level(3);
            Harness.Wait(2.1f);
            GameObject circle = Harness.Find("TouchCircle");
            Animator anim = circle.GetComponent<Animator>();
            Assert.True(Harness.Tap("PauseButton"));
            Assert.Equal(new Vector3(0, 0, 0), circle.transform.position);
            Assert.True(anim.GetBool("play"));

            anim.SetBool("play", false);
            Input.Press(new Vector3(1440, 810, 0));
            Engine.Step();
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(new Vector3(40 / 9f, 2.5f, 0), circle.transform.position);
            Assert.True(anim.GetBool("play"));
        }

        // J20: the ending starts the credits scroll, and its store and social buttons open their
        // addresses after the button sound.
        [Fact]
        public void TheEndingScrollsTheCreditsAndOpensItsLinks()
        {
            Harness.Level(14);
            Assert.True(Harness.Find("EndScroll").GetComponent<Animator>().GetBool("startScroll"));
            Assert.True(GameManager.instance.genericTextActive);
            string[] buttons = { "GooglePlay", "Facebook", "Twitter", "GooglePlus", "YouTube", "Instagram" };
            foreach (string button in buttons)
            {
                Assert.True(Harness.Tap("End" + button + "Button"));
                Harness.Wait(0.3f);
            }
            Assert.Equal("button", AudioPlayer.instance.sysSource.clip.name);
            Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.game", "https://www.facebook.com/examplestudio/",
                "https://twitter.com/examplestudio", "https://plus.google.com/000000000000000000000",
                "https://www.youtube.com/channel/UC0000000000000000000000", "https://www.instagram.com/examplestudio/" }, Application.openedUrls);
        }
    }
}
