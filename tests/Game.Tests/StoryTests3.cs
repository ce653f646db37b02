/*
 * Drives three late story chapters through Harness and checks the dialogue the player sees, the
 * checkpoints saved and the scenes that load. Each test loads a level and passes a builder
 * (Battlefield2, Reconcile or Park) to Harness.Story. Each builder assembles the chapter's objects
 * from Make, Tap, Restores and the small child helpers. Call turns "Object.Method" strings into
 * UnityEvents that later send the method through Engine, and Shown steps frames while collecting
 * dialogue text. Shown and the static seen field work as a pair across calls. The reload tests add
 * checkpoint names to GameManager before building, then expect the later segment's state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.Harness;

namespace Game.Tests
{
    public class StoryTests3
    {
        /// <summary>
        /// The dialogueLines array Shown last saw. Arrays are compared by reference, so a dialogue
        /// counts as new only when the manager holds a different array. Being static, it carries
        /// over from one Shown call to the next and between tests.
        /// </summary>
        static string[] seen;

        /// <summary>A story object as a scene holds it: its SmartUtilities boxes, objects to switch and fade,
        /// particle systems, event callbacks ("Object.Method") and a SmartSave.</summary>
        static GameObject Make(string name, int objects, int particles, params string[] events)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Animator>();
            go.AddComponent<Collider2D>();
            go.AddComponent<Rigidbody2D>();
            SmartUtilities s = go.AddComponent<SmartUtilities>();
            // Every SmartUtilities box is switched on, so each initiator added below can act.
            s.dialogue = s.cameraActions = s.playAnimation = s.timeScale = s.splashImage = true;
            s.objectDeactivation = s.spriteLerp = s.particle = s.eventCallBack = s.moveRigidBody = s.playAudio = s.itemUse = true;
            // Part children are named after the object plus an index: Make("Delana", 3, 0) gives
            // Delana0, Delana1 and Delana2. The same array feeds both deactivation and sprite
            // lerp.
            GameObject[] parts = Parts(go, "", objects);
            foreach (GameObject part in parts)
                part.AddComponent<SpriteRenderer>();
            go.AddComponent<Initiator_ObjectDeactivation>().go = parts;
            go.AddComponent<Initiator_SpriteLerp>().objectsToLerp = parts.Select(o => new Initiator_SpriteLerp.ObjectsToLerp { obj = o }).ToArray();
            // Particle children get the infix "P", so Make("Gournaomi", 6, 10) creates GournaomiP0
            // through GournaomiP9, which a reload test looks up.
            GameObject[] systems = Parts(go, "P", particles);
            foreach (GameObject system in systems)
                system.AddComponent<ParticleSystem>();
            go.AddComponent<Initiator_Particles>().particle = systems;
            // Each event string becomes one callback, in order. An empty string gives a callback
            // with no listeners, which keeps the later callbacks at their indexes.
            go.AddComponent<Initiator_EventCallBack>().eventCallBacks = events.Select(Call).ToArray();
            go.AddComponent<Initiator_MoveRigidbody>();
            // One audio clip, named after the object, e.g. "Radio clip".
            go.AddComponent<Initiator_Audio>().systemAudioClips = new[] { new AudioClip { name = name + " clip" } };
            go.AddComponent<SmartSave>();
            return go;
        }

        static GameObject[] Parts(GameObject go, string infix, int count)
        {
            // A count of zero gives an empty array, as for KillerBullet.
            return Enumerable.Range(0, count).Select(i => Child(go.name + infix + i, go)).ToArray();
        }

        /// <summary>
        /// A child carrying an Animator and a Collider2D, tagged only when a tag is given.
        /// </summary>
        static GameObject Anim(string name, GameObject parent, string tag = null)
        {
            GameObject go = Child(name, parent, tag);
            go.AddComponent<Animator>();
            go.AddComponent<Collider2D>();
            return go;
        }

        static GameObject Child(string name, GameObject parent, string tag = null)
        {
            GameObject go = new GameObject(name);
            // With a null parent the conditional access yields null, so the object stays at the
            // root.
            go.transform.parent = parent?.transform;
            if (tag != null)
                go.tag = tag;
            return go;
        }

        /// <summary>An inspector event calling each "Object.Method" listed.</summary>
        static UnityEvent Call(string call)
        {
            UnityEvent e = new UnityEvent();
            // Splitting on spaces drops empty entries, so "" yields an event with no listeners.
            // Each remaining token is split at '.' into an object name p[0] and a method p[1].
            // "Delana.DelanaIsDead Radio.DropRadio" gives two listeners.
            foreach (string[] p in call.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split('.')))
                e.AddListener(() => Engine.SendMessage(Engine.Find(p[0]), p[1]));
            return e;
        }

        /// <summary>SmartSave's restore events, in the inspector's order: "Checkpoint Object.Method ...".</summary>
        static void Restores(GameObject go, params string[] events)
        {
            // The first token must be a CheckPoints member name, or Enum.Parse throws. The text
            // from the first space onward goes to Call, whose split drops the leading space.
            // "BFD02DelanaDead Delana.DelanaIsDead" pairs that checkpoint with DelanaIsDead on
            // Delana. The new array replaces any earlier triggerEvents.
            go.GetComponent<SmartSave>().triggerEvents = events.Select(e => new SmartSave.TriggerEvents
                { triggerCheckpoint = System.Enum.Parse<CheckPoints>(e.Split(' ')[0]), EventToTrigger = Call(e.Substring(e.IndexOf(' '))) }).ToArray();
        }

        /// <summary>The tap calling "Object.Method", and Initiator_ItemUse with its items (ItemList index, checkpoint).</summary>
        static void Tap(GameObject go, string tap, params (int, CheckPoints)[] items)
        {
            // A pointer click on the object invokes the tap's callback.
            go.AddComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerClick, callback = Call(tap) });
            // Without items no Initiator_ItemUse is added, so the tap alone drives the object.
            if (items.Length == 0)
                return;
            Initiator_ItemUse use = go.AddComponent<Initiator_ItemUse>();
            // The use particles sit on their own root object.
            use.itemUseParticles = Child("UseParticles", null).AddComponent<ParticleSystem>();
            // Item1 indexes Play.GameData.Items.Items and Item2 is the checkpoint saved on use.
            // For example, (7, BFD02RadioWorked) makes item 7 the radio's item.
            use.itemsToBeUsed = items.Select(i => new Initiator_ItemUse.ItemsToUse { itemToBeUsed = Play.GameData.Items.Items[i.Item1], checkpointToSave = i.Item2 }).ToArray();
        }

        /// <summary>Selects inventory slot N (or none) and sends the object's click method.</summary>
        static void Use(int slot, string target, string method)
        {
            // A negative slot skips the inventory tap. Otherwise the tap must succeed.
            if (slot >= 0)
                Assert.True(Harness.Tap("Slot" + slot));
            Harness.Send(target, method);
            // Each use is followed by 0.6 seconds of frames.
            Harness.Wait(0.6f);
        }

        /// <summary>Runs the frames, tapping through open dialogues; returns the first lines shown since the last call.</summary>
        static string Shown(float seconds)
        {
            string shown = "";
            DialogueManager dm = GameObject.FindWithTag("DialogueManager").GetComponent<DialogueManager>();
            Text line = Harness.Find("DialogueText").GetComponent<Text>();
            // The loop runs (int)(seconds / Engine.FrameStep) + 1 frames. With a FrameStep of
            // 0.02, Shown(7) runs 351 frames. Unity's == treats a destroyed manager as null, so
            // the loop also ends if the manager goes away.
            for (int i = 0; i <= (int)(seconds / Engine.FrameStep) && dm != null; i++)
            {
                // Text is appended only on the first frame a new, non-empty lines array appears. A
                // dialogue with several lines therefore contributes only its first.
                if (dm.dialogueLines != seen && dm.dialogueLines.Length > 0)
                    shown += " " + line.text;
                seen = dm.dialogueLines;
                // An open cursor means the dialogue waits for input, so the background is tapped
                // to advance it.
                if (dm.cursorActive)
                    Play.Program.Tap("DialogueBg");
                Engine.Step();
            }
            // Trim removes the leading space of the first appended line.
            return shown.Trim();
        }

        // The radio, tank 3 and the mortar, Gournami's and Jikyle's final acts, the aircraft, then chapter 12.
        [Fact]
        public void Battlefield2RunsFromTheRadioToTheReconcile()
        {
            Harness.Level(11);
            Harness.Story(Battlefield2);
            Assert.Equal("The radio is dead.", Shown(7));
            Assert.True(Saved("BFD02RadioNotWorking"));
            // Selecting Slot2 before tapping the radio uses that slot's item on it.
            Assert.True(Harness.Tap("Slot2") && Harness.Tap("Radio"));
            Assert.True(Saved("BFD02RadioWorked"));
            // Item key 7 is the one Tap registers for the radio, and it is consumed by the use.
            Assert.False(GameManager.instance.inventory.ContainsKey(7));
            Animator waves = Harness.Find("RadioWaves").GetComponent<Animator>();
            Assert.Equal("We hear you.", Shown(7));
            Assert.True(Saved("BFD02FinishedUsingRadio") && waves.GetBool("play"));
            Harness.Wait(3);
            Assert.False(waves.GetBool("play"));

            GameObject tank = Harness.Find("Tank3");
            Assert.True(Harness.Tap("Tank3"));
            Assert.True(Saved("BFD02Tank3Activated") && Harness.Find("ThreeSoldiers").activeSelf);
            Harness.Wait(1);
            // Asserts, to one decimal place, that the tank has moved to x = -1 a second after the
            // tap.
            Assert.Equal(-1, tank.transform.position.x, 1);
            // Physics contacts are simulated by sending the handlers directly, here with the
            // EvilBoundary collider built in Battlefield2.
            Engine.SendMessage(tank, "OnTriggerEnter2D", Harness.Find("EvilBoundary").GetComponent<Collider2D>());
            Harness.Wait(1);
            Assert.Equal(tank.transform.position, Harness.Find("Mortar").transform.position);
            Engine.SendMessage(tank, "OnCollisionEnter2D", new Collision2D(Harness.Find("Mortar")));
            Assert.Equal("No, not her!", Shown(20));
            Assert.True(Saved("BFD02DelanaDead") && Harness.Find("Soul").activeSelf && Harness.Find("Delana1").activeSelf);

            Assert.True(Harness.Tap("Gournami"));
            Assert.True(Saved("BFD02FinalActStarted"));
            Assert.Equal("Wait, don't go!", Shown(13));
            // The KillerBullet is driven into Gournami2, which Battlefield2 tags GournamiFinal.
            Engine.SendMessage(Harness.Find("KillerBullet"), "OnTriggerEnter2D", Harness.Find("Gournami2").GetComponent<Collider2D>());
            Harness.Send("Gournami", "WaitForHit");
            Assert.True(Saved("BFD02GournaomiHit"));
            Assert.Equal("Man down. Stay with me. Help him.", Shown(45));
            Assert.True(Saved("BFD02BothDead"));
            Harness.Send("Jikyle", "StartJikyleFinaAct");
            Assert.Equal("A tank is coming.", Shown(9));
            Engine.SendMessage(Harness.Find("LastTank"), "OnTriggerEnter2D", Harness.Find("Mortar2").GetComponent<Collider2D>());
            Harness.Wait(3);
            Assert.True(Harness.Find("LastTank1").activeSelf);
            // "bf2 5" is the last of the six clips built for AudioControl.
            Assert.Equal("bf2 5", AudioPlayer.instance.sfxSource3.clip.name);
            Assert.True(Harness.Find("Plane").transform.position.x < -4);
            Assert.Equal("Planes are coming.", Shown(25));
            // Asserts that within 8 seconds the scenes 11, 15 and 12 load in that order.
            Assert.Equal(new[] { 11, 15, 12 }, Harness.ScenesWithin(8));
        }

        [Fact]
        public void Battlefield2StepsWaitForTheirCheckpointsAndRestoreAfterTheKillerBullet()
        {
            Harness.Level(11);
            Harness.Story(Battlefield2);
            // All three taps come before their checkpoints are saved. The assertions below show
            // that none of the steps ran, and that the tank stayed at x = 0.
            Harness.Wait(0.1f);
            Assert.True(Harness.Tap("Slot2"));
            Assert.True(Harness.Tap("Radio") && Harness.Tap("Tank3") && Harness.Tap("Gournami"));
            Assert.Equal("The radio is dead.", Shown(7));
            // Slot0 does not hold the radio's item, so the inventory keeps all 3 entries.
            Use(0, "Radio", "ElectrifyRadio");
            Assert.Equal(3, GameManager.instance.inventory.Count);
            Assert.Equal(0, Harness.Find("Tank3").transform.position.x);
            Assert.False(Saved("BFD02RadioWorked") || Saved("BFD02Tank3Activated") || Saved("BFD02FinalActStarted"));

            // A reload after the killer bullet: the tank and the radio as the mortar left them, Jikyle by Delana.
            Harness.Level(11);
            // Checkpoints are added before Story builds the objects, so they are already present
            // when the scene starts.
            GameManager.instance.checkPoints.AddRange(new[] { "BFD02RadioNotWorking", "BFD02RadioWorked", "BFD02FinishedUsingRadio",
                "BFD02Tank3Activated", "BFD02DelanaDead", "BFD02FinalActStarted", "BFD02GournaomiHit" });
            Harness.Story(Battlefield2);
            Assert.Equal("Stay with me.", Shown(1));
            Assert.False(Harness.Find("Delana").activeSelf || Harness.Find("Gournami").activeSelf || Harness.Find("Radio0").activeSelf);
            Assert.True(Harness.Find("Radio1").activeSelf && Harness.Find("RadioWaves").GetComponent<Animator>().GetBool("play"));
            Assert.False(Harness.Find("Tank3").GetComponent<Collider2D>().enabled);
            // The tank is restored to x = -4, the position the mortar sequence leaves it at.
            Assert.Equal(-4, Harness.Find("Tank3").transform.position.x);
            Assert.Equal(-1.293f, Harness.Find("JikyleRun").transform.position.x, 3);
            Assert.True(Saved("BFD02BothDead") && GameManager.instance.hintInactive);
        }

        static void Battlefield2()
        {
            // One RadioWaves animator is shared by the Delana and Radio controls, so either can
            // start or stop it.
            GameObject waves = Anim("RadioWaves", null);
            GameObject d = Make("Delana", 3, 0);
            // Restore events are listed from the latest checkpoint down to SceneStarted.
            Restores(d, "BFD02GournaomiHit Delana.GournamiHitHelper", "BFD02DelanaDead Delana.DelanaIsDead",
                "BFD02FinishedUsingRadio Delana.FinishedUsingRadio", "BFD02RadioNotWorking Delana.WaitForRadioToBeElectrified",
                "SceneStarted Delana.DelanaRadioUse");
            TheDelanaControl2 dc = d.AddComponent<TheDelanaControl2>();
            dc.delana2 = Child("DelanaWalk", d);
            dc.radioWaves = waves;

            GameObject r = Make("Radio", 2, 0);
            Tap(r, "Radio.ElectrifyRadio", (7, CheckPoints.BFD02RadioWorked));
            Restores(r, "BFD02BothDead Radio.BothDeadHelper", "BFD02DelanaDead Radio.DelanaIsDeadHelper",
                "BFD02RadioWorked Radio.RadioWorked");
            r.AddComponent<RadioControl>().radioWaves = waves;

            // The second event is empty, so the DelanaIsDead and DropRadio pair stays at index 2.
            GameObject t = Make("Tank3", 10, 9, "Mortar.FireEnemyMortar", "", "Delana.DelanaIsDead Radio.DropRadio");
            Tap(t, "Tank3.MoveBrigade3");
            Restores(t, "BFD02DelanaDead Tank3.AfterDelanaDeathSegment", "BFD02Tank3Activated Tank3.Tank3IsActivated");
            Brigade3Control2 b = t.AddComponent<Brigade3Control2>();
            b.threeSoldiers = Child("ThreeSoldiers", null);
            // The soldiers start hidden; the first test expects them shown after Tank3 is tapped.
            b.threeSoldiers.SetActive(false);
            b.soldiers = new[] { Anim("Soldier", b.threeSoldiers) };
            b.souls = new[] { Child("Soul", null) };
            b.tankTreads = Anim("Treads", t);
            // The tagged boundary whose collider the first test sends to Tank3.
            Anim("EvilBoundary", null, "EvilBoundary");
            Mortar("Mortar", t);

            // The first callback is empty, so InitiateBullet stays at index 1.
            GameObject g = Make("Gournami", 2, 0, "", "KillerBullet.InitiateBullet");
            Tap(g, "Gournami.StartFinalAct");
            Restores(g, "BFD02GournaomiHit Gournami.GournamiHitHelper");
            TheGournamiControl2 gc = g.AddComponent<TheGournamiControl2>();
            gc.gournami2Container = Child("Gournami2Box", null);
            gc.gournami2 = Anim("Gournami2", gc.gournami2Container, "GournamiFinal");
            // KillerBullet has no parts or particles, only a callback to Jikyle.SaveDelana.
            GameObject k = Make("KillerBullet", 0, 0, "Jikyle.SaveDelana");
            // The bullet aims at Gournami2's transform.
            k.AddComponent<KillerBulletInstantiator>().target = gc.gournami2.transform;

            // Empty strings hold the other callbacks at their indexes: FireEnemyMortar at 3,
            // SceneChange at 6, and the aircraft pair at 7.
            GameObject j = Make("Jikyle", 6, 0, "", "", "", "Mortar2.FireEnemyMortar", "", "", "LevelManager.SceneChange",
                "Aircraft.ActivateAircrafts AudioControl.AircraftFlyOver");
            Restores(j, "BFD02GournaomiHit Jikyle.GournamiHitHelper");
            TheJikyleControl2 jc = j.AddComponent<TheJikyleControl2>();
            jc.jikyle3 = Anim("JikyleRun", j);
            jc.lex3 = Anim("Lex", j);
            jc.sgtSoul = Anim("SgtSoul", null);
            // The sergeant's soul starts hidden.
            jc.sgtSoul.SetActive(false);
            GameObject l = Make("LastTank", 3, 6, "", "AudioControl.StartExplosion");
            l.AddComponent<LastTankControl>();
            Mortar("Mortar2", l);
            Child("Aircraft", null).AddComponent<AirCraftControl>().aircrafts = new[] { Child("Plane", null) };
            AudioControl_Battlefield02 a = Child("AudioControl", null).AddComponent<AudioControl_Battlefield02>();
            // Six clips named "bf2 0" to "bf2 5". The same array serves all three clip lists.
            a.audioClips = Enumerable.Range(0, 6).Select(i => new AudioClip { name = "bf2 " + i }).ToArray();
            a.battlefieldClips = a.battlefieldClips2 = a.audioClips;
        }

        static void Mortar(string name, GameObject target)
        {
            // Each mortar is tagged EnemyMortar, starts at (-5, 5, 0) and moves toward its target
            // at speed 20.
            GameObject m = Anim(name, null, "EnemyMortar");
            m.transform.position = new Vector3(-5, 5, 0);
            EnemyMortar e = m.AddComponent<EnemyMortar>();
            e.target = target.transform;
            e.speed = 20;
        }

        // Cigar, then matches, the talks, the last part and the soul, then chapter 13.
        [Fact]
        public void ReconcileRunsFromTheCigarToThePark()
        {
            Harness.Level(12);
            Harness.Story(Reconcile);
            Harness.Wait(1);
            // After a second Gournaomi has walked left of x = -0.5.
            Assert.True(Harness.Find("Gournaomi").transform.position.x < -0.5f);
            // Slot1 is selected before the tap, so that slot's item is used on him.
            Assert.True(Harness.Tap("Slot1"));
            Assert.True(Harness.Tap("Gournaomi"));
            Harness.Wait(0.6f);
            Assert.True(Saved("RCNCigarGiven"));
            Use(0, "Gournaomi", "GiveCigar");
            // Both names must be saved after the second item.
            Assert.True(Saved("RCNMatchGiven", "RCNCigarComplete"));
            // Both items are used up.
            Assert.Empty(GameManager.instance.inventory);
            Assert.Equal("A good cigar.", Shown(6));
            Assert.True(Saved("RCNLoveCigarDone"));
            // With no slot selected, the click only moves on to the next talk.
            Use(-1, "Gournaomi", "GiveCigar");
            Assert.Equal("Are you there?", Shown(8));
            Assert.True(Saved("RCNAreYouThereDone"));
            Use(-1, "Gournaomi", "GiveCigar");
            Assert.Equal("It is time. I am here. Go home. Goodbye.", Shown(39));
            Assert.True(Saved("RCNLastPartStarted"));
            Assert.False(Harness.Find("NaolamiSoul").activeSelf);
            Assert.Equal(new[] { 12, 15, 13 }, Harness.ScenesWithin(6));
        }

        [Fact]
        public void GournaomiRefusesOtherItemsTurnsAtTheBoundariesAndRestoresTheMatchedCigar()
        {
            Harness.Level(12);
            Harness.Story(Reconcile);
            // Starting with slot0 gives the wrong item: he refuses, and both items stay.
            Use(0, "Gournaomi", "GiveCigar");
            Assert.Equal("Not that.", Shown(5));
            Assert.Equal(2, GameManager.instance.inventory.Count);
            Use(1, "Gournaomi", "GiveCigar");
            Use(-1, "Gournaomi", "GiveCigar");
            Assert.Equal("Not that.", Shown(1));
            Assert.False(Saved("RCNCigarComplete"));

            GameObject g = Harness.Find("Gournaomi");
            // A LeftBoundary contact turns him, with a scale of -1, and he walks right 0.6 units
            // in a second.
            Engine.SendMessage(g, "OnCollisionEnter2D", new Collision2D(Child("Left", null, "LeftBoundary")));
            float x = g.transform.position.x;
            Harness.Wait(1);
            Assert.Equal(-1, g.transform.localScale.x);
            Assert.Equal(x + 0.6f, g.transform.position.x, 2);
            // A RightBoundary contact turns him back, and he returns to the recorded x.
            Engine.SendMessage(g, "OnCollisionEnter2D", new Collision2D(Child("Right", null, "RightBoundary")));
            Harness.Wait(1);
            Assert.Equal(1, g.transform.localScale.x);
            Assert.Equal(x, g.transform.position.x, 2);

            // A reload after the matches and the first talk: the restore puts him there, smoking.
            Harness.Level(12);
            // Checkpoints up to RCNLoveCigarDone, added before the objects are built.
            GameManager.instance.checkPoints.AddRange(new[] { "RCNCigarGiven", "RCNMatchGiven", "RCNCigarComplete", "RCNLoveCigarDone" });
            Harness.Story(Reconcile);
            Harness.Wait(1);
            // GournaomiP0 is the first of the ten particle children Make created.
            Assert.True(Harness.Find("GournaomiP0").GetComponent<ParticleSystem>().isPlaying);
            // The restored position is checked to one decimal place.
            Assert.Equal(4.4f, Harness.Find("Gournaomi").transform.position.x, 1);
            Use(-1, "Gournaomi", "GiveCigar");
            Assert.Equal("Are you there?", Shown(8));
            Assert.True(Saved("RCNAreYouThereDone"));
        }

        // The music stops, the finale's two parts, the ending song, then the ending scene, which is not saved.
        [Fact]
        public void ParkRunsTheFinaleIntoTheEnding()
        {
            Harness.Level(12);
            // Ten seconds let the level music start before the scene change.
            Harness.Wait(10);
            AudioSource music = AudioPlayer.instance.soundtrackSource;
            Assert.True(music.isPlaying && music.clip.name == "level music");
            Harness.Send("LevelManager", "SceneChange");
            Assert.Equal(new[] { 12, 15, 13 }, Harness.ScenesWithin(8));
            // The music has stopped by the time scene 13 loads.
            Assert.False(music.isPlaying);
            Harness.Story(Park);
            Assert.Equal("Nice day. Look, the park. I know this place.", Shown(35));
            // During the first part the camera sits on CameraTarget.
            Assert.Equal(Harness.Find("CameraTarget").transform.position, Camera.main.transform.position);
            Assert.True(Saved("PRKSecondPartStarted"));
            Assert.Equal("Over here. Thank you. I'm home.", Shown(45));
            Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
            // LastScene4 is opaque and LastScene5 transparent, both parts from Make's eight.
            Assert.Equal(new[] { 1f, 0f }, new[] { "LastScene4", "LastScene5" }.Select(n => Harness.Find(n).GetComponent<SpriteRenderer>().color.a));
            Assert.Equal("ending song", music.clip.name);
            Assert.True(music.isPlaying);
            Assert.Equal(new[] { 13, 15, 14 }, Harness.ScenesWithin(20));
            Assert.True(music.isPlaying);
            // Reloading the save shows it still points at scene 13, with 14 never unlocked.
            GameManager.instance.Load();
            Assert.Equal(13, GameManager.instance.systemInfo["sceneIndex"]);
            Assert.DoesNotContain(14, GameManager.instance.scenesUnlocked);
        }

        [Fact]
        public void AParkReloadAfterTheFirstPartStartsAtTheSecond()
        {
            Harness.Level(13);
            // The checkpoint is added before the build, so only the second part's restore applies.
            GameManager.instance.checkPoints.Add("PRKSecondPartStarted");
            Harness.Story(Park);
            Assert.Equal("Over here.", Shown(26));
            // The reload puts the camera at x = 35, not at the first part's target.
            Assert.Equal(new Vector3(35, 0, -10), Camera.main.transform.position);
        }

        static void Park()
        {
            // Eight parts, LastScene0 to LastScene7, and four particle systems. Callback 0 starts
            // the ending song and callback 1 changes the scene.
            GameObject p = Make("LastScene", 8, 4, "BGMControl.StartEndingSong", "LevelManager.SceneChange");
            // The later checkpoint is listed before SceneStarted.
            Restores(p, "PRKSecondPartStarted LastScene.StartSecondPart", "SceneStarted LastScene.StartFirstPart");
            LastSceneControl c = p.AddComponent<LastSceneControl>();
            c.naomi = Child("Naomi", null);
            c.naomi.AddComponent<Animator>();
            // CameraTarget is not created here but looked up among the objects already present.
            c.cameraTarget = Harness.Find("CameraTarget");
        }

        static void Reconcile()
        {
            GameObject g = Make("Gournaomi", 6, 10, "LevelManager.SceneChange");
            // Item 3 saves RCNCigarGiven and item 12 saves RCNMatchGiven.
            Tap(g, "Gournaomi.GiveCigar", (3, CheckPoints.RCNCigarGiven), (12, CheckPoints.RCNMatchGiven));
            Restores(g, "RCNLastPartStarted Gournaomi.LastSegment", "RCNCigarComplete Gournaomi.CigarIsCompleteSegment",
                "RCNCigarGiven Gournaomi.CigarIsGivenSegment", "SceneStarted Gournaomi.StartSegment");
            GournaomiControl c = g.AddComponent<GournaomiControl>();
            // Gournaomi1 is the second of the six parts Make created.
            c.gournamiFront = Harness.Find("Gournaomi1");
            c.naolamiSoul = Child("NaolamiSoul", null);
            c.naolamiSoul.AddComponent<Animator>();
        }
    }
}
