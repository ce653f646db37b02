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

        static string Line => Harness.Find("DialogueText").GetComponent<Text>().text;

        static bool Saved(CheckPoints checkpoint) => GameManager.instance.checkPoints.Contains(checkpoint.ToString());

        /// <summary>Taps the dialogue on to its last line and waits for the window to close.</summary>
        static void ReadDialogue()
        {
            while (GameManager.instance.dialogueActive && Harness.Tap("DialogueBg")) { }
            for (int i = 0; i < 300 && GameManager.instance.dialogueActive; i++)
                Engine.Step();
            Assert.False(GameManager.instance.dialogueActive);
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
    }
}
