/*
 * Drives a loaded level's hint and dialogue systems through the Harness helpers and checks the
 * resulting animator flags, texts, time scale and saved checkpoints. Each test loads a level and
 * builds any extra story objects inside Harness.Story. It then alternates taps or messages with
 * Harness.Wait, because several effects only land after a delay. GameManager.instance.Load() is
 * called between steps to show that what the UI displayed was also written to the save. Shared
 * settings that change the outcome are set just before the step that depends on them: the time
 * scale, internet reachability, the ad result and the hint units' fields.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HintDialogueTests
    {
        /// <summary>
        /// Looks up a named object and returns its Animator, so the asserts can read the bool
        /// parameters the UI sets on it.
        /// </summary>
        static Animator Anim(string name)
        {
            return Harness.Find(name).GetComponent<Animator>();
        }

        /// <summary>
        /// Returns the current string of a named UI Text, used to read the speaker name and the
        /// shown line.
        /// </summary>
        static string Line(string child)
        {
            return Harness.Find(child).GetComponent<Text>().text;
        }

        // The hint button opens the hint, online, offline or by a finished ad; the finger goes to
        // the next unfinished step and the camera pans there and back; the button hides at an
        // intermission and after the clearances.
        [Fact]
        public void TheHintButtonShowsTheNextStepAndHidesWhenDone()
        {
            // In level 3, hint unit 1 is given an item here. That is why the hint later shows an
            // item image, whose sprite the test expects to be named Gel.
            Harness.Level(3);
            Transform cam = Camera.main.transform;
            HintList hints = Harness.Find("HintManager").GetComponent<HintList>();
            hints.hintUnits[1].hasItem = true;
            hints.hintUnits[1].item = Play.GameData.Items.Items[8];
            // Saving the opening checkpoint and then loading puts hintID at 1, the step at which
            // the rest of this test expects the finger.
            Harness.Send("LevelManager", "SaveCheckPoint", CheckPoints.HSPOpeningDone);
            GameManager.instance.Load();
            Assert.Equal(1, GameManager.instance.hintID);

            // A tap while time runs at half speed is taken but does not set justShowHint. The next
            // tap, at a time scale of 1, does.
            Time.timeScale = 0.5f;
            Assert.True(Harness.Tap("HintButton"));
            Assert.False(Anim("PanelHint").GetBool("justShowHint"));
            Time.timeScale = 1;

            // With the default reachability the hint opens at once, without an ad: time stops and
            // justShowHint is set.
            Assert.True(Harness.Tap("HintButton"));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Anim("PanelHint").GetBool("justShowHint"));
            // After half a second the finger is at (3,0,0), the step's item is shown and blinking,
            // and the camera has panned to x = 3.
            Harness.Wait(0.5f);
            Assert.Equal(new Vector3(3, 0, 0), Harness.Find("HintFinger").transform.position);
            Assert.Equal("Gel", Harness.Find("ItemImage").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(Anim("HintManager").GetBool("itemBlink"));
            Assert.Equal(3f, cam.position.x);
            // Closing pans the camera back. At 0.5 s time is still frozen; by 1 s the camera is at
            // x = 0, time is back at 1, and neither panel flag is left set.
            Assert.True(Harness.Tap("HintClose"));
            Harness.Wait(0.5f);
            Assert.Equal(0f, Time.timeScale);
            Harness.Wait(0.5f);
            Assert.Equal(0f, cam.position.x);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Anim("MainMenu").GetBool("fadeOut"));
            Assert.False(Anim("PanelHint").GetBool("justShowHint"));

            Harness.Wait(0.5f);
            // When offline, the button opens the no-internet panel instead of the hint. Closing
            // that panel clears the flag and leaves time at normal speed.
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.True(Harness.Tap("HintButton"));
            Assert.True(Anim("PanelHint").GetBool("noInternet"));
            Assert.True(Harness.Tap("NoInternetClose"));
            Assert.False(Anim("PanelHint").GetBool("noInternet"));
            Assert.Equal(1f, Time.timeScale);

            Harness.Wait(0.5f);
            // With an ad ready that reports Finished, the button fades in the ad offer.
            // WatchAdButton plays the ad, clears prepareForHint and shows the hint, with the same
            // camera pan to x = 3.
            Advertisement.SetReadyForTest(ShowResult.Finished);
            Assert.True(Harness.Tap("HintButton"));
            Assert.True(Anim("PanelHint").GetBool("fadeIn"));
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("WatchAdButton"));
            Assert.False(Anim("PanelHint").GetBool("prepareForHint"));
            Assert.Equal(3f, cam.position.x);
            Assert.True(Harness.Tap("HintClose"));
            Harness.Wait(1);
            Assert.False(Anim("PanelHint").GetBool("fadeIn"));
            Assert.Equal(1f, Time.timeScale);

            Harness.Wait(0.5f);
            // A Skipped result gives no hint. The offer is ended with its own close button, which
            // clears fadeIn and leaves time at 1.
            Advertisement.SetReadyForTest(ShowResult.Skipped);
            Assert.True(Harness.Tap("HintButton"));
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("WatchAdButton"));
            Assert.False(Anim("PanelHint").GetBool("prepareForHint"));
            Assert.True(Harness.Tap("PanelHint/CloseButton"));
            Assert.False(Anim("PanelHint").GetBool("fadeIn"));
            Assert.Equal(1f, Time.timeScale);

            Harness.Wait(0.5f);
            // With unit 1's targetPos cleared, a finished ad still puts the finger at (3,0,0), so
            // the hint still shows without a target.
            hints.hintUnits[1].targetPos = null;
            Advertisement.SetReadyForTest(ShowResult.Finished);
            Assert.True(Harness.Tap("HintButton"));
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("WatchAdButton"));
            Assert.Equal(new Vector3(3, 0, 0), Harness.Find("HintFinger").transform.position);
            Assert.True(Harness.Tap("HintClose"));
            Harness.Wait(1);
            Assert.Equal(1f, Time.timeScale);

            // Marking unit 2 as an intermission and saving the gel checkpoint moves hintID to 2
            // and fades the button out. Clearing the flag and sending UpdateHintID brings the
            // button back.
            hints.hintUnits[2].intermission = true;
            Harness.Send("LevelManager", "SaveCheckPoint", CheckPoints.HSPGelPickedup);
            Assert.Equal(2, GameManager.instance.hintID);
            Assert.True(Anim("HintButton").GetBool("fadeOut"));
            hints.hintUnits[2].intermission = false;
            Harness.Send("HintManager", "UpdateHintID");
            Assert.False(Anim("HintButton").GetBool("fadeOut"));
            // Saving the year checkpoint, the second of level 3's clearances, fades the button and
            // sets hintInactive. After that neither HintButton nor HintClose takes a tap, and time
            // stays at 1.
            Harness.Send("LevelManager", "SaveCheckPoint", CheckPoints.HSPYearPickedup);
            Assert.True(Anim("HintButton").GetBool("fadeOut"));
            Assert.True(GameManager.instance.hintInactive);
            Assert.False(Harness.Tap("HintButton") || Harness.Tap("HintClose"));
            Assert.Equal(1f, Time.timeScale);
        }

        // A dialogue shows its lines with speaker name and face, a tap advances, the last line
        // closes the window 4.25 s later and its checkpoint is saved once, with the hint updated.
        [Fact]
        public void ADialogueShowsItsLinesAndSavesItsCheckpoint()
        {
            // In level 4, a story object with dialogue enabled carries a DialogueTester, and a
            // door's starter opens dialogue 1 with its collider disabled.
            Harness.Level(4);
            SmartUtilities smart = null;
            DialogueTester tester = null;
            Generic_StartDialogue starter = null;
            Harness.Story(() =>
            {
                smart = new GameObject("Story").AddComponent<SmartUtilities>();
                smart.dialogue = true;
                tester = smart.gameObject.AddComponent<DialogueTester>();
                starter = new GameObject("Door").AddComponent<Generic_StartDialogue>();
                starter.gameObject.AddComponent<Collider2D>().enabled = false;
                starter.dialogueID = 1;
            });
            Harness.Wait(0.1f);

            // Dialogue 0 has three lines, each with its own speaker name and face. Each tap on
            // DialogueBg shows the next line, and a tap on the last line is refused.
            smart.MasterInitiateDialogue(0);
            Assert.True(GameManager.instance.dialogueActive);
            Assert.True(Anim("PanelDialogue").GetBool("fadeIn"));
            Assert.Equal("Ana", Line("Name"));
            Assert.Equal("Ana face", Harness.Find("FaceImage").GetComponent<Image>().sprite.name);
            Assert.Equal("Where am I?", Line("DialogueText"));
            Assert.True(Harness.Tap("DialogueBg"));
            Assert.Equal("Max", Line("Name"));
            Assert.Equal("We have to keep going.", Line("DialogueText"));
            Assert.True(Harness.Tap("DialogueBg"));
            Assert.Equal("Did you hear that?", Line("DialogueText"));
            Assert.False(Harness.Tap("DialogueBg"));
            // The checkpoint is still missing at 3.9 s and present at 4.05 s, while the window is
            // still active with hintID 1. The window has closed by 4.3 s.
            Harness.Wait(3.9f);
            Assert.DoesNotContain("FirstDialogueDone", GameManager.instance.checkPoints);
            Harness.Wait(0.15f);
            Assert.Contains("FirstDialogueDone", GameManager.instance.checkPoints);
            Assert.Equal(1, GameManager.instance.hintID);
            Assert.True(GameManager.instance.dialogueActive);
            Harness.Wait(0.25f);
            Assert.False(GameManager.instance.dialogueActive);
            Assert.False(Anim("PanelDialogue").GetBool("fadeIn"));
            // Loading again shows the checkpoint and hintID were saved, not only held in memory.
            GameManager.instance.Load();
            Assert.Equal(1, GameManager.instance.hintID);

            // Language 1 selects the Japanese name, line and font. The starter keeps its collider
            // disabled while the window is open and enables it between 4.2 s and 4.3 s, when the
            // window closes.
            GameManager.instance.systemInfo["language"] = 1;
            starter.InitiateDialogueAndActivateCollider();
            Assert.Equal("マックス", Line("Name"));
            Assert.Equal("先に進まないと。", Line("DialogueText"));
            Assert.Equal("Japanese font", Harness.Find("DialogueText").GetComponent<Text>().font.name);
            Harness.Wait(4.2f);
            Assert.False(starter.GetComponent<Collider2D>().enabled);
            Harness.Wait(0.1f);
            Assert.False(GameManager.instance.dialogueActive);
            Assert.True(starter.GetComponent<Collider2D>().enabled);

            // Replaying dialogue 0 in English leaves exactly one FirstDialogueDone in the list.
            // The tester's second ShowDialogue call starts on a different line than its first.
            GameManager.instance.systemInfo["language"] = 0;
            tester.ShowDialogue();
            Assert.Equal("Where am I?", Line("DialogueText"));
            Harness.Tap("DialogueBg");
            Harness.Tap("DialogueBg");
            Harness.Wait(4.3f);
            Assert.Single(GameManager.instance.checkPoints.FindAll(c => c == "FirstDialogueDone"));
            tester.ShowDialogue();
            Assert.Equal("We have to keep going.", Line("DialogueText"));
        }

        // A line with two tags takes the later one; a unit saves its own checkpoint though another
        // starts during its wait, and one with checkpoint 0 saves nothing; a unit without the
        // current language's text keeps the previous lines.
        [Fact]
        public void DialogueRulesForCheckpointsTagsAndMissingTexts()
        {
            Harness.Level(4);
            SmartUtilities smart = null;
            Harness.Story(() =>
            {
                smart = new GameObject("Story").AddComponent<SmartUtilities>();
                smart.dialogue = true;
            });
            // This appended unit is opened below as index 7. Its English line carries two speaker
            // tags: the later tag sets the name and face, and both tags are removed from the shown
            // line.
            Harness.Find("DialogueManager").GetComponent<DialogueList>().dialogueUnits.Add(
                new DialogueUnit { checkpointToSave = CheckPoints.FirstDialogueDone, textAssetENG = new TextAsset("[SpeakerKyle]Both [SpeakerDoc]of us.") });
            // The count taken here lets the test prove that exactly one checkpoint is added later.
            int saved = GameManager.instance.checkPoints.Count;

            smart.MasterInitiateDialogue(7);
            Assert.Equal("Doctor", Line("Name"));
            Assert.Equal("Doctor face", Harness.Find("FaceImage").GetComponent<Image>().sprite.name);
            Assert.Equal("Both of us.", Line("DialogueText"));
            Harness.Wait(1f);

            // Unit 1 is opened in Japanese while unit 7's closing wait is still running. After 4.5
            // s the list has grown by exactly one entry, FirstDialogueDone from unit 7, and holds
            // no SelectCheckpoint entry.
            GameManager.instance.systemInfo["language"] = 1;
            smart.MasterInitiateDialogue(1);
            Harness.Wait(4.5f);
            Assert.Contains("FirstDialogueDone", GameManager.instance.checkPoints);
            Assert.Equal(saved + 1, GameManager.instance.checkPoints.Count);
            Assert.DoesNotContain("SelectCheckpoint", GameManager.instance.checkPoints);

            // Unit 7 has no Japanese text, so opening it in language 1 keeps showing the Japanese
            // line from unit 1.
            smart.MasterInitiateDialogue(7);
            Assert.Equal("先に進まないと。", Line("DialogueText"));
        }

        // With every unit done and no clearances, UpdateHintID keeps hintID and the button.
        [Fact]
        public void TheHintIdStaysOnTheLastStepWhenEveryStepIsDone()
        {
            Harness.Level(4);
            Harness.Story(() => new GameObject("Saver").AddComponent<SmartSave>());
            Harness.Wait(0.1f);
            // Each hint unit's checkpoint is saved through a SmartSave placed in the level, the
            // same way the other tests send SaveCheckPoint.
            foreach (HintUnit unit in Harness.Find("HintManager").GetComponent<HintList>().hintUnits)
                Harness.Send("Saver", "SaveCheckPoint", unit.checkpoint);
            GameManager.instance.Load();
            // hintID stays at 5, the last step of level 4's list, and the button is not faded.
            Assert.Equal(5, GameManager.instance.hintID);
            Assert.False(Anim("HintButton").GetBool("fadeOut"));
        }
    }
}
