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
                smart.dialogue = smart.splashImage = smart.objectDeactivation = smart.spriteLerp = smart.eventCallBack = true;
                go.AddComponent<Initiator_ObjectDeactivation>().go = shots;
                go.AddComponent<Initiator_SpriteLerp>().objectsToLerp = shots.Take(2).Select(s => new Initiator_SpriteLerp.ObjectsToLerp { obj = s }).ToArray();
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

                Initiator_ItemPickup gel = null;
                GameObject tube = Tappable("GelTube", () => gel.PickupTheItem());
                gel = Pickup(tube, 8, CheckPoints.HSPGelPickedup, tube);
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
    }
}
