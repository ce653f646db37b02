using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StoryTests3
    {
        static string[] seen;
        static readonly FieldInfo UnitID = typeof(DialogueManager).GetField("dialogueListID", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>A story object as a scene holds it: its SmartUtilities boxes, objects to switch and fade,
        /// particle systems, event callbacks ("Object.Method") and a SmartSave.</summary>
        static GameObject Make(string name, int objects, int particles, params string[] events)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Animator>();
            go.AddComponent<Collider2D>();
            go.AddComponent<Rigidbody2D>();
            SmartUtilities s = go.AddComponent<SmartUtilities>();
            s.dialogue = s.cameraActions = s.playAnimation = s.timeScale = s.splashImage = true;
            s.objectDeactivation = s.spriteLerp = s.particle = s.eventCallBack = s.moveRigidBody = s.playAudio = s.itemUse = true;
            GameObject[] parts = Parts(go, "", objects);
            foreach (GameObject part in parts)
                part.AddComponent<SpriteRenderer>();
            go.AddComponent<Initiator_ObjectDeactivation>().go = parts;
            go.AddComponent<Initiator_SpriteLerp>().objectsToLerp = parts.Select(o => new Initiator_SpriteLerp.ObjectsToLerp { obj = o }).ToArray();
            GameObject[] systems = Parts(go, "P", particles);
            foreach (GameObject system in systems)
                system.AddComponent<ParticleSystem>();
            go.AddComponent<Initiator_Particles>().particle = systems;
            go.AddComponent<Initiator_EventCallBack>().eventCallBacks = events.Select(Call).ToArray();
            go.AddComponent<Initiator_MoveRigidbody>();
            go.AddComponent<Initiator_Audio>().systemAudioClips = new[] { new AudioClip { name = name + " clip" } };
            go.AddComponent<SmartSave>();
            return go;
        }

        static GameObject[] Parts(GameObject go, string infix, int count)
        {
            return Enumerable.Range(0, count).Select(i => Child(go.name + infix + i, go)).ToArray();
        }

        static GameObject Child(string name, GameObject parent, string tag = null)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent?.transform;
            if (tag != null)
                go.tag = tag;
            return go;
        }

        /// <summary>An inspector event calling "Object.Method"; an empty string calls nothing.</summary>
        static UnityEvent Call(string call)
        {
            UnityEvent e = new UnityEvent();
            string[] p = call.Split('.');
            if (call != "")
                e.AddListener(() => Engine.SendMessage(Engine.Find(p[0]), p[1]));
            return e;
        }

        /// <summary>SmartSave's restore events, in the inspector's order.</summary>
        static void Restores(GameObject go, params (CheckPoints, string)[] events)
        {
            go.GetComponent<SmartSave>().triggerEvents = events.Select(e => new SmartSave.TriggerEvents { triggerCheckpoint = e.Item1, EventToTrigger = Call(e.Item2) }).ToArray();
        }

        /// <summary>Initiator_ItemUse with its items (ItemList index, checkpoint), and the tap calling "Object.Method".</summary>
        static void Uses(GameObject go, string tap, params (int, CheckPoints)[] items)
        {
            Initiator_ItemUse use = go.AddComponent<Initiator_ItemUse>();
            use.itemUseParticles = Child("UseParticles", null).AddComponent<ParticleSystem>();
            use.itemsToBeUsed = items.Select(i => new Initiator_ItemUse.ItemsToUse { itemToBeUsed = Play.GameData.Items.Items[i.Item1], checkpointToSave = i.Item2 }).ToArray();
            EventTrigger.Entry click = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            click.callback = Call(tap);
            go.AddComponent<EventTrigger>().triggers.Add(click);
        }

        /// <summary>Selects inventory slot N (or none) and sends the object's click method.</summary>
        static void Use(int slot, string target, string method)
        {
            if (slot >= 0)
                Assert.True(Harness.Tap("Slot" + slot));
            Harness.Send(target, method);
            Harness.Wait(0.6f);
        }

        /// <summary>Runs the frames, tapping through open dialogues; returns the dialogue units shown since the last call.</summary>
        static List<int> Shown(float seconds)
        {
            List<int> shown = new List<int>();
            DialogueManager dm = GameObject.FindWithTag("DialogueManager").GetComponent<DialogueManager>();
            for (int i = 0; i <= (int)(seconds / Engine.FrameStep) && dm != null; i++)
            {
                if (dm.dialogueLines != seen && dm.dialogueLines.Length > 0)
                    shown.Add((int)UnitID.GetValue(dm));
                seen = dm.dialogueLines;
                if (dm.cursorActive)
                    Play.Program.Tap("DialogueBg");
                Engine.Step();
            }
            return shown;
        }

        static bool Saved(CheckPoints checkpoint)
        {
            return GameManager.instance.checkPoints.Contains(checkpoint.ToString());
        }

        // J32: cigar, then matches, the talks, the last part and the soul, then chapter 13.
        [Fact]
        public void ReconcileRunsFromTheCigarToThePark()
        {
            Harness.Level(12);
            Harness.Story(Reconcile);
            Harness.Wait(1);
            Assert.True(Harness.Find("Gournaomi").transform.position.x < -0.5f);
            Assert.True(Harness.Tap("Slot1"));
            Assert.True(Harness.Tap("Gournaomi"));
            Harness.Wait(0.6f);
            Assert.True(Saved(CheckPoints.RCNCigarGiven));
            Use(0, "Gournaomi", "GiveCigar");
            Assert.True(Saved(CheckPoints.RCNMatchGiven) && Saved(CheckPoints.RCNCigarComplete));
            Assert.Empty(GameManager.instance.inventory);
            Assert.Equal(new[] { 1 }, Shown(6));
            Assert.True(Saved(CheckPoints.RCNLoveCigarDone));
            Use(-1, "Gournaomi", "GiveCigar");
            Assert.Equal(new[] { 2 }, Shown(8));
            Assert.True(Saved(CheckPoints.RCNAreYouThereDone));
            Use(-1, "Gournaomi", "GiveCigar");
            Assert.Equal(new[] { 3, 4, 5, 6 }, Shown(39));
            Assert.True(Saved(CheckPoints.RCNLastPartStarted));
            Assert.False(Harness.Find("NaolamiSoul").activeSelf);
            Assert.Equal(new[] { 12, 15, 13 }, Harness.ScenesWithin(6));
        }

        [Fact]
        public void GournaomiRefusesOtherItemsTurnsAtTheBoundariesAndRestoresTheMatchedCigar()
        {
            Harness.Level(12);
            Harness.Story(Reconcile);
            Use(0, "Gournaomi", "GiveCigar");
            Assert.Equal(new[] { 0 }, Shown(1));
            Assert.Equal(2, GameManager.instance.inventory.Count);
            Use(1, "Gournaomi", "GiveCigar");
            Use(-1, "Gournaomi", "GiveCigar");
            Assert.Equal(new[] { 0 }, Shown(1));
            Assert.False(Saved(CheckPoints.RCNCigarComplete));

            GameObject g = Harness.Find("Gournaomi");
            Engine.SendMessage(g, "OnCollisionEnter2D", new Collision2D(Child("Left", null, "LeftBoundary")));
            float x = g.transform.position.x;
            Harness.Wait(1);
            Assert.Equal(-1, g.transform.localScale.x);
            Assert.Equal(x + 0.6f, g.transform.position.x, 2);
            Engine.SendMessage(g, "OnCollisionEnter2D", new Collision2D(Child("Right", null, "RightBoundary")));
            Harness.Wait(1);
            Assert.Equal(1, g.transform.localScale.x);
            Assert.Equal(x, g.transform.position.x, 2);

            // A reload after the matches and the first talk: the restore puts him there, smoking.
            Harness.Level(12);
            GameManager.instance.checkPoints.AddRange(new[] { "RCNCigarGiven", "RCNMatchGiven", "RCNCigarComplete", "RCNLoveCigarDone" });
            Harness.Story(Reconcile);
            Harness.Wait(1);
            Assert.True(Harness.Find("GournaomiP0").GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(4.4f, Harness.Find("Gournaomi").transform.position.x, 1);
            Use(-1, "Gournaomi", "GiveCigar");
            Assert.Equal(new[] { 2 }, Shown(8));
            Assert.True(Saved(CheckPoints.RCNAreYouThereDone));
        }

        static void Reconcile()
        {
            GameObject g = Make("Gournaomi", 6, 10, "LevelManager.SceneChange");
            Uses(g, "Gournaomi.GiveCigar", (3, CheckPoints.RCNCigarGiven), (12, CheckPoints.RCNMatchGiven));
            Restores(g, (CheckPoints.RCNLastPartStarted, "Gournaomi.LastSegment"), (CheckPoints.RCNCigarComplete, "Gournaomi.CigarIsCompleteSegment"),
                (CheckPoints.RCNCigarGiven, "Gournaomi.CigarIsGivenSegment"), (CheckPoints.SceneStarted, "Gournaomi.StartSegment"));
            GournaomiControl c = g.AddComponent<GournaomiControl>();
            c.gournamiFront = Harness.Find("Gournaomi1");
            c.naolamiSoul = Child("NaolamiSoul", null);
            c.naolamiSoul.AddComponent<Animator>();
        }
    }
}
