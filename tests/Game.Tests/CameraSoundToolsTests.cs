/*
 * Drives whole levels through the Harness and checks what the player would see and hear: camera
 * moves, slow motion, audio, the ending's links, the tap ripple and the developer tools. Each test
 * starts from Harness.Level, which boots a fresh engine and save folder and passes through the
 * loading scene (15) to the level. Time moves only in simulated frames, through Harness.Wait,
 * Harness.Tap or Engine.Step, so every timing check counts simulated seconds, not wall-clock ones.
 * Scripts that are not in a built scene are added with Add, which makes them story objects and
 * runs one frame before returning them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CameraSoundToolsTests
    {
        static AudioClip[] Clips(params string[] names)
        {
            // Only the name is set, because the audio assertions compare clip names and never clip
            // data.
            return names.Select(n => new AudioClip { name = n }).ToArray();
        }

        /// <summary>Adds a story object with one script and returns it.</summary>
        static T Add<T>(System.Action<T> set) where T : MonoBehaviour
        {
            // Story takes an Action and returns nothing, so the new script is captured by the
            // assignment inside the lambda and read back once Build has run.
            T script = null;
            Harness.Story(() => set(script = new GameObject(typeof(T).Name).AddComponent<T>()));
            // Runs one frame after Build, so the script has had its first frame before the caller
            // uses it.
            Engine.Step();
            return script;
        }

        // Holding a move button walks the player within its limits, the camera follows within
        // its own, letting go stops, and the pause panel sets a walking player idle.
        [Fact]
        public void TheMoveButtonsWalkThePlayerAndTheCameraFollows()
        {
            Harness.Level(3);
            GameObject player = Harness.Find("Player");
            Animator anim = player.GetComponent<Animator>();
            Transform cam = Camera.main.transform;
            // Lowers the camera's left limit to -5, so that later the camera stops at exactly -5
            // while the player walks on to its own limit near -8.
            Camera.main.GetComponent<Cam_Follow>().minPos = new Vector3(-5, 0, 0);

            Assert.True(Play.Program.Hold("LeftButton", true));
            Harness.Wait(1);
            Assert.True(anim.GetBool("walk"));
            Assert.True(player.transform.localScale.x < 0);
            Assert.InRange(player.transform.position.x, -3.6f, -3.4f);
            // While walking left, the camera trails at most 0.08 units to the player's right,
            // never to its left.
            Assert.InRange(cam.position.x - player.transform.position.x, 0f, 0.08f);
            Harness.Wait(3);
            // Three more seconds would take the player well beyond this, so the range near -8 is
            // where the player's own left limit holds it.
            Assert.InRange(player.transform.position.x, -8.1f, -8f);
            Assert.Equal(-5f, cam.position.x);

            Assert.True(Play.Program.Hold("LeftButton", false));
            Harness.Wait(0.5f);
            Assert.False(anim.GetBool("walk"));
            Assert.InRange(player.transform.position.x, -8.1f, -8f);

            Assert.True(Play.Program.Hold("RightButton", true));
            // Letting go of left while right is still held must not stop the walk.
            Assert.True(Play.Program.Hold("LeftButton", false));
            Harness.Wait(1);
            Assert.True(player.transform.localScale.x > 0);
            Assert.InRange(player.transform.position.x, -4.7f, -4.4f);
            // Tap runs a frame itself, so the pause panel's effects can be checked at once.
            Assert.True(Harness.Tap("PauseButton"));
            Assert.False(anim.GetBool("walk"));
            Assert.True(Harness.Find("PlayerController").GetComponent<Animator>().GetBool("fadeOut"));
        }

        // The opening zoom, zoom on a target and back, shake, flash, a scripted move with the
        // parallax layers, then the camera rig following a tank.
        [Fact]
        public void TheCameraZoomsShakesFlashesMovesAndFollowsATank()
        {
            Harness.Level(9);
            Camera cam = Camera.main;
            Vector3 home = cam.transform.position;
            Assert.True(Harness.Find("SplashImage").GetComponent<Animator>().GetBool("fadeIn"));
            Assert.True(GameManager.instance.camIsInitialZooming);
            // Right after the level loads, the opening zoom is still under way, a little above its
            // final size of 5.
            Assert.InRange(cam.orthographicSize, 5.1f, 5.25f);
            SmartUtilities smart = Add<SmartUtilities>(u => u.cameraActions = true);
            Harness.Find("ZoomTarget").transform.position = new Vector3(4, 1, -10);

            // Index 0 selects the ZoomTarget that was just moved to (4, 1, -10).
            smart.MasterStartCameraZoom(0);
            Assert.True(GameManager.instance.camZoomOn);
            Assert.True(Harness.Find("PlayerController").GetComponent<Animator>().GetBool("fadeOut"));
            Harness.Wait(2.1f);
            Assert.False(GameManager.instance.camIsInitialZooming);
            Assert.Equal(5f, cam.orthographicSize);
            Harness.Wait(2.6f);
            Assert.Equal(new Vector3(4, 1, -10), cam.transform.position);
            // Assert.Equal with a precision of 3 compares after rounding to three decimals, which
            // allows for float drift in the zoom.
            Assert.Equal(3.8f, cam.orthographicSize, 3);
            Assert.False(cam.GetComponent<Cam_Follow>().enabled);
            smart.MasterEndCameraZoom();
            Harness.Wait(1.6f);
            Assert.Equal(home, cam.transform.position);
            Assert.Equal(5f, cam.orthographicSize, 3);
            Assert.False(GameManager.instance.camZoomOn);
            Assert.True(cam.GetComponent<Cam_Follow>().enabled);
            // Ending a zoom only 0.5 s after it began must still bring the camera home and clear
            // camZoomOn.
            smart.MasterStartCameraZoom(0);
            Harness.Wait(0.5f);
            smart.MasterEndCameraZoom();
            Harness.Wait(2f);
            Assert.False(GameManager.instance.camZoomOn);
            Assert.Equal(home, cam.transform.position);

            smart.MasterCameraShake();
            // One frame is enough for the shake to move the camera; after 1.1 s it must be back
            // exactly at home.
            Engine.Step();
            Assert.NotEqual(home, cam.transform.position);
            Harness.Wait(1.1f);
            Assert.Equal(home, cam.transform.position);

            Image flash = Harness.Find("FlashImage").GetComponent<Image>();
            smart.MasterCameraFlash();
            // Counts rising edges, from hidden to shown, over 20 frames; a flash already showing
            // right after the call counts as the first. Six edges are expected, and the image must
            // end hidden.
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
                // The layer sits at z = 2 with smoothing 4, and is added as a story object so its
                // Awake runs like a scene's.
                parallax.smoothing = 4;
            });
            Harness.Find("CameraTarget").transform.position = new Vector3(3, 0, -10);
            smart.MasterCameraMove(0);
            Harness.Wait(2);
            Assert.Equal(new Vector3(3, 0, -10), cam.transform.position);
            // The camera ends at x = 3 while the layer, which started at x = 0, ends at 1.5.
            Assert.Equal(1.5f, layer.position.x, 3);

            Cam_FollowTank follow = Harness.Find("CameraManager").GetComponent<Cam_FollowTank>();
            Harness.Story(() =>
            {
                GameObject tank = new GameObject("Tank");
                tank.transform.position = new Vector3(20, 0, 0);
                // The tank starts 20 units away and moves at 1 unit per second, so over 7.5 s the
                // rig has to catch up and then keep pace.
                tank.AddComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
                follow.tankToFollow = tank;
            });
            // The limits are widened to ±100 so that clamping cannot stop the rig short of the
            // tank.
            follow.minPos = new Vector3(-100, 0, 0);
            follow.maxPos = new Vector3(100, 0, 0);
            follow.enabled = true;
            Harness.Wait(7.5f);
            // Precision 1 compares the two x values after rounding to one decimal.
            Assert.Equal(Harness.Find("Tank").transform.position.x, follow.transform.position.x, 1);
        }

        // Slow motion tells the UI, takes the scale to 0.2 after a second, survives a pause
        // and ends back at 1.
        [Fact]
        public void SlowMotionSurvivesAPauseAndEnds()
        {
            Harness.Level(3);
            Animator controls = Harness.Find("PlayerController").GetComponent<Animator>();
            SmartUtilities smart = Add<SmartUtilities>(u => u.timeScale = true);
            smart.MasterStartSlowMotion();
            Assert.True(GameManager.instance.slowMotionOn);
            Assert.True(controls.GetBool("fadeOut"));
            Assert.True(Harness.Find("HintButton").GetComponent<Animator>().GetBool("fadeOut"));
            // The scale is still 1 after 0.9 s and 0.2 after 1.1 s, so the change falls about one
            // second after the start.
            Harness.Wait(0.9f);
            Assert.Equal(1f, Time.timeScale);
            Harness.Wait(0.2f);
            Assert.Equal(0.2f, Time.timeScale);

            Assert.True(Harness.Tap("PauseButton"));
            // Pausing sets the scale to 0, and Time.Advance then adds nothing to time, so scaled
            // waits stand still while paused.
            Assert.Equal(0f, Time.timeScale);
            Harness.Wait(0.6f);
            Assert.True(Harness.Tap("ResumeButton"));
            // Resuming must restore the slow-motion scale of 0.2, not 1, and the controls stay
            // faded out.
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

        // A level plays its music and drones, a pause fades the sources out and back, and a
        // scene change resets all audio before the loading scene moves on.
        [Fact]
        public void ALevelPlaysItsMusicFadesOnPauseAndResetsOnLeaving()
        {
            Harness.Level(3);
            // Fixes the random sequence so the pitch and the drone that is chosen repeat from run
            // to run.
            Random.InitState(1);
            AudioPlayer audio = AudioPlayer.instance;
            Harness.Wait(6.5f);
            Assert.Equal("level music", audio.soundtrackSource.clip.name);
            Assert.True(audio.soundtrackSource.isPlaying);
            Assert.Equal(1f, audio.soundtrackSource.volume);
            Assert.InRange(audio.soundtrackSource.pitch, 0.8f, 1.2f);
            Harness.Wait(20);
            // Only the prefix is checked, because the drone clip is chosen at random.
            Assert.StartsWith("drone", audio.soundtrackSource2.clip.name);
            Assert.True(audio.soundtrackSource2.isPlaying);

            audio.PlaySFXLoop1(new AudioClip { name = "loop" });
            Assert.True(Harness.Tap("PauseButton"));
            // The one-shot source goes silent at the moment of the tap, while the soundtrack and
            // the loop fade out over about a second.
            Assert.Equal(0f, audio.sfxSource1.volume);
            Harness.Wait(1.1f);
            Assert.Equal(0f, audio.soundtrackSource.volume);
            Assert.Equal(0f, audio.sfxLoopSource1.volume);
            Assert.True(Harness.Tap("ResumeButton"));
            // On resume the one-shot source returns at once, and the others fade back in over
            // about two seconds.
            Assert.Equal(1f, audio.sfxSource1.volume);
            Harness.Wait(2.1f);
            Assert.Equal(1f, audio.soundtrackSource.volume);
            Assert.Equal(1f, audio.sfxLoopSource1.volume);

            // Send fails the test unless at least one script on LevelManager received the message.
            Harness.Send("LevelManager", "SceneTransition");
            // Steps until the loading scene (15) is active. There the reset has not run yet, so
            // the loop is still playing.
            while (SceneManager.GetActiveScene().buildIndex != 15)
                Engine.Step();
            Assert.False(audio.audioResetReady);
            Assert.True(audio.sfxLoopSource1.isPlaying);
            // Once the loading scene gives way to the next scene, the reset is done: the loop is
            // stopped and its volume is back at 1.
            while (SceneManager.GetActiveScene().buildIndex == 15)
                Engine.Step();
            Assert.True(audio.audioResetReady);
            Assert.False(audio.sfxLoopSource1.isPlaying);
            Assert.Equal(1f, audio.sfxLoopSource1.volume);
        }

        // The park stops the music for the ending song, the system sounds, and each level's
        // ambience and effects.
        [Fact]
        public void TheEndingSongSystemSoundsAndEachLevelsAmbiencePlay()
        {
            Harness.Level(13);
            Random.InitState(2);
            AudioPlayer audio = AudioPlayer.instance;
            Harness.Wait(2.5f);
            Assert.False(audio.soundtrackSource.isPlaying);
            // The music is stopped here, but its volume stays at 1.
            Assert.Equal(1f, audio.soundtrackSource.volume);
            Harness.Send("BGMControl", "StartEndingSong");
            Assert.Equal("ending song", audio.soundtrackSource.clip.name);
            Assert.True(audio.soundtrackSource.isPlaying);

            // Sends a system-sound message to AudioPlayer and checks which clip sysSource now
            // holds.
            void Sys(string method, string clip)
            {
                Harness.Send("AudioPlayer", method);
                Assert.Equal(clip, audio.sysSource.clip.name);
            }
            Sys("PlayButtonSound", "button");
            // A pickup sent while the button sound is still playing leaves that sound in place;
            // once sysSource is stopped, the pickup clip replaces it.
            Sys("PlayItemPickupSound", "button");
            audio.sysSource.Stop();
            Sys("PlayItemPickupSound", "pickup");
            Sys("PlayStartSound", "start");
            Sys("PlayItemSelectSound", "select");
            Sys("PlayItemUseSound", "use");

            Add<AudioControl_Landmark>(a => a.audioClips = Clips("landmark"));
            Assert.Equal("landmark", audio.sfxLoopSource1.clip.name);
            AudioControl_Forest forest = Add<AudioControl_Forest>(a => a.audioClips = Clips("forest", "raven"));
            // Rain takes loop source 1 away from the landmark ambience.
            Add<AudioControl_Advance>(a => a.audioClips = Clips("rain")).StartRainSound();
            Assert.Equal("rain", audio.sfxLoopSource1.clip.name);
            Harness.Wait(25);
            Assert.InRange(audio.sfxLoopSource1.volume, 0.45f, 0.55f);
            Assert.Equal("forest", audio.sfxSource1.clip.name);
            Assert.Equal("raven", audio.sfxSource2.clip.name);
            // Removing the forest object keeps its ambience from going on into the battlefield
            // checks below.
            Object.Destroy(forest.gameObject);

            AudioControl_Battlefield01 field = Add<AudioControl_Battlefield01>(a =>
            {
                a.audioClips = Clips("wind", "engine 1", "engine 2", "blast 1", "blast 2");
                a.battlefieldClips = Clips("shot");
                a.battlefieldClips2 = Clips("cannon");
            });
            Assert.Equal("wind", audio.sfxLoopSource1.clip.name);
            field.StartTankEngine();
            field.StartBattleFieldSound();
            field.Explosion();
            Assert.Equal("blast 1", audio.sfxSource3.clip.name);
            Assert.Equal("blast 2", audio.sfxSource4.clip.name);
            Harness.Wait(7.1f);
            // After 7.1 s the engines sit in the reverse of their clip order: engine 2 in loop
            // source 2 and engine 1 in loop source 3, at full volume to two decimals.
            Assert.Equal("engine 2", audio.sfxLoopSource2.clip.name);
            Assert.Equal("engine 1", audio.sfxLoopSource3.clip.name);
            Assert.Equal(1f, audio.sfxLoopSource3.volume, 2);
            Assert.Equal("shot", audio.sfxSource1.clip.name);
            Assert.Equal("cannon", audio.sfxSource2.clip.name);
            Object.Destroy(field.gameObject);

            AudioControl_Battlefield02 field2 = Add<AudioControl_Battlefield02>(a =>
            {
                a.audioClips = Clips("wind 2", "engine 3", "engine 4", "blast 3", "blast 4", "aircraft");
                a.battlefieldClips = a.battlefieldClips2 = Clips("volley");
            });
            // Battlefield02 fills all three loop sources at once, again with the engines in
            // reverse of their clip order.
            Assert.Equal(new[] { "wind 2", "engine 4", "engine 3" }, new[] { audio.sfxLoopSource1, audio.sfxLoopSource2, audio.sfxLoopSource3 }.Select(s => s.clip.name));
            field2.AircraftFlyOver();
            Assert.Equal("aircraft", audio.sfxSource3.clip.name);
            Harness.Wait(15.1f);
            // After the fly-over, a blast replaces the aircraft in sfx source 3.
            Assert.Equal("blast 3", audio.sfxSource3.clip.name);
            Assert.Equal("volley", audio.sfxSource1.clip.name);
            Harness.Wait(1.5f);
            Assert.False(audio.loopClip);
        }

        // The ending starts the credits scroll, and its store and social buttons open their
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
                // The address opens after the button sound, so each tap waits 0.3 s to let it
                // happen before the next one.
                Harness.Wait(0.3f);
            }
            Assert.Equal("button", AudioPlayer.instance.sysSource.clip.name);
            // Application.OpenURL appends to openedUrls, so the list must hold exactly these six
            // addresses, in tap order.
            Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.game", "https://www.facebook.com/examplestudio/",
                "https://twitter.com/examplestudio", "https://plus.google.com/000000000000000000000",
                "https://www.youtube.com/channel/UC0000000000000000000000", "https://www.instagram.com/examplestudio/" }, Application.openedUrls);
        }

        // Each tap moves the ripple to the tapped point in the world and plays it, paused too.
        [Fact]
        public void ATapPlaysTheRippleWhereItLands()
        {
            Harness.Level(3);
            Harness.Wait(2.1f);
            GameObject circle = Harness.Find("TouchCircle");
            Animator anim = circle.GetComponent<Animator>();
            // After this button tap the ripple sits at the origin and its play flag is set.
            Assert.True(Harness.Tap("PauseButton"));
            Assert.Equal(new Vector3(0, 0, 0), circle.transform.position);
            Assert.True(anim.GetBool("play"));

            // Clears the flag so that the next check can only pass if the new press played the
            // ripple again.
            anim.SetBool("play", false);
            // Press marks the button as down for the next frame only, so exactly one Step is
            // needed for the game to see it.
            Input.Press(new Vector3(1440, 810, 0));
            Engine.Step();
            Assert.Equal(0f, Time.timeScale);
            // The screen point (1440, 810) lands at world (40/9, 2.5, 0); the ripple still moves
            // there with timeScale at 0.
            Assert.Equal(new Vector3(40 / 9f, 2.5f, 0), circle.transform.position);
            Assert.True(anim.GetBool("play"));
        }

        // The developer tools of a development build: state overlay and its clear buttons,
        // add/remove item, dialogue stepper, FPS, screenshot and dropdown, and the canvas kept
        // from scene 0 across the scene loads.
        [Fact]
        public void TheDeveloperToolsShowAndChangeTheStateAndStayAcrossScenes()
        {
            Harness.Level(4, developerTools: true);
            // Reads the Text of the object with that name.
            string Shown(string name) => Harness.Find(name).GetComponent<Text>().text;
            DebugDisplay display = Harness.Find("DebugDisplay").GetComponent<DebugDisplay>();
            // Gives the overlay time to fill its texts before they are read.
            Harness.Wait(0.6f);
            Assert.Equal("sceneIndex is 4\nlanguage is 0\n", Shown("SystemInfoText"));
            Assert.Equal("bgmVol is 1\nsfxVol is 1\n", Shown("VolumeText"));
            Assert.Equal("SceneStarted\n", Shown("CheckPointsText"));
            Assert.Equal("Hint ID is 0", Shown("HintIDText"));
            Assert.Equal("50fps", Shown("FPS"));

            Assert.False(Harness.Find("Container").activeSelf);
            Assert.True(Harness.Tap("DropDown"));
            // The chapter's starting items come first: item 8 in slot 0 and item 10 in slot 1.
            Assert.Equal("8 is 0\n10 is 1\n", Shown("SlotsText"));
            Assert.Equal("Acorns", Shown("AddItem0"));
            // With &&, AddItem1 is tapped only if the tap on AddItem0 succeeded.
            Assert.True(Harness.Tap("AddItem0") && Harness.Tap("AddItem1"));
            Assert.Equal("Bird Toy", Shown("Slot3/ItemName"));
            Harness.Wait(0.1f);
            // After a refresh, the new items take the next free slots: item 0 (Acorns) in slot 2
            // and item 1 in slot 3, which is why Slot3 shows Bird Toy.
            Assert.EndsWith("0 is 2\n1 is 3\n", Shown("SlotsText"));
            Assert.True(Harness.Tap("RemoveItem0"));
            Assert.False(GameManager.instance.inventory.ContainsKey(0));
            Assert.True(Harness.Tap("DropDown"));
            Assert.False(Harness.Find("Container").activeSelf);

            Assert.True(Harness.Tap("DialogueTester"));
            Assert.Equal("Where am I?", Shown("DialogueText"));
            Assert.True(Harness.Tap("DialogueTester"));
            Assert.Equal("We have to keep going.", Shown("DialogueText"));
            Assert.True(Harness.Tap("Screenshot"));
            // ScreenCapture writes a blank PNG under persistentDataPath, which Fresh pointed at
            // this test's own folder.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "Screenshot_Preload.png")));

            SceneManager.LoadScene(1);
            // A scene load takes effect only at the end of a frame, so one Step makes scene 1
            // active.
            Engine.Step();
            // Adds the DebugCanvas that scene 1 would hold; after a frame only one must remain,
            // and it must be the display kept from scene 0.
            Harness.Story(() => new GameObject("DebugCanvas").AddComponent<DebugCanvas>());
            Engine.Step();
            Assert.Single(Engine.Objects, o => o.name == "DebugCanvas");
            Assert.Same(display, Harness.Find("DebugDisplay").GetComponent<DebugDisplay>());
            Assert.True(Harness.Tap("ClearSlots") && Harness.Tap("ClearProgress") && Harness.Tap("ClearSystemInfo"));
            // Reloading from the save checks that the three clear buttons emptied the stored data,
            // not only the data in memory.
            GameManager.instance.Load();
            Assert.Empty(GameManager.instance.inventory);
            Assert.Empty(GameManager.instance.checkPoints);
            Assert.Empty(GameManager.instance.systemInfo);
            Harness.Wait(0.1f);
            Assert.Equal("", Shown("SystemInfoText"));
        }
    }
}
