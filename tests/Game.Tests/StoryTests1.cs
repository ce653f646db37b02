/*
 * Builds the story objects of several chapters in code and plays each chapter through with taps,
 * sent messages and waits, checking dialogue lines, saved checkpoints, inventory slots and the
 * order of loaded scenes. The helpers near the top each add one Initiator component to an object
 * and set the matching SmartUtilities flag on it, so a chapter builder is a run of those calls per
 * object. A test first calls Harness.Level, may then seed checkpoints into GameManager.instance to
 * check restored end states, and passes the building code to Harness.Story. State, Items and Line
 * read the shared GameManager and dialogue text that the assertions compare.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Play;
using Xunit;
using static CheckPoints;

using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>The stories of chapters 2 to 6 and 10, with the story objects their scripts read.</summary>
    public class StoryTests1
    {
        /// <summary>
        /// Creates the object with the given components and only then sets its active state, so an
        /// object that starts inactive still carries all of them.
        /// </summary>
        static GameObject Obj(string name, bool active = true, params System.Type[] types)
        {
            GameObject go = new GameObject(name, types);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Wraps each call with On and stores them in argument order, so the first call becomes
        /// event 0 and the second event 1; the babyroom Anna, for one, gets the dog chew as 0 and
        /// Max's dialogue as 1.
        /// </summary>
        static void Events(GameObject go, params UnityAction[] calls)
        {
            Smart(go).eventCallBack = true;
            go.AddComponent<Initiator_EventCallBack>().eventCallBacks = calls.Select(c => On(c)).ToArray();
        }

        /// <summary>A sprite whose EventTrigger click calls the method on its scripts, or the call given.</summary>
        static GameObject Tappable(string name, string method, UnityAction click = null)
        {
            GameObject go = Obj(name, true, typeof(SpriteRenderer));
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            // With no click given, a tap sends the method name to the object through
            // Engine.SendMessage; a null method is used only together with a click, as for the
            // tree.
            entry.callback.AddListener(click ?? (() => Engine.SendMessage(go, method)));
            go.AddComponent<EventTrigger>().triggers.Add(entry);
            return go;
        }

        static SmartUtilities Smart(GameObject go)
        {
            // Reuses a SmartUtilities already on the object, so several helpers can each set their
            // own flag on the same component.
            return go.GetComponent<SmartUtilities>() ?? go.AddComponent<SmartUtilities>();
        }

        static Initiator_ItemPickup Pickup(GameObject go, int itemID, CheckPoints checkpoint, params GameObject[] disappear)
        {
            Smart(go).itemPickup = true;
            Initiator_ItemPickup pickup = go.AddComponent<Initiator_ItemPickup>();
            // Looks the item up by its ID; checkpointToSave is the checkpoint the tests later
            // expect saved after the pickup.
            pickup.itemToPickup = GameData.Items.Items[itemID];
            pickup.checkpointToSave = checkpoint;
            pickup.objToDisappear = disappear;
            return pickup;
        }

        static GameObject Item(string name, int itemID, CheckPoints checkpoint)
        {
            // The object's own tap calls PickupTheItem, and the object itself is listed as the one
            // to disappear.
            GameObject go = Tappable(name, "PickupTheItem");
            Pickup(go, itemID, checkpoint, go);
            return go;
        }

        static void Use(GameObject go, params (int item, CheckPoints checkpoint)[] uses)
        {
            Smart(go).itemUse = true;
            Initiator_ItemUse use = go.AddComponent<Initiator_ItemUse>();
            // Each user gets its own particle object named after it, for example CribFx for the
            // crib.
            use.itemUseParticles = Obj(go.name + "Fx").AddComponent<ParticleSystem>();
            // Each pair lists an accepted item ID and the checkpoint for it, in the order given;
            // the crib takes item 8 with BBRGelApplied and item 1 with BBRBirdToyFixed.
            use.itemsToBeUsed = uses.Select(u => new Initiator_ItemUse.ItemsToUse { itemToBeUsed = GameData.Items.Items[u.item], checkpointToSave = u.checkpoint }).ToArray();
        }

        static void Deactivation(GameObject go, params GameObject[] objects)
        {
            Smart(go).objectDeactivation = true;
            go.AddComponent<Initiator_ObjectDeactivation>().go = objects;
        }

        static void Lerp(GameObject go, params GameObject[] objects)
        {
            Smart(go).spriteLerp = true;
            // A SpriteRenderer is added to every listed object, so objects passed here must not
            // already carry a renderer, as Unity allows only one per GameObject.
            foreach (GameObject o in objects)
                o.AddComponent<SpriteRenderer>();
            go.AddComponent<Initiator_SpriteLerp>().objectsToLerp = objects.Select(o => new Initiator_SpriteLerp.ObjectsToLerp { obj = o }).ToArray();
        }

        static GameManager State => GameManager.instance;

        static GameObject Find(string name) => Harness.Find(name);

        static bool Active(string name) => Find(name).activeSelf;

        static bool Anim(string name, string parameter) => Find(name).GetComponent<Animator>().GetBool(parameter);

        static string Line => Find("DialogueText").GetComponent<Text>().text;

        /// <summary>The saved inventory, "itemID:slot" by slot.</summary>
        static string Items => string.Join(" ", State.inventory.OrderBy(p => p.Value).Select(p => p.Key + ":" + p.Value));


        /// <summary>Taps the dialogue on to its last line and waits for the window to close.</summary>
        static void ReadDialogue()
        {
            // Taps on until the dialogue closes or a tap is not taken.
            while (State.dialogueActive && Harness.Tap("DialogueBg")) { }
            // Then allows up to 300 frames for the window to close, so a closing animation does
            // not fail the assertion but a dialogue that stays open does.
            for (int i = 0; i < 300 && State.dialogueActive; i++)
                Engine.Step();
            Assert.False(State.dialogueActive);
            Engine.Step();
        }

        // The intro's three shots and dialogues 1, 2 and 0, then event 0 opens the hospital.
        [Fact]
        public void TheOpeningCutsceneLeadsToTheHospital()
        {
            Harness.Level(2);
            // Only Shot0 starts active; the test later expects Shot2 active once the camera
            // reaches the second target.
            GameObject[] shots = { Obj("Shot0"), Obj("Shot1", false), Obj("Shot2", false) };
            OpeningSceneManager scene = null;
            Harness.Story(() =>
            {
                GameObject go = Obj("Opening");
                Smart(go).dialogue = Smart(go).splashImage = true;
                Deactivation(go, shots);
                Lerp(go, shots[0], shots[1]);
                // Event 0 is the level's scene change, which ends the cutscene with scenes 2, 15
                // and 3 in turn.
                Events(go, Find("LevelManager").GetComponent<OpeningManager>().SceneChange);
                scene = go.AddComponent<OpeningSceneManager>();
                scene.camTarget01 = Obj("CamTarget1").transform;
                // The targets at x 30 and x 60 are where the camera is expected after the first
                // and second dialogues.
                scene.camTarget01.position = new Vector3(30, 0, -10);
                scene.camTarget02 = Obj("CamTarget2").transform;
                scene.camTarget02.position = new Vector3(60, 0, -10);
                // Each Kyle object serves as both the figure and its rig.
                scene.kyle01 = scene.kyle01Rig = Obj("Kyle01", true, typeof(Animator));
                scene.kyle02 = scene.kyle02Rig = Obj("Kyle02", true, typeof(Animator));
                scene.max = Obj("Max", true, typeof(Animator));
            });

            Harness.Wait(7);
            // Seven seconds in, Kyle01 is expected near x 7, within a tenth either side.
            Assert.InRange(scene.kyle01.transform.position.x, 6.9f, 7.1f);
            Harness.Wait(11.1f);
            Assert.Equal("We have to keep going.", Line);
            ReadDialogue();
            // 3.6 seconds after the first dialogue closes, the camera is expected at the first
            // target.
            Harness.Wait(3.6f);
            Assert.Equal(new Vector3(30, 0, -10), Camera.main.transform.position);
            Harness.Wait(3);
            Assert.Equal("Did you hear that?", Line);
            Harness.Wait(9.6f);
            Assert.Equal(new Vector3(60, 0, -10), Camera.main.transform.position);
            Assert.True(shots[2].activeSelf);
            Assert.Equal("Kyle", Find("Name").GetComponent<Text>().text);
            ReadDialogue();
            Assert.Equal(new[] { 2, 15, 3 }, Harness.ScenesWithin(8));
        }

        /// <summary>The opening pan revealing the room, the sonogram (Info 1918) and the gel.</summary>
        static GameObject Hospital()
        {
            // The room starts inactive; the tests expect it active once the pan has finished or
            // its checkpoint is restored.
            GameObject room = Obj("Room", false);
            Harness.Story(() =>
            {
                GameObject go = Obj("OpeningCamera");
                Smart(go).splashImage = true;
                Deactivation(go, room);
                // Event 0 opens dialogue 0 through the level manager's SmartUtilities.
                Events(go, () => Find("LevelManager").GetComponent<SmartUtilities>().MasterInitiateDialogue(0));
                OpeningCameraControl cam = go.AddComponent<OpeningCameraControl>();
                cam.camTarget = Obj("PanTarget").transform;
                cam.camTarget.position = new Vector3(-11, -17.7f, -10);
                // When HSPOpeningDone is saved, or already saved when the objects are built, the
                // same calls finish the opening and activate object 0, which lets the restore test
                // skip the pan.
                go.AddComponent<SmartSave>().triggerEvents = new[] { new SmartSave.TriggerEvents { triggerCheckpoint = HSPOpeningDone,
                    EventToTrigger = On(cam.OpeningSceneIsDone, () => Smart(go).MasterActivateObject(0)) } };

                GameObject sono = Tappable("Sonogram", "ItemPickup");
                Smart(sono).cameraActions = Smart(sono).dialogue = true;
                sono.AddComponent<Animator>();
                // No objects to disappear are given here, yet the test expects the sonogram
                // inactive a second after its dialogue.
                Pickup(sono, 10, HSPYearPickedup);
                sono.AddComponent<SonogramControl>();
                // The gel is a plain item: a tap takes item 8 and lists the tube itself to
                // disappear.
                Item("GelTube", 8, HSPGelPickedup);
            });
            return room;
        }

        // The pan saves HSPOpeningDone, the sonogram gives Info 1918, the gel is taken, then babyroom 1.
        [Fact]
        public void TheHospitalPickupsLeadToTheBabyroom()
        {
            Harness.Level(3);
            GameObject room = Hospital();
            // The pan is started by message.
            Harness.Send("OpeningCamera", "StartCameraMove");
            Harness.Wait(7.6f);
            Assert.True(Saved("HSPOpeningDone"));
            Assert.True(room.activeSelf);
            Assert.False(Active("OpeningCamera"));
            // This is the camera background after the pan; the restore test expects the same
            // colour without one.
            Assert.Equal((Color)new Color32(128, 120, 120, 255), Camera.main.backgroundColor);
            ReadDialogue();

            Harness.Tap("Sonogram");
            Assert.True(Camera.main.GetComponent<Cam_ShakeFlash>().shake);
            Harness.Wait(2);
            Assert.Equal("We have to keep going.", Line);
            ReadDialogue();
            Assert.Equal("10:0", Items);
            Assert.True(Saved("HSPYearPickedup"));
            Harness.Wait(1);
            Assert.False(Active("Sonogram"));

            Harness.Tap("GelTube");
            // The sonogram, item 10, stays in slot 0 and the gel, item 8, takes slot 1.
            Assert.Equal("10:0 8:1", Items);
            // Taking the gel, the last pickup, also saves SceneChange before the closing dialogue.
            Assert.True(Saved("SceneChange"));
            Harness.Wait(2.1f);
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            Assert.Equal(new[] { 3, 15, 4 }, Harness.ScenesWithin(6));
            // Slot 0 in the next scene shows item 10 under the label Info 1918.
            Assert.Equal("Info 1918", Find("Slot0").GetComponentInChildren<Text>().text);
        }

        [Fact]
        public void TheHospitalRestoresItsOpeningAndTakesTheGelFirst()
        {
            Harness.Level(3);
            // Checkpoints seeded before the objects are built stand for a save made after the pan
            // and the gel.
            State.checkPoints.Add(HSPOpeningDone.ToString());
            State.checkPoints.Add(HSPGelPickedup.ToString());
            GameObject room = Hospital();
            // One frame is enough for the opening to be restored and the tube hidden.
            Engine.Step();
            Assert.True(room.activeSelf);
            Assert.False(Active("OpeningCamera"));
            Assert.Equal((Color)new Color32(128, 120, 120, 255), Camera.main.backgroundColor);
            Assert.False(Active("GelTube"));

            // With the gel already taken, the sonogram alone is expected to end the scene.
            Harness.Tap("Sonogram");
            Harness.Wait(2);
            ReadDialogue();
            Harness.Wait(2.1f);
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            Assert.Equal(new[] { 3, 15, 4 }, Harness.ScenesWithin(6));
        }

        /// <summary>Kyle, who enters the portal, and the 2017 wall that opens it with "Info 1918".</summary>
        static void Portal(UnityAction sceneChange)
        {
            GameObject k = Obj("Kyle");
            Smart(k).particle = Smart(k).dialogue = true;
            k.AddComponent<Animator>();
            k.AddComponent<Initiator_Particles>().particle = new[] { Obj("PortalFx", true, typeof(ParticleSystem)) };
            KyleControl kyle = k.AddComponent<KyleControl>();
            kyle.longArm = Obj("LongArm");
            kyle.shortArm = Obj("ShortArm");
            Lerp(k, kyle.longArm, kyle.shortArm, Obj("Clock"));
            // Event 0 is the given scene change; event 1 is an empty call, so index 1 exists and
            // does nothing.
            Events(k, sceneChange, delegate { });

            GameObject w = Tappable("Wall2017", "UseItemYear1918");
            w.AddComponent<Collider2D>();
            Smart(w).cameraActions = Smart(w).dialogue = true;
            // The wall lists only item 10, saving BBRYearChanged; its event 0 sends Kyle into the
            // portal.
            Use(w, (10, BBRYearChanged));
            Events(w, kyle.EnterPortal);
            Year2017Control wall = w.AddComponent<Year2017Control>();
            wall.portal = Obj("Portal", true, typeof(Animator));
        }

        /// <summary>Babyroom 1: Anna, the dog chew, Max with the bird toy, the crib, the wall and Kyle.</summary>
        static void Babyroom1()
        {
            Harness.Story(() =>
            {
                Portal(Find("LevelManager").GetComponent<Babyroom01Manager>().SceneChange);

                GameObject d = Item("DogChew", 4, BBRDogChewIPickedup);
                // The chew starts kinematic with its collider off; after Anna's dialogue the test
                // expects it to fall.
                d.AddComponent<Rigidbody2D>().isKinematic = true;
                d.AddComponent<Collider2D>().enabled = false;
                Deactivation(d, Obj("ChewShadow", false));
                DogChewControl dogChew = d.AddComponent<DogChewControl>();

                GameObject m = Tappable("Max", "PickupBirdToyInMaxMouth");
                Smart(m).dialogue = true;
                Pickup(m, 1, BBRMaxBirdPickedup);
                // Max takes item 4, the chew, and gives item 1, the bird toy, saving
                // BBRMaxBirdPickedup.
                Use(m, (4, SelectCheckpoint));
                Deactivation(m, Obj("MaxChewing", false));
                m.AddComponent<MaxBirdControl>();

                GameObject a = Tappable("Anna", "MoveAna");
                Smart(a).dialogue = true;
                a.AddComponent<SmartSave>();
                a.AddComponent<Animator>();
                // Anna's event 0 releases the chew and event 1 starts the dialogue of a MaxControl
                // added to Max here.
                Events(a, dogChew.ActivateDogChew, m.AddComponent<MaxControl>().MaxDialogue);
                a.AddComponent<AnnaControl>();

                GameObject c = Tappable("Crib", "FixBirdToy");
                c.AddComponent<Collider2D>();
                Smart(c).dialogue = true;
                // The gel must come before the toy; the refuse test expects the toy turned away
                // with a dialogue on a crib without gel.
                Use(c, (8, BBRGelApplied), (1, BBRBirdToyFixed));
                Deactivation(c, Obj("GelOn", false), Obj("ToyOn", false));
                // Kyle and the wall are found by name when the event fires, as Portal returns
                // neither.
                Events(c, () => { Find("Kyle").GetComponent<KyleControl>().FaceWall(); Find("Wall2017").GetComponent<Year2017Control>().TimeForWallShift(); });
                c.AddComponent<CribControl>();
            });
        }

        // Babyroom 1 from the first dialogue through Anna, the chew, the toy, the crib and the portal to the arrival.
        [Fact]
        public void TheBabyroomPuzzleSendsKyleThroughThePortal()
        {
            Harness.Level(4);
            Babyroom1();
            // The first dialogue is started by message; until FirstDialogueDone is saved, Anna
            // does not save BBRAnnaIsTapped, as the refuse test shows.
            Harness.Send("DialogueManager", "DisplayDialogue", 0);
            ReadDialogue();
            Assert.True(Saved("FirstDialogueDone"));
            Harness.Tap("Anna");
            Assert.True(Saved("BBRAnnaIsTapped"));
            Assert.Equal("We have to keep going.", Line);
            ReadDialogue();
            Harness.Wait(4);
            Assert.False(Find("DogChew").GetComponent<Rigidbody2D>().isKinematic);
            Harness.Wait(6);
            Assert.True(Saved("BBRAnnaIsGone"));
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();

            Harness.Tap("DogChew");
            // The chew, item 4, joins items 8 and 10 in slot 2.
            Assert.Equal("8:0 10:1 4:2", Items);
            // Selecting slot 2 and tapping Max trades the chew for the bird toy, which lands in
            // slot 3 while slot 2 is left empty.
            Harness.Tap("Slot2");
            Harness.Tap("Max");
            Assert.Equal("8:0 10:1 1:3", Items);
            Assert.True(Saved("BBRMaxBirdPickedup"));
            Harness.Wait(0.5f);
            // Slot 0 holds the gel, then slot 3 the toy; both go on the crib in that order.
            Harness.Tap("Slot0");
            Harness.Tap("Crib");
            Assert.True(Saved("BBRGelApplied"));
            Harness.Wait(0.5f);
            Harness.Tap("Slot3");
            Harness.Tap("Crib");
            Assert.True(Saved("BBRBirdToyFixed"));
            Assert.True(Anim("Kyle", "faceWall"));
            Assert.True(Anim("Portal", "activate"));
            Harness.Wait(1);
            Assert.Equal("Look over there.", Line);
            ReadDialogue();
            Harness.Tap("Slot1");
            Harness.Tap("Wall2017");
            Assert.True(Saved("BBRYearChanged"));
            // Using item 10 on the wall leaves the inventory empty.
            Assert.Equal("", Items);
            Harness.Wait(1);
            Assert.Equal("Let's go.", Line);
            ReadDialogue();
            Harness.Wait(5);
            Assert.Equal("Where am I?", Line);
            ReadDialogue();
            Assert.Equal(new[] { 4, 15, 5 }, Harness.ScenesWithin(6));
        }

        [Fact]
        public void TheBabyroomRefusesTheWrongItemsAndRestoresItsEndStates()
        {
            Harness.Level(4);
            Babyroom1();
            // One frame passes without reading the first dialogue, so FirstDialogueDone is not
            // saved.
            Engine.Step();
            Harness.Tap("Anna");
            Assert.False(Saved("BBRAnnaIsTapped"));
            Harness.Tap("Crib");
            Assert.Equal("It is quiet here.", Line);
            ReadDialogue();
            // Item 1 is added straight to the inventory and takes slot 2, after items 8 and 10.
            Find("Inventory").GetComponent<Inventory>().AddItem(GameData.Items.Items[1]);
            Harness.Tap("Slot2");
            Harness.Tap("Crib");
            Assert.True(State.dialogueActive);
            ReadDialogue();
            Harness.Tap("Slot0");
            // Max turns the gel away and it stays in slot 0.
            Harness.Tap("Max");
            Assert.Equal("8:0 10:1 1:2", Items);
            // The next crib tap is expected to apply the gel, so the selection outlasts Max's
            // refusal; a second tap then opens no dialogue.
            Harness.Tap("Crib");
            Assert.True(Active("GelOn"));
            Harness.Tap("Crib");
            Assert.False(State.dialogueActive);

            // BirdPickedup and BirdIsFixedHelper are sent directly to check the end states without
            // playing the steps that lead to them.
            Harness.Send("Max", "BirdPickedup");
            Assert.True(Active("MaxChewing"));
            Assert.False(Active("Max"));
            Harness.Send("Crib", "BirdIsFixedHelper");
            Assert.True(Active("ToyOn"));
            Assert.False(Find("Crib").GetComponent<Collider2D>().enabled);
            Assert.True(Anim("Portal", "activate"));
        }

        // Babyroom 2: the chew drops, Kyle leaves the portal to be with Max, then enters it for battlefield 2.
        [Fact]
        public void TheSecondBabyroomLeadsToTheSecondBattlefield()
        {
            Harness.Level(10);
            Harness.Story(() =>
            {
                Portal(Find("LevelManager").GetComponent<Babyroom02Manager>().SceneChange);
                GameObject m = Obj("Max");
                Smart(m).dialogue = true;
                // MaxAlone is deactivated and also lerped out while MaxWithKyle lerps in; after
                // 7.5 seconds the test expects their alphas at 0 and 1.
                Deactivation(m, Obj("MaxAlone"));
                Lerp(m, Find("MaxAlone"), Obj("MaxWithKyle"));
                MaxControl max = m.AddComponent<MaxControl>();
                GameObject d = Obj("ChewDrop");
                d.AddComponent<Rigidbody2D>();
                // The chew drop's event 0 starts the portal's leave animation and Max's switch to
                // MaxWithKyle.
                Events(d, () => { Find("Wall2017").GetComponent<Year2017Control>().LeavePortalHelper(); max.BeWithKyle(); });
                DogChewDropControl drop = d.AddComponent<DogChewDropControl>();
                drop.jikyle = Obj("Jikyle");
                drop.lex = Obj("Lex");
            });
            Harness.Send("DialogueManager", "DisplayDialogue", 0);
            ReadDialogue();
            Harness.Wait(1);
            Assert.False(Find("ChewDrop").GetComponent<Rigidbody2D>().isKinematic);
            Harness.Wait(6.5f);
            Assert.True(Anim("Portal", "leavePortal"));
            Assert.Equal(0f, Find("MaxAlone").GetComponent<SpriteRenderer>().color.a);
            Assert.Equal(1f, Find("MaxWithKyle").GetComponent<SpriteRenderer>().color.a);
            Harness.Send("Max", "WithKyleSegment");
            Assert.False(Active("MaxAlone"));
            Harness.Send("Max", "MaxDialogue");
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            // Kyle enters the portal by message here, not through the wall.
            Harness.Send("Kyle", "EnterPortal");
            Harness.Wait(1);
            Assert.Equal("Let's go.", Line);
            ReadDialogue();
            Harness.Wait(5);
            // A third dialogue follows five seconds after the portal one, before scene 11.
            ReadDialogue();
            Assert.Equal(new[] { 10, 15, 11 }, Harness.ScenesWithin(5));
        }

        static ArrivalTextControl Arrival()
        {
            ArrivalTextControl arrival = null;
            Harness.Story(() =>
            {
                GameObject go = Tappable("ArrivalTexts", "ClickForTextChange");
                // A tap plays the typewriter clip, which the test later finds on sfxSource1.
                Smart(go).cameraActions = Smart(go).playAudio = true;
                go.AddComponent<Initiator_Audio>().systemAudioClips = new[] { GameData.Clip("typewriter") };
                Events(go, Find("LevelManager").GetComponent<ArrivalManager>().SceneChange);
                arrival = go.AddComponent<ArrivalTextControl>();
                // Five pages, numbered 0 to 4; the tap test expects pages 2 to 4 after one tap
                // each.
                arrival.arrivalTexts = Enumerable.Range(0, 5).Select(i => new GameObject("Page" + i, typeof(RectTransform)).AddComponent<Text>()).ToArray();
            });
            return arrival;
        }

        // Each tap moves the narrative on once its page is shown; the last one leads to the forest.
        [Fact]
        public void TapsTurnTheArrivalPagesOnToTheForest()
        {
            Harness.Level(5);
            Text[] pages = Arrival().arrivalTexts;
            // After 5.1 seconds page 1 is fully shown without a tap, and page 3 has the language 0
            // layout size of 805 by 350.
            Harness.Wait(5.1f);
            Assert.Equal(1f, pages[1].canvasRenderer.GetAlpha());
            Assert.Equal(new Vector2(805, 350), pages[3].GetComponent<RectTransform>().sizeDelta);
            // Each tap then shows the next page within four seconds: pages 2, 3 and 4 for three
            // taps.
            for (int page = 2; page < 5; page++)
            {
                Harness.Tap("ArrivalTexts");
                Harness.Wait(4);
                Assert.Equal(1f, pages[page].canvasRenderer.GetAlpha());
            }
            Assert.Equal("typewriter", AudioPlayer.instance.sfxSource1.clip.name);
            // A tap on the last page starts the scene change to the forest, scene 6.
            Harness.Tap("ArrivalTexts");
            Assert.Equal(new[] { 5, 15, 6 }, Harness.ScenesWithin(6));
        }

        [Fact]
        public void TheArrivalPagesMoveOnByTimerInTheSavedLanguagesLayout()
        {
            Harness.Level(5);
            // Language 1 is set before the pages are built, so page 3 gets its other layout of 600
            // by 350.
            State.systemInfo["language"] = 1;
            Text[] pages = Arrival().arrivalTexts;
            // An early tap still leaves page 0 fully shown after five seconds.
            Harness.Tap("ArrivalTexts");
            Harness.Wait(5);
            Assert.Equal(1f, pages[0].canvasRenderer.GetAlpha());
            Assert.Equal(new Vector2(600, 350), pages[3].GetComponent<RectTransform>().sizeDelta);
            // With no further taps, timers alone bring up page 3 and then the forest within the
            // next 17 seconds.
            Harness.Wait(19);
            Assert.Equal(1f, pages[3].canvasRenderer.GetAlpha());
            Assert.Contains(6, Harness.ScenesWithin(17));
        }

        /// <summary>The forest: the tree, twigs, leaves, the match spot, the deer, the rocks and the bar.</summary>
        static void Forest()
        {
            Harness.Story(() =>
            {
                GameObject level = Find("LevelManager");
                GameObject first = Obj("FirstDialogue");
                Smart(first).dialogue = true;
                first.AddComponent<FirstForestDialogue>();
                Find("Player").AddComponent<Collider2D>();
                // The forest test relies on this speed when it expects the bird past x 5.
                Obj("FlyingBird").AddComponent<FlyingBirdControl>().moveSpeed = 1;
                Obj("ForestAudio").AddComponent<AudioControl_Forest>().audioClips = new[] { GameData.Clip("forest"), GameData.Clip("raven") };

                AcornsControl acorns = null;
                // The click reads acorns through the closure, so assigning it below, after the
                // tree is built, is in time for any tap.
                GameObject tree = Tappable("Tree", null, () => acorns.PickupTheItem());
                AcornsControlHelper helper = tree.AddComponent<AcornsControlHelper>();
                helper.birds = Enumerable.Range(0, 4).Select(i => Obj("Bird" + i, true, typeof(Animator))).ToArray();
                helper.acorns = new[] { Obj("Acorn", true, typeof(Rigidbody2D), typeof(SpriteRenderer)) };
                // The tree gives item 0, the acorns, and lists the acorn object in helper.acorns
                // to disappear.
                Pickup(tree, 0, FSTAcornsPickedup, helper.acorns);
                acorns = tree.AddComponent<AcornsControl>();
                Item("Twigs", 13, FSTWoodSticksPickedup);
                Item("Leaves", 5, FSTDryLeavesPickedup);

                GameObject deer = Obj("Deer");
                GameObject deer2 = Find("Deer1");
                // Both deer get the same animation and translate initiators; Deer1 comes from the
                // loaded level, not from Obj.
                foreach (GameObject d in new[] { deer, deer2 })
                {
                    Smart(d).playAnimation = Smart(d).moveTranslate = true;
                    d.AddComponent<Animator>();
                    d.AddComponent<Initiator_MoveTranslate>();
                }
                GameObject spot = Tappable("MatchSpot", "PickupMatchbox");
                Smart(spot).dialogue = true;
                // The match spot takes item 0 and gives item 17, the matchbox; its event 0 starts
                // the first deer running.
                Use(spot, (0, SelectCheckpoint));
                Pickup(spot, 17, FSTMatchBoxPickedup);
                Events(spot, deer.AddComponent<DeerControl>().StartRunning);
                spot.AddComponent<MatchControl>();

                // Deer 2 is the manager's object 0; it comes back from the left carrying the grenade.
                deer2.AddComponent<SmartSave>();
                Deer2Control returning = deer2.AddComponent<Deer2Control>();
                // ReturnToScene is appended to the level's existing event 0, so the level's own
                // callback stays and Deer2 is called as well.
                level.GetComponent<Initiator_EventCallBack>().eventCallBacks[0].AddListener(returning.ReturnToScene);
                GameObject g = returning.handGrenade = Tappable("Grenade", "PickupHandGrenade");
                g.transform.parent = deer2.transform;
                // The grenade is parented first, so moving Deer2 to x -30 takes the grenade along.
                deer2.transform.position = new Vector3(-30, 0, 0);
                // The grenade starts kinematic with its collider off; the test expects
                // FSTGrenadeDropped 7.8 seconds after the matchbox dialogue.
                g.AddComponent<Rigidbody2D>().isKinematic = true;
                g.AddComponent<Collider2D>().enabled = false;
                Smart(g).dialogue = true;
                Pickup(g, 6, FSTGrenadePickedup, g);
                g.AddComponent<HandGrenadeControl>();

                GameObject r = Tappable("Rocks", "UseGrenadeItem");
                r.AddComponent<Collider2D>();
                Smart(r).cameraActions = Smart(r).playAudio = Smart(r).particle = true;
                r.AddComponent<Initiator_Audio>().systemAudioClips = new[] { GameData.Clip("blast") };
                r.AddComponent<Initiator_Particles>().particle = new[] { Obj("Blast", true, typeof(ParticleSystem)), Obj("Smoke", true, typeof(ParticleSystem)) };
                Use(r, (6, FSTRockExploded));
                // Rocks 3 to 5 start inactive and the others active; after the blast the test
                // expects Rock0 off and Rock3 on.
                Deactivation(r, Enumerable.Range(0, 9).Select(i => Obj("Rock" + i, i < 3 || i > 5)).ToArray());
                RocksControl rocks = r.AddComponent<RocksControl>();
                // The metal bar belongs to the rocks; it gives item 14 and its event 0 is the
                // level's scene change.
                GameObject b = rocks.metalBar = Tappable("MetalBar", "PickupMetalBar");
                b.AddComponent<Rigidbody2D>().isKinematic = true;
                Pickup(b, 14, FSTMetalBarPickedup, b);
                Events(b, level.GetComponent<ForestManager>().SceneChange);
                b.AddComponent<MetalBarControl>();
            });
        }

        // The acorns for the matchbox, the deer bring the grenade, the grenade frees the metal bar, then advance.
        [Fact]
        public void TheForestPuzzleEndsWithTheMetalBar()
        {
            Harness.Level(6);
            Forest();
            Harness.Wait(1.1f);
            Assert.Equal("Where am I?", Line);
            ReadDialogue();
            // Sends OnTriggerEnter2D with the player's collider as if the player had walked into
            // the tree, which is expected to set Bird3's flyAway.
            Engine.SendMessage(Find("Tree"), "OnTriggerEnter2D", Find("Player").GetComponent<Collider2D>());
            Assert.True(Anim("Bird3", "flyAway"));
            Harness.Tap("Tree");
            Harness.Tap("Twigs");
            Harness.Tap("Leaves");
            Assert.Equal("0:0 13:1 5:2", Items);
            // Slot 0 holds the acorns; trading them at the match spot empties slot 0 and puts the
            // matchbox, item 17, in slot 3.
            Harness.Tap("Slot0");
            Harness.Tap("MatchSpot");
            Assert.Equal("13:1 5:2 17:3", Items);
            Assert.True(Saved("FSTMatchBoxPickedup"));
            Assert.True(Anim("Deer", "deerRun"));
            Assert.True(Active("Deer1"));
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            Harness.Wait(7.8f);
            Assert.True(Saved("FSTGrenadeDropped"));
            Harness.Tap("Grenade");
            // The grenade, item 6, takes the freed slot 0.
            Assert.Equal("6:0 13:1 5:2 17:3", Items);
            Assert.Equal("We have to keep going.", Line);
            ReadDialogue();
            Harness.Tap("Slot0");
            Harness.Tap("Rocks");
            Assert.True(Saved("FSTRockExploded"));
            // Rock0 is hidden as soon as the grenade is used, and the bar is expected to fall 0.8
            // seconds later.
            Assert.False(Active("Rock0"));
            Harness.Wait(0.8f);
            Assert.False(Find("MetalBar").GetComponent<Rigidbody2D>().isKinematic);
            Assert.Equal("raven", AudioPlayer.instance.sfxSource2.clip.name);
            Assert.True(Find("FlyingBird").transform.position.x > 5);
            Harness.Tap("MetalBar");
            // The bar, item 14, again takes slot 0 once the grenade is used.
            Assert.Equal("14:0 13:1 5:2 17:3", Items);
            Assert.Equal(new[] { 6, 15, 7 }, Harness.ScenesWithin(5));
        }

        [Fact]
        public void TheForestRefusesEarlyTapsAndWrongItemsAndRestoresTheBlast()
        {
            Harness.Level(6);
            Forest();
            // Neither the first dialogue nor the tree trigger has happened, so the tree tap gives
            // nothing.
            Engine.Step();
            Harness.Tap("Tree");
            Harness.Tap("Twigs");
            // The match spot turns away a tap with nothing selected and again with the twigs from
            // slot 0, and the rocks turn away a plain tap.
            Harness.Tap("MatchSpot");
            Harness.Tap("Slot0");
            Harness.Tap("MatchSpot");
            Harness.Tap("Rocks");
            Assert.Equal("13:0", Items);
            Assert.False(Saved("FSTMatchBoxPickedup"));
            Assert.True(Active("Rock0"));

            // RockHasExploded is sent to both objects directly to check the restored blast state.
            Harness.Send("Rocks", "RockHasExploded");
            Harness.Send("MetalBar", "RockHasExploded");
            Assert.False(Active("Rock0"));
            Assert.True(Active("Rock3"));
            Assert.False(Find("Rocks").GetComponent<Collider2D>().enabled);
            Assert.False(Find("MetalBar").GetComponent<Rigidbody2D>().isKinematic);
        }
    }
}
