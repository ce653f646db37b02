using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The stories of chapters 2 to 6 and 10, with their story objects as the scenes hold them.</summary>
    public class StoryTests1
    {
        static GameObject Obj(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go;
        }

        static UnityEvent On(UnityAction call)
        {
            UnityEvent e = new UnityEvent();
            e.AddListener(call);
            return e;
        }

        /// <summary>The callbacks of an Initiator_EventCallBack, one an event.</summary>
        static void Events(GameObject go, params UnityAction[] calls)
        {
            go.AddComponent<Initiator_EventCallBack>().eventCallBacks = calls.Select(On).ToArray();
        }

        /// <summary>A sprite the player taps: its EventTrigger's click calls the method.</summary>
        static GameObject Tappable(string name, UnityAction click)
        {
            GameObject go = Obj(name);
            go.AddComponent<SpriteRenderer>();
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            entry.callback.AddListener(click);
            go.AddComponent<EventTrigger>().triggers.Add(entry);
            return go;
        }

        static SmartUtilities Smart(GameObject go)
        {
            return go.GetComponent<SmartUtilities>() ?? go.AddComponent<SmartUtilities>();
        }

        /// <summary>An Initiator_ItemPickup for item itemID of the ItemList, saving the checkpoint.</summary>
        static Initiator_ItemPickup Pickup(GameObject go, int itemID, CheckPoints checkpoint, params GameObject[] disappear)
        {
            Smart(go).itemPickup = true;
            Initiator_ItemPickup pickup = go.AddComponent<Initiator_ItemPickup>();
            pickup.itemToPickup = Play.GameData.Items.Items[itemID];
            pickup.checkpointToSave = checkpoint;
            pickup.objToDisappear = disappear;
            return pickup;
        }

        /// <summary>A thing lying about that a tap picks up.</summary>
        static GameObject Item(string name, int itemID, CheckPoints checkpoint)
        {
            Initiator_ItemPickup pickup = null;
            GameObject go = Tappable(name, () => pickup.PickupTheItem());
            pickup = Pickup(go, itemID, checkpoint, go);
            return go;
        }

        /// <summary>An Initiator_ItemUse whose uses take the items and save the checkpoints.</summary>
        static void Use(GameObject go, params (int item, CheckPoints checkpoint)[] uses)
        {
            Smart(go).itemUse = true;
            Initiator_ItemUse use = go.AddComponent<Initiator_ItemUse>();
            use.itemUseParticles = Obj(go.name + "Particles").AddComponent<ParticleSystem>();
            use.itemsToBeUsed = uses.Select(u => new Initiator_ItemUse.ItemsToUse { itemToBeUsed = Play.GameData.Items.Items[u.item], checkpointToSave = u.checkpoint }).ToArray();
        }

        static void Deactivation(GameObject go, params GameObject[] objects)
        {
            Smart(go).objectDeactivation = true;
            go.AddComponent<Initiator_ObjectDeactivation>().go = objects;
        }

        /// <summary>An Initiator_SpriteLerp fading the sprites of the objects, one a slot.</summary>
        static void Lerp(GameObject go, params GameObject[] objects)
        {
            Smart(go).spriteLerp = true;
            foreach (GameObject o in objects)
                o.AddComponent<SpriteRenderer>();
            go.AddComponent<Initiator_SpriteLerp>().objectsToLerp = objects.Select(o => new Initiator_SpriteLerp.ObjectsToLerp { obj = o }).ToArray();
        }

        static float Alpha(string name) => Harness.Find(name).GetComponent<SpriteRenderer>().color.a;

        static SmartSave.TriggerEvents Restore(CheckPoints checkpoint, params UnityAction[] calls)
        {
            SmartSave.TriggerEvents trigger = new SmartSave.TriggerEvents { triggerCheckpoint = checkpoint, EventToTrigger = new UnityEvent() };
            foreach (UnityAction call in calls)
                trigger.EventToTrigger.AddListener(call);
            return trigger;
        }

        static string Line => Harness.Find("DialogueText").GetComponent<Text>().text;

        /// <summary>The inventory's saved slots: item ID to slot.</summary>
        static string Items => string.Join(" ", GameManager.instance.inventory.OrderBy(p => p.Value).Select(p => p.Key + ":" + p.Value));

        static bool Saved(CheckPoints checkpoint) => GameManager.instance.checkPoints.Contains(checkpoint.ToString());

        /// <summary>Taps the dialogue on to its last line and waits for the window to close.</summary>
        static void ReadDialogue()
        {
            while (GameManager.instance.dialogueActive && Harness.Tap("DialogueBg")) { }
            for (int i = 0; i < 300 && GameManager.instance.dialogueActive; i++)
                Engine.Step();
            Assert.False(GameManager.instance.dialogueActive);
            Engine.Step();
        }

        // J23: the intro's three shots and dialogues 1, 2 and 0, then event 0 opens the hospital.
        [Fact]
        public void TheOpeningCutsceneLeadsToTheHospital()
        {
            Harness.Level(2);
            GameObject[] shots = { Obj("Shot0"), Obj("Shot1"), Obj("Shot2") };
            shots[1].SetActive(false);
            shots[2].SetActive(false);
            OpeningSceneManager scene = null;
            Harness.Story(() =>
            {
                GameObject go = Obj("Opening");
                SmartUtilities smart = go.AddComponent<SmartUtilities>();
                smart.dialogue = smart.splashImage = smart.eventCallBack = true;
                Deactivation(go, shots);
                Lerp(go, shots[0], shots[1]);
                Events(go, Harness.Find("LevelManager").GetComponent<OpeningManager>().SceneChange);
                scene = go.AddComponent<OpeningSceneManager>();
                scene.camTarget01 = Obj("CamTarget1").transform;
                scene.camTarget01.position = new Vector3(30, 0, -10);
                scene.camTarget02 = Obj("CamTarget2").transform;
                scene.camTarget02.position = new Vector3(60, 0, -10);
                scene.kyle01 = Obj("Kyle01", shots[0].transform);
                scene.kyle01Rig = Obj("Kyle01Rig", scene.kyle01.transform);
                scene.kyle02 = Obj("Kyle02", shots[1].transform);
                scene.kyle02Rig = Obj("Kyle02Rig", scene.kyle02.transform);
                scene.max = Obj("Max", shots[1].transform);
                foreach (GameObject a in new[] { scene.kyle01Rig, scene.kyle02Rig, scene.max })
                    a.AddComponent<Animator>();
            });

            Harness.Wait(7);
            Assert.InRange(scene.kyle01.transform.position.x, 6.9f, 7.1f);
            Harness.Wait(11.1f);
            Assert.Equal("We have to keep going.", Line);
            Assert.True(GameManager.instance.dialogueActive);
            ReadDialogue();
            Harness.Wait(3.6f);
            Assert.Equal(new Vector3(30, 0, -10), Camera.main.transform.position);
            Assert.False(shots[0].activeSelf);
            Assert.True(shots[1].activeSelf);
            Assert.True(scene.max.GetComponent<Animator>().GetBool("walk"));
            Harness.Wait(3);
            Assert.Equal("Did you hear that?", Line);
            Harness.Wait(9.6f);
            Assert.Equal(new Vector3(60, 0, -10), Camera.main.transform.position);
            Assert.True(shots[2].activeSelf);
            Assert.Equal("Where am I?", Line);
            Assert.Equal("Kyle", Harness.Find("Name").GetComponent<Text>().text);
            ReadDialogue();
            Assert.Equal(new[] { 2, 15, 3 }, Harness.ScenesWithin(8));
            Assert.Contains(3, GameManager.instance.scenesUnlocked);
        }
    
        /// <summary>The hospital's story: the opening pan revealing the room, the sonogram (Info 1918) and the gel.</summary>
        static GameObject Hospital()
        {
            GameObject room = Obj("Room");
            room.SetActive(false);
            Harness.Story(() =>
            {
                GameObject go = Obj("OpeningCamera");
                SmartUtilities smart = Smart(go);
                smart.splashImage = smart.eventCallBack = true;
                Deactivation(go, room);
                Events(go, () => Harness.Find("LevelManager").GetComponent<SmartUtilities>().MasterInitiateDialogue(0));
                OpeningCameraControl cam = go.AddComponent<OpeningCameraControl>();
                cam.camTarget = Obj("PanTarget").transform;
                cam.camTarget.position = new Vector3(-11, -17.7f, -10);
                go.AddComponent<SmartSave>().triggerEvents = new[] { Restore(CheckPoints.HSPOpeningDone, cam.OpeningSceneIsDone, () => smart.MasterActivateObject(0)) };

                SonogramControl sonogram = null;
                GameObject sono = Tappable("Sonogram", () => sonogram.ItemPickup());
                Smart(sono).cameraActions = Smart(sono).dialogue = true;
                sono.AddComponent<Animator>();
                Pickup(sono, 10, CheckPoints.HSPYearPickedup);
                sonogram = sono.AddComponent<SonogramControl>();
                Item("GelTube", 8, CheckPoints.HSPGelPickedup);
            });
            return room;
        }

        // J24: the pan saves HSPOpeningDone, the sonogram gives Info 1918, the gel is taken, then babyroom 1.
        [Fact]
        public void TheHospitalPickupsLeadToTheBabyroom()
        {
            Harness.Level(3);
            GameObject room = Hospital();
            Harness.Send("OpeningCamera", "StartCameraMove");
            Harness.Wait(2.6f);
            Assert.Equal(new Vector3(-11, -17.7f, -10), Camera.main.transform.position);
            Assert.False(Saved(CheckPoints.HSPOpeningDone));
            Harness.Wait(5);
            Assert.True(Saved(CheckPoints.HSPOpeningDone));
            Assert.True(room.activeSelf);
            Assert.False(Harness.Find("OpeningCamera").activeSelf);
            Assert.Equal((Color)new Color32(128, 120, 120, 255), Camera.main.backgroundColor);
            Assert.Equal("Where am I?", Line);
            Assert.Equal("Doctor", Harness.Find("Name").GetComponent<Text>().text);
            ReadDialogue();

            Assert.True(Harness.Tap("Sonogram"));
            Assert.True(Harness.Find("Sonogram").GetComponent<Animator>().GetBool("startGlitch"));
            Assert.True(Camera.main.GetComponent<Cam_ShakeFlash>().shake);
            Harness.Wait(2);
            Assert.Equal("We have to keep going.", Line);
            ReadDialogue();
            Assert.Equal("10:0", Items);
            Assert.True(Saved(CheckPoints.HSPYearPickedup));
            Harness.Wait(1);
            Assert.False(Harness.Find("Sonogram").activeSelf);

            Assert.True(Harness.Tap("GelTube"));
            Assert.Equal("10:0 8:1", Items);
            Assert.True(Saved(CheckPoints.SceneChange));
            Harness.Wait(2.1f);
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            Assert.Equal(new[] { 3, 15, 4 }, Harness.ScenesWithin(6));
            Assert.Equal("Info 1918", Harness.Find("Slot0").GetComponentInChildren<Text>().text);
        }

        [Fact]
        public void TheHospitalRestoresItsOpeningAndTakesThePickupsInEitherOrder()
        {
            Harness.Level(3);
            GameManager.instance.checkPoints.Add(CheckPoints.HSPOpeningDone.ToString());
            GameManager.instance.checkPoints.Add(CheckPoints.HSPGelPickedup.ToString());
            GameObject room = Hospital();
            Engine.Step();
            Assert.True(room.activeSelf);
            Assert.False(Harness.Find("OpeningCamera").activeSelf);
            Assert.Equal((Color)new Color32(128, 120, 120, 255), Camera.main.backgroundColor);
            Assert.False(Harness.Find("GelTube").activeSelf);

            Assert.True(Harness.Tap("Sonogram"));
            Harness.Wait(2);
            ReadDialogue();
            Assert.Equal("10:0", Items);
            Harness.Wait(2.1f);
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            Assert.Equal(new[] { 3, 15, 4 }, Harness.ScenesWithin(6));
        }
    
        /// <summary>Kyle, who enters the portal, and the 2017 wall that opens it with "Info 1918".</summary>
        static GameObject Portal(UnityAction sceneChange)
        {
            KyleControl kyle = null;
            Year2017Control wall = null;
            GameObject k = Obj("Kyle");
            SmartUtilities smart = Smart(k);
            smart.particle = smart.dialogue = smart.eventCallBack = true;
            k.AddComponent<Animator>();
            GameObject fx = Obj("PortalFx");
            fx.AddComponent<ParticleSystem>();
            k.AddComponent<Initiator_Particles>().particle = new[] { fx };
            kyle = k.AddComponent<KyleControl>();
            kyle.longArm = Obj("LongArm");
            kyle.shortArm = Obj("ShortArm");
            kyle.spinSpeedLong = 90;
            Lerp(k, kyle.longArm, kyle.shortArm, Obj("Clock"));
            Events(k, sceneChange, delegate { });

            GameObject w = Tappable("Wall2017", () => wall.UseItemYear1918());
            w.AddComponent<Collider2D>();
            Smart(w).cameraActions = Smart(w).dialogue = Smart(w).eventCallBack = true;
            Use(w, (10, CheckPoints.BBRYearChanged));
            Events(w, kyle.EnterPortal);
            wall = w.AddComponent<Year2017Control>();
            wall.portal = Obj("Portal");
            wall.portal.AddComponent<Animator>();
            return k;
        }

        /// <summary>Babyroom 1: Anna, the dog chew, Max with the bird toy, the crib, the wall and Kyle.</summary>
        static void Babyroom1()
        {
            Harness.Story(() =>
            {
                AnnaControl anna = null;
                MaxBirdControl bird = null;
                CribControl crib = null;
                Initiator_ItemPickup chew = null;
                GameObject kyle = Portal(Harness.Find("LevelManager").GetComponent<Babyroom01Manager>().SceneChange);

                GameObject d = Tappable("DogChew", () => chew.PickupTheItem());
                d.AddComponent<Rigidbody2D>().isKinematic = true;
                d.AddComponent<Collider2D>().enabled = false;
                chew = Pickup(d, 4, CheckPoints.BBRDogChewIPickedup, d);
                Deactivation(d, Obj("ChewShadow"));
                Harness.Find("ChewShadow").SetActive(false);
                DogChewControl dogChew = d.AddComponent<DogChewControl>();

                GameObject m = Tappable("Max", () => bird.PickupBirdToyInMaxMouth());
                Smart(m).dialogue = true;
                Pickup(m, 1, CheckPoints.BBRMaxBirdPickedup);
                Use(m, (4, CheckPoints.SelectCheckpoint));
                Deactivation(m, Obj("MaxChewing"));
                Harness.Find("MaxChewing").SetActive(false);
                bird = m.AddComponent<MaxBirdControl>();
                MaxControl max = m.AddComponent<MaxControl>();

                GameObject a = Tappable("Anna", () => anna.MoveAna());
                Smart(a).dialogue = Smart(a).eventCallBack = true;
                a.AddComponent<SmartSave>();
                a.AddComponent<Animator>();
                Events(a, dogChew.ActivateDogChew, max.MaxDialogue);
                anna = a.AddComponent<AnnaControl>();

                GameObject c = Tappable("Crib", () => crib.FixBirdToy());
                c.AddComponent<Collider2D>();
                Smart(c).dialogue = Smart(c).eventCallBack = true;
                Use(c, (8, CheckPoints.BBRGelApplied), (1, CheckPoints.BBRBirdToyFixed));
                Deactivation(c, Obj("GelOn"), Obj("ToyOn"));
                Harness.Find("GelOn").SetActive(false);
                Harness.Find("ToyOn").SetActive(false);
                Events(c, () => { kyle.GetComponent<KyleControl>().FaceWall(); Harness.Find("Wall2017").GetComponent<Year2017Control>().TimeForWallShift(); });
                crib = c.AddComponent<CribControl>();
            });
        }

        // J25: babyroom 1 from the first dialogue through Anna, the chew, the toy, the crib and the portal to the arrival.
        [Fact]
        public void TheBabyroomPuzzleSendsKyleThroughThePortal()
        {
            Harness.Level(4);
            Babyroom1();
            Harness.Send("DialogueManager", "DisplayDialogue", 0);
            ReadDialogue();
            Assert.True(Saved(CheckPoints.FirstDialogueDone));
            Assert.True(Harness.Tap("Anna"));
            Assert.True(Saved(CheckPoints.BBRAnnaIsTapped));
            Assert.Equal("We have to keep going.", Line);
            ReadDialogue();
            Harness.Wait(4);
            Assert.False(Harness.Find("DogChew").GetComponent<Rigidbody2D>().isKinematic);
            Harness.Wait(6);
            Assert.True(Saved(CheckPoints.BBRAnnaIsGone));
            Assert.False(Harness.Find("Anna").activeSelf);
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            Assert.True(Harness.Find("ChewShadow").activeSelf);

            Assert.True(Harness.Tap("DogChew"));
            Assert.Equal("8:0 10:1 4:2", Items);
            Assert.True(Harness.Tap("Slot2"));
            Assert.True(Harness.Tap("Max"));
            Assert.Equal("8:0 10:1 1:3", Items);
            Assert.True(Saved(CheckPoints.BBRMaxBirdPickedup));
            Assert.True(Harness.Find("MaxChewing").activeSelf);
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("Slot0"));
            Assert.True(Harness.Tap("Crib"));
            Assert.True(Saved(CheckPoints.BBRGelApplied));
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("Slot3"));
            Assert.True(Harness.Tap("Crib"));
            Assert.True(Saved(CheckPoints.BBRBirdToyFixed));
            Assert.True(Harness.Find("ToyOn").activeSelf);
            Assert.True(Harness.Find("Kyle").GetComponent<Animator>().GetBool("faceWall"));
            Assert.True(Harness.Find("Portal").GetComponent<Animator>().GetBool("activate"));
            Harness.Wait(1);
            Assert.Equal("Look over there.", Line);
            ReadDialogue();
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("Slot1"));
            Assert.True(Harness.Tap("Wall2017"));
            Assert.True(Saved(CheckPoints.BBRYearChanged));
            Assert.Equal("", Items);
            Assert.True(Harness.Find("PortalFx").GetComponent<ParticleSystem>().isPlaying);
            Harness.Wait(1);
            Assert.Equal("Let's go.", Line);
            ReadDialogue();
            Assert.True(Harness.Find("Kyle").GetComponent<Animator>().GetBool("enterPortal"));
            Harness.Wait(5);
            Assert.True(Harness.Find("Kyle").GetComponent<KyleControl>().spin);
            Assert.Equal("Where am I?", Line);
            ReadDialogue();
            Assert.Equal(new[] { 4, 15, 5 }, Harness.ScenesWithin(6));
        }
    
        [Fact]
        public void TheBabyroomRefusesTheWrongItemsAndRestoresItsEndStates()
        {
            Harness.Level(4);
            Babyroom1();
            Engine.Step();
            Assert.True(Harness.Tap("Anna"));
            Assert.False(Saved(CheckPoints.BBRAnnaIsTapped));
            Assert.True(Harness.Tap("Crib"));
            Assert.Equal("It is quiet here.", Line);
            ReadDialogue();
            Harness.Find("Inventory").GetComponent<Inventory>().AddItem(Play.GameData.Items.Items[1]);
            Assert.True(Harness.Tap("Slot2"));
            Assert.True(Harness.Tap("Crib"));
            Assert.True(GameManager.instance.dialogueActive);
            ReadDialogue();
            Assert.True(Harness.Tap("Slot0"));
            Assert.True(Harness.Tap("Max"));
            Assert.Equal("8:0 10:1 1:2", Items);
            Assert.False(Harness.Find("MaxChewing").activeSelf);
            Assert.True(Harness.Tap("Crib"));
            Assert.True(Harness.Find("GelOn").activeSelf);
            Assert.True(Harness.Tap("Crib"));
            Assert.False(GameManager.instance.dialogueActive);

            Harness.Send("Max", "BirdPickedup");
            Assert.True(Harness.Find("MaxChewing").activeSelf);
            Assert.False(Harness.Find("Max").activeSelf);
            Harness.Send("Crib", "BirdIsFixedHelper");
            Assert.True(Harness.Find("ToyOn").activeSelf);
            Assert.False(Harness.Find("Crib").GetComponent<Collider2D>().enabled);
            Assert.True(Harness.Find("Portal").GetComponent<Animator>().GetBool("activate"));
            Assert.Equal("10:1 1:2", Items);
        }
    
        // J25: babyroom 2: the chew drops, Kyle leaves the portal to be with Max, then enters it for battlefield 2.
        [Fact]
        public void TheSecondBabyroomLeadsToTheSecondBattlefield()
        {
            Harness.Level(10);
            DogChewDropControl drop = null;
            Harness.Story(() =>
            {
                Portal(Harness.Find("LevelManager").GetComponent<Babyroom02Manager>().SceneChange);
                GameObject m = Obj("Max");
                Smart(m).dialogue = true;
                Deactivation(m, Obj("MaxAlone"));
                Lerp(m, Harness.Find("MaxAlone"), Obj("MaxWithKyle"));
                MaxControl max = m.AddComponent<MaxControl>();
                GameObject d = Obj("ChewDrop");
                d.AddComponent<Rigidbody2D>();
                Smart(d).eventCallBack = true;
                Events(d, () => { Harness.Find("Wall2017").GetComponent<Year2017Control>().LeavePortalHelper(); max.BeWithKyle(); });
                drop = d.AddComponent<DogChewDropControl>();
                drop.jikyle = Obj("Jikyle");
                drop.lex = Obj("Lex");
            });
            Harness.Send("DialogueManager", "DisplayDialogue", 0);
            ReadDialogue();
            Assert.True(Saved(CheckPoints.FirstDialogueDone));
            Harness.Wait(1);
            Assert.False(drop.GetComponent<Rigidbody2D>().isKinematic);
            Assert.InRange(drop.lex.transform.position.x, 1.5f, 1.8f);
            Harness.Wait(6.5f);
            Assert.True(Harness.Find("Portal").GetComponent<Animator>().GetBool("leavePortal"));
            Assert.Equal(0f, Alpha("MaxAlone"));
            Assert.Equal(1f, Alpha("MaxWithKyle"));
            Harness.Send("Max", "WithKyleSegment");
            Assert.False(Harness.Find("MaxAlone").activeSelf);
            Harness.Send("Max", "MaxDialogue");
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            Harness.Send("Kyle", "EnterPortal");
            Harness.Wait(1);
            Assert.Equal("Let's go.", Line);
            ReadDialogue();
            Harness.Wait(5);
            ReadDialogue();
            Assert.Equal(new[] { 10, 15, 11 }, Harness.ScenesWithin(5));
        }
    
        static ArrivalTextControl Arrival()
        {
            ArrivalTextControl arrival = null;
            Harness.Story(() =>
            {
                GameObject go = Tappable("ArrivalTexts", () => arrival.ClickForTextChange());
                Smart(go).cameraActions = Smart(go).playAudio = Smart(go).eventCallBack = true;
                go.AddComponent<Initiator_Audio>().systemAudioClips = new[] { Play.GameData.Clip("typewriter") };
                Events(go, Harness.Find("LevelManager").GetComponent<ArrivalManager>().SceneChange);
                arrival = go.AddComponent<ArrivalTextControl>();
                arrival.arrivalTexts = Enumerable.Range(0, 5).Select(i => new GameObject("Page" + i, typeof(RectTransform)).AddComponent<Text>()).ToArray();
            });
            return arrival;
        }

        // J26: each tap moves the narrative on once its page is shown; the last one leads to the forest.
        [Fact]
        public void TapsTurnTheArrivalPagesOnToTheForest()
        {
            Harness.Level(5);
            ArrivalTextControl arrival = Arrival();
            Harness.Wait(5.1f);
            Assert.Equal(1f, arrival.arrivalTexts[1].canvasRenderer.GetAlpha());
            Assert.Equal(new Vector2(805, 350), arrival.arrivalTexts[3].GetComponent<RectTransform>().sizeDelta);
            for (int page = 2; page < 5; page++)
            {
                Assert.True(Harness.Tap("ArrivalTexts"));
                Harness.Wait(4);
                Assert.Equal(1f, arrival.arrivalTexts[page].canvasRenderer.GetAlpha());
                Assert.Equal(0f, arrival.arrivalTexts[page - 1].canvasRenderer.GetAlpha());
            }
            Assert.Equal("typewriter", AudioPlayer.instance.sfxSource1.clip.name);
            Assert.True(Harness.Tap("ArrivalTexts"));
            Assert.Equal(new[] { 5, 15, 6 }, Harness.ScenesWithin(6));
        }

        [Fact]
        public void TheArrivalPagesMoveOnByTimerInTheSavedLanguagesLayout()
        {
            Harness.Level(5);
            GameManager.instance.systemInfo["language"] = 1;
            ArrivalTextControl arrival = Arrival();
            Assert.True(Harness.Tap("ArrivalTexts"));
            Harness.Wait(5);
            Assert.Equal(1f, arrival.arrivalTexts[0].canvasRenderer.GetAlpha());
            Assert.Equal(new Vector2(600, 350), arrival.arrivalTexts[3].GetComponent<RectTransform>().sizeDelta);
            Harness.Wait(19);
            Assert.Equal(1f, arrival.arrivalTexts[3].canvasRenderer.GetAlpha());
            Assert.Contains(6, Harness.ScenesWithin(17));
        }
    
        /// <summary>The forest: the tree with birds and acorns, twigs, leaves, the match spot, the deer, the rocks and the bar.</summary>
        static void Forest()
        {
            Harness.Story(() =>
            {
                GameObject level = Harness.Find("LevelManager");
                GameObject first = Obj("FirstDialogue");
                Smart(first).dialogue = true;
                first.AddComponent<FirstForestDialogue>();
                Harness.Find("Player").AddComponent<Collider2D>();
                Obj("FlyingBird").AddComponent<FlyingBirdControl>().moveSpeed = 1;
                Obj("ForestAudio").AddComponent<AudioControl_Forest>().audioClips = new[] { Play.GameData.Clip("forest"), Play.GameData.Clip("raven") };

                AcornsControl acorns = null;
                GameObject tree = Tappable("Tree", () => acorns.PickupTheItem());
                AcornsControlHelper helper = tree.AddComponent<AcornsControlHelper>();
                helper.birds = Enumerable.Range(0, 4).Select(i => Obj("Bird" + i)).ToArray();
                foreach (GameObject bird in helper.birds)
                    bird.AddComponent<Animator>();
                helper.acorns = new[] { Obj("Acorn") };
                helper.acorns[0].AddComponent<Rigidbody2D>();
                helper.acorns[0].AddComponent<SpriteRenderer>();
                Pickup(tree, 0, CheckPoints.FSTAcornsPickedup, helper.acorns);
                acorns = tree.AddComponent<AcornsControl>();
                Item("Twigs", 13, CheckPoints.FSTWoodSticksPickedup);
                Item("Leaves", 5, CheckPoints.FSTDryLeavesPickedup);

                GameObject deer = Obj("Deer");
                GameObject deer2 = Harness.Find("Deer1");
                foreach (GameObject d in new[] { deer, deer2 })
                {
                    Smart(d).playAnimation = Smart(d).moveTranslate = true;
                    d.AddComponent<Animator>();
                    d.AddComponent<Initiator_MoveTranslate>();
                }
                MatchControl match = null;
                GameObject spot = Tappable("MatchSpot", () => match.PickupMatchbox());
                Smart(spot).dialogue = Smart(spot).eventCallBack = true;
                Use(spot, (0, CheckPoints.SelectCheckpoint));
                Pickup(spot, 17, CheckPoints.FSTMatchBoxPickedup);
                Events(spot, deer.AddComponent<DeerControl>().StartRunning);
                match = spot.AddComponent<MatchControl>();

                deer2.AddComponent<SmartSave>();
                Deer2Control returning = deer2.AddComponent<Deer2Control>();
                level.GetComponent<Initiator_EventCallBack>().eventCallBacks[0].AddListener(returning.ReturnToScene);
                HandGrenadeControl grenade = null;
                returning.handGrenade = Tappable("Grenade", () => grenade.PickupHandGrenade());
                returning.handGrenade.transform.parent = deer2.transform;
                deer2.transform.position = new Vector3(-30, 0, 0);
                returning.handGrenade.AddComponent<Rigidbody2D>().isKinematic = true;
                returning.handGrenade.AddComponent<Collider2D>().enabled = false;
                Smart(returning.handGrenade).dialogue = true;
                Pickup(returning.handGrenade, 6, CheckPoints.FSTGrenadePickedup, returning.handGrenade);
                grenade = returning.handGrenade.AddComponent<HandGrenadeControl>();

                RocksControl rocks = null;
                GameObject r = Tappable("Rocks", () => rocks.UseGrenadeItem());
                r.AddComponent<Collider2D>();
                Smart(r).cameraActions = Smart(r).playAudio = Smart(r).particle = true;
                r.AddComponent<Initiator_Audio>().systemAudioClips = new[] { Play.GameData.Clip("blast") };
                r.AddComponent<Initiator_Particles>().particle = new[] { Obj("Blast"), Obj("Smoke") };
                foreach (GameObject fx in r.GetComponent<Initiator_Particles>().particle)
                    fx.AddComponent<ParticleSystem>();
                Use(r, (6, CheckPoints.FSTRockExploded));
                Deactivation(r, Enumerable.Range(0, 9).Select(i => Obj("Rock" + i)).ToArray());
                rocks = r.AddComponent<RocksControl>();
                MetalBarControl bar = null;
                rocks.metalBar = Tappable("MetalBar", () => bar.PickupMetalBar());
                rocks.metalBar.AddComponent<Rigidbody2D>().isKinematic = true;
                Pickup(rocks.metalBar, 14, CheckPoints.FSTMetalBarPickedup, rocks.metalBar);
                Smart(rocks.metalBar).eventCallBack = true;
                Events(rocks.metalBar, level.GetComponent<ForestManager>().SceneChange);
                bar = rocks.metalBar.AddComponent<MetalBarControl>();
            });
        }

        // J27: acorns for the matchbox, the deer bring the grenade, the grenade frees the metal bar, then advance.
        [Fact]
        public void TheForestPuzzleEndsWithTheMetalBar()
        {
            Harness.Level(6);
            Forest();
            Harness.Wait(1.1f);
            Assert.Equal("Where am I?", Line);
            ReadDialogue();
            Engine.SendMessage(Harness.Find("Tree"), "OnTriggerEnter2D", Harness.Find("Player").GetComponent<Collider2D>());
            Assert.True(Harness.Find("Bird3").GetComponent<Animator>().GetBool("flyAway"));
            Assert.False(Harness.Find("Acorn").GetComponent<Rigidbody2D>().isKinematic);
            Assert.True(Harness.Tap("Tree"));
            Assert.True(Harness.Tap("Twigs"));
            Assert.True(Harness.Tap("Leaves"));
            Assert.Equal("0:0 13:1 5:2", Items);
            Assert.True(Harness.Tap("Slot0"));
            Assert.True(Harness.Tap("MatchSpot"));
            Assert.Equal("13:1 5:2 17:3", Items);
            Assert.True(Saved(CheckPoints.FSTMatchBoxPickedup));
            Assert.True(Harness.Find("Deer").GetComponent<Animator>().GetBool("deerRun"));
            Assert.True(Harness.Find("Deer1").activeSelf);
            Assert.Equal("Did you hear that?", Line);
            ReadDialogue();
            Harness.Wait(7.8f);
            Assert.True(Saved(CheckPoints.FSTGrenadeDropped));
            Assert.Null(Harness.Find("Grenade").transform.parent);
            Assert.True(Harness.Tap("Grenade"));
            Assert.Equal("6:0 13:1 5:2 17:3", Items);
            Assert.Equal("We have to keep going.", Line);
            ReadDialogue();
            Assert.True(Harness.Tap("Slot0"));
            Assert.True(Harness.Tap("Rocks"));
            Assert.True(Saved(CheckPoints.FSTRockExploded));
            Assert.False(Harness.Find("Rock0").activeSelf);
            Assert.True(Harness.Find("Rock3").activeSelf);
            Harness.Wait(0.8f);
            Assert.False(Harness.Find("MetalBar").GetComponent<Rigidbody2D>().isKinematic);
            Assert.Equal("raven", AudioPlayer.instance.sfxSource2.clip.name);
            Assert.True(Harness.Find("FlyingBird").transform.position.x > 5);
            Assert.True(Harness.Tap("MetalBar"));
            Assert.Equal("14:0 13:1 5:2 17:3", Items);
            Assert.Equal(new[] { 6, 15, 7 }, Harness.ScenesWithin(5));
        }
    }
}
