/*
 * Plays chapters 7, 8 and 9 end to end through a test harness, acting as the player and as the
 * animation clips would. Each chapter has a static builder that runs inside Harness.Story. It
 * creates the story objects with Add and wires click handlers, event-callback slots, checkpoint
 * restores, item pickups and item uses through the small helpers. Each test first calls
 * Harness.Level for the chapter, then builds, then taps, gives slots, sends messages and waits. It
 * asserts on saved checkpoints, inventory, particles, animator flags, dialogue text and the scene
 * order. Reload cases call Level again and add checkpoint names to
 * GameManager.instance.checkPoints before rebuilding, so the SmartSave restores find them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>Chapters 7 to 9, with their story objects, driven as the player and the clips would.</summary>
    public class StoryTests2
    {
        /// <summary>
        /// Checks only for the key in the inventory dictionary, so it answers whether an item
        /// number is held at all, whatever its count.
        /// </summary>
        static bool Holds(int item) => GameManager.instance.inventory.ContainsKey(item);
        /// <summary>
        /// Reads the DialogueText label at the moment of the call, so each assertion on it checks
        /// the line shown right then, not any earlier one.
        /// </summary>
        static string Said => Harness.Find("DialogueText").GetComponent<Text>().text;
        static T The<T>(string name) => Harness.Find(name).GetComponent<T>();
        /// <summary>
        /// Every call builds a new active Part, so pRain, pSmoke, pFire and the item-use particles
        /// are separate systems, and isPlaying on one says nothing about another.
        /// </summary>
        static ParticleSystem Fx() => Parts(1)[0].GetComponent<ParticleSystem>();

        /// <summary>
        /// Builds count placeholder objects carrying a sprite, animator, particle system, rigidbody
        /// and collider, so any of these that a control asks of a wired object exists; active false
        /// is for objects the controls are expected to switch on.
        /// </summary>
        static GameObject[] Parts(int count, bool active = true)
        {
            GameObject[] parts = new GameObject[count];
            for (int i = 0; i < count; i++)
                (parts[i] = new GameObject("Part", typeof(SpriteRenderer), typeof(Animator), typeof(ParticleSystem), typeof(Rigidbody2D), typeof(Collider2D))).SetActive(active);
            return parts;
        }

        /// <summary>
        /// A Part renamed so Harness.Find reaches it and tagged so tag checks in trigger code match
        /// it; Unity throws on a tag missing from the project's tag list, so each tag used here
        /// must be defined there.
        /// </summary>
        static GameObject Tagged(string name, string tag)
        {
            GameObject go = Parts(1)[0];
            go.name = name;
            go.tag = tag;
            return go;
        }

        /// <summary>A story object: a SmartUtilities with every box ticked, the Initiators (the item
        /// ones if asked), a SmartSave, a collider, an EventTrigger, then its control T.</summary>
        static T Add<T>(string name, bool use = false, bool pickup = false) where T : Component
        {
            // All the initiators are added up front, and their arrays are filled below before the
            // control T is added, so T joins an object that is already wired.
            GameObject go = new GameObject(name, typeof(SpriteRenderer), typeof(Collider2D), typeof(Rigidbody2D), typeof(Animator),
                typeof(EventTrigger), typeof(SmartSave), typeof(Initiator_SpriteLerp), typeof(Initiator_EventCallBack), typeof(Initiator_Particles),
                typeof(Initiator_ObjectDeactivation), typeof(Initiator_MoveTranslate), typeof(Initiator_MoveRigidbody));
            if (use)
                go.AddComponent<Initiator_ItemUse>().itemUseParticles = Fx();
            if (pickup)
                go.AddComponent<Initiator_ItemPickup>().objToDisappear = new[] { go };
            // Four lerp entries, each wrapping a new active Part.
            go.GetComponent<Initiator_SpriteLerp>().objectsToLerp = Array.ConvertAll(Parts(4), p => new Initiator_SpriteLerp.ObjectsToLerp { obj = p });
            // Six empty slots, which Events fills from index 0; slots it does not reach stay null,
            // and passing more than six calls would overrun the array.
            go.GetComponent<Initiator_EventCallBack>().eventCallBacks = new UnityEvent[6];
            go.GetComponent<Initiator_Particles>().particle = Parts(4, false);
            // Seven inactive targets; Landmark replaces index 1 with the knife and Battlefield
            // replaces index 4 with the killer bullet, so those objects follow the deactivation
            // step.
            go.GetComponent<Initiator_ObjectDeactivation>().go = Parts(7, false);
            SmartUtilities s = go.AddComponent<SmartUtilities>();
            // Reflection sets every public bool field of SmartUtilities to true, so every option
            // on the story object is switched on without naming each one.
            foreach (FieldInfo box in typeof(SmartUtilities).GetFields().Where(f => f.FieldType == typeof(bool)))
                box.SetValue(s, true);
            // Returns a component that is already there, so Add<SmartUtilities> hands back the
            // instance ticked above rather than a second one; any other T is added last.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        static void Click(Component c, UnityAction call)
        {
            // Appends a pointer-click entry to the object's EventTrigger, which is how a tap on
            // the object reaches the control method; repeated calls add handlers rather than
            // replacing them.
            c.GetComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerClick, callback = On(call) });
        }

        static void Events(Component c, params UnityAction[] calls)
        {
            // Slot i gets calls[i]; a null argument leaves its slot null, which is how Battlefield
            // skips slots 0 to 2 of Jikyle's callbacks.
            for (int i = 0; i < calls.Length; i++)
                c.GetComponent<Initiator_EventCallBack>().eventCallBacks[i] = calls[i] == null ? null : On(calls[i]);
        }

        static void Restore(Component c, CheckPoints at, UnityAction call)
        {
            // Replaces the whole triggerEvents array with one pairing of checkpoint and call,
            // which the reload halves of the tests use to rebuild mid-chapter state.
            c.GetComponent<SmartSave>().triggerEvents = new[] { new SmartSave.TriggerEvents { triggerCheckpoint = at, EventToTrigger = On(call) } };
        }

        static void Uses(Component c, params (int item, CheckPoints save)[] uses)
        {
            // The tuples become ItemsToUse entries in the order given, each pairing an item with
            // the checkpoint it saves.
            c.GetComponent<Initiator_ItemUse>().itemsToBeUsed = Array.ConvertAll(uses,
                u => new Initiator_ItemUse.ItemsToUse { itemToBeUsed = Item(u.item), checkpointToSave = u.save });
        }

        static void Picks(Component c, int item, CheckPoints save)
        {
            // Sets the item handed out and the checkpoint saved on pickup on the object's
            // Initiator_ItemPickup.
            c.GetComponent<Initiator_ItemPickup>().itemToPickup = Item(item);
            c.GetComponent<Initiator_ItemPickup>().checkpointToSave = save;
        }

        static void Hit(string name, string by)
        {
            // Sends OnTriggerEnter2D to the object named name with the collider of the object
            // named by, as if by had entered name's trigger.
            Harness.Send(name, "OnTriggerEnter2D", The<Collider2D>(by));
        }

        /// <summary>Selects the item in a slot, then taps the object.</summary>
        static void Give(int slot, string target)
        {
            // && short-circuits: if the slot tap fails, the target is never tapped and the assert
            // fails; the half-second wait lets the use play out before the next step.
            Assert.True(Harness.Tap("Slot" + slot) && Harness.Tap(target));
            Harness.Wait(0.5f);
        }

        static FireControl Advance()
        {
            // Assigned inside the Story lambda and returned afterwards; the tests read fire right
            // away, so they depend on Story having run the lambda by the time it returns.
            FireControl fire = null;
            Harness.Story(() =>
            {
                AudioControl_Advance audio = new GameObject("Rain").AddComponent<AudioControl_Advance>();
                audio.audioClips = new[] { Play.GameData.Clip("rain") };
                CanteenControl canteen = Add<CanteenControl>("Canteen", pickup: true);
                // Tapping the canteen picks it up with water, giving item 2 and saving
                // ADVCanteenPickedup.
                Click(canteen, canteen.PickupCanteenWithWater);
                Picks(canteen, 2, CheckPoints.ADVCanteenPickedup);

                // The fire pit takes items (use) and also hands one out (pickup), so it gets both
                // item initiators.
                fire = Add<FireControl>("FirePit", true, true);
                Click(fire, fire.FirePitSequence);
                // Item 5 saves ADVDryLeavesUsed, 13 saves ADVWoodSticksUsed and 17 saves
                // SelectCheckpoint; the tests show 5 and 13 can go in either order, while 17 is
                // refused until the fire is lit.
                Uses(fire, (5, CheckPoints.ADVDryLeavesUsed), (13, CheckPoints.ADVWoodSticksUsed), (17, CheckPoints.SelectCheckpoint));
                Picks(fire, 12, CheckPoints.ADVDryMatchesObtained);
                // KeepActive together with dontDestroyAfterSave keeps the pit in the scene after
                // it hands out item 12, so later taps and the canteen restore still reach it.
                fire.GetComponent<Initiator_ItemPickup>().pickupType = Initiator_ItemPickup.PType.KeepActive;
                fire.GetComponent<Initiator_ItemPickup>().dontDestroyAfterSave = true;
                // Slot 0 makes the canteen ready and slot 1 starts the rain loop on the audio
                // object.
                Events(fire, canteen.CanteenIsReady, audio.StartRainSound);
                // On a reload with ADVCanteenIsReady saved, the fire pit skips straight to its
                // canteen-ready state.
                Restore(fire, CheckPoints.ADVCanteenIsReady, fire.CanteenIsReadySegment);
                fire.pRain = Fx();
                fire.pSmoke = Fx();
                fire.pFire = Fx();
                fire.pRainHittingGround = Fx();
            });
            return fire;
        }

        // Leaves and twigs light the fire, the wet matches give a dry match and the rain, the
        // canteen fills and is picked up, and chapter 8 follows.
        [Fact]
        public void AdvanceFireRainAndCanteenLeadToTheLandmark()
        {
            Harness.Level(7);
            FireControl fire = Advance();
            Give(1, "FirePit");
            Give(0, "FirePit");
            // ADVFireOn is not in the Uses list, so it is saved by FireControl itself once both
            // fuel items are used; both items leave the inventory.
            Assert.True(Saved("ADVDryLeavesUsed", "ADVWoodSticksUsed", "ADVFireOn") && fire.pFire.isPlaying && !Holds(5) && !Holds(13));

            Give(2, "FirePit");
            Harness.Wait(1.5f);
            // After the third give, item 12 replaces 17, the rain plays and the rain clip loops on
            // sfxLoopSource1.
            Assert.True(Holds(12) && !Holds(17) && Saved("ADVDryMatchesObtained") && fire.pRain.isPlaying);
            Assert.Equal("rain", AudioPlayer.instance.sfxLoopSource1.clip.name);
            Assert.True(AudioPlayer.instance.sfxLoopSource1.isPlaying);
            // While it rains the canteen's collider is off, so it cannot be picked up early.
            Assert.False(The<Collider2D>("Canteen").enabled);

            Harness.Wait(13);
            // Once the canteen is ready the fire is out and the canteen can be tapped again.
            Assert.True(Saved("ADVCanteenIsReady") && !fire.pFire.isPlaying && The<Collider2D>("Canteen").enabled);
            Assert.True(Harness.Tap("Canteen"));
            Assert.True(Holds(2) && Saved("ADVCanteenPickedup"));
            // Over the next 10 seconds the scene order must be 7, then 15, then 8.
            Assert.Equal(new[] { 7, 15, 8 }, Harness.ScenesWithin(10));
        }

        [Fact]
        public void AdvanceFirePitRules()
        {
            Harness.Level(7);
            FireControl fire = Advance();
            Assert.True(Harness.Tap("FirePit"));
            // A tap with no item selected only gives a line of dialogue.
            Assert.Equal("We have to keep going.", Said);
            Harness.Wait(5);
            Give(3, "FirePit");
            // An item the pit does not accept opens dialogue and stays in the inventory.
            Assert.True(GameManager.instance.dialogueActive && Holds(14));
            Harness.Wait(5);
            Give(0, "FirePit");
            Give(2, "FirePit");
            // Until the fire is lit, the pit refuses item 17, which stays held; the dialogue has
            // closed by then.
            Assert.True(Holds(17) && !fire.pFire.isPlaying && !GameManager.instance.dialogueActive);
            Give(1, "FirePit");
            // Only one fuel item has been used so far; this give adds the other and lights the
            // fire.
            Assert.True(Saved("ADVFireOn") && fire.pFire.isPlaying);

            // A reload at the canteen's checkpoint sets the end of the rain.
            Harness.Level(7);
            // The names are added after Level and before Advance, so the SmartSave restore finds
            // ADVCanteenIsReady as the objects are built.
            GameManager.instance.checkPoints.AddRange(new[] { "ADVFireOn", "ADVDryMatchesObtained", "ADVCanteenIsReady" });
            fire = Advance();
            Harness.Wait(0.1f);
            // The restored state has rain but no fire, and the pit's collider is off so it takes
            // no more taps, while the canteen can be picked up at once.
            Assert.True(fire.pRain.isPlaying && !fire.pFire.isPlaying && !fire.GetComponent<Collider2D>().enabled);
            Assert.True(The<Collider2D>("Canteen").enabled && Harness.Tap("Canteen") && Holds(2));
        }

        static void Landmark()
        {
            Harness.Story(() =>
            {
                // The wind clip is what the opening check expects on sfxLoopSource1.
                new GameObject("Wind").AddComponent<AudioControl_Landmark>().audioClips = new[] { Play.GameData.Clip("wind") };
                Add<LandmarkControl>("LandmarkStory");
                SignalLightControl light = Add<SignalLightControl>("SignalLight");
                KnifePickupControl knife = Add<KnifePickupControl>("Knife", pickup: true);
                Click(knife, knife.PickupKnife);
                Picks(knife, 11, CheckPoints.LMKKnifePickup);
                knife.gameObject.SetActive(false);

                FlashbackControl jikyle = Add<FlashbackControl>("Jikyle");
                Click(jikyle, jikyle.FlashBackScene);
                // Jikyle cannot be tapped until the soldier's callback slot 0, ActivateJikyle,
                // runs.
                jikyle.GetComponent<Collider2D>().enabled = false;
                ForestSoldierControl soldier = Add<ForestSoldierControl>("EnemySoldier");
                // Start at x 12.7; the test expects 4.7 after the first tap and -12.3 once the
                // soldier is in position.
                soldier.transform.position = new Vector3(12.7f, 0, 0);
                Click(soldier, soldier.TouchEnemySoldier);
                soldier.GetComponent<Initiator_ObjectDeactivation>().go[1] = knife.gameObject;
                // Soldier callback slots: 0 enables Jikyle, 1 turns the signal on, 2 turns it off.
                Events(soldier, jikyle.ActivateJikyle, light.ActivateSignal, light.DeactivateSignal);
                Restore(soldier, CheckPoints.LMKFlashBackHappened, soldier.FlashBackHasHappened);
                // Jikyle's slot 0 sends the soldier to the left edge.
                Events(jikyle, soldier.SoldierMoveToLeftEdge);

                // The tape's control is the ticked SmartUtilities itself, since Add returns the
                // existing instance.
                SmartUtilities tape = Add<SmartUtilities>("DuctTape", pickup: true);
                Click(tape, tape.MasterPickupItem);
                Picks(tape, 9, CheckPoints.LMKDuctTapePickup);
                RadioFix radio = Add<RadioFix>("Radio", true);
                Click(radio, radio.FixRadio);
                // Left untagged and found by name, so the test can read its Animator's play flag.
                radio.radioWaves = Tagged("RadioWaves", "Untagged");
                // The radio takes item 14 and item 9, each saving its own checkpoint;
                // LMKRadioFixed appears only once both are in.
                Uses(radio, (14, CheckPoints.LMKMetalBarFixed), (9, CheckPoints.LMKDuctTapeFixed));
                Restore(radio, CheckPoints.LMKMetalBarFixed, radio.MetalBarIsOn);
            });
        }

        // The story start, the soldier, Jikyle's flashback, the signal, the knife and the radio
        // fixed with tape and metal, then chapter 9.
        [Fact]
        public void LandmarkSoldierFlashbackKnifeAndRadioLeadToBattlefield()
        {
            Harness.Level(8);
            Landmark();
            // The story start is sent as a message, not tapped, as an animation clip would call
            // it.
            Harness.Send("LandmarkStory", "StartLandmarkStory");
            Harness.Wait(0.6f);
            Assert.Equal("wind", AudioPlayer.instance.sfxLoopSource1.clip.name);
            Assert.Equal("Where am I?", Said);
            // Two taps on the dialogue background move the dialogue on.
            Assert.True(Harness.Tap("DialogueBg") && Harness.Tap("DialogueBg"));
            Harness.Wait(4.5f);
            Assert.False(The<LandmarkControl>("LandmarkStory").enabled);

            Assert.True(Harness.Tap("EnemySoldier"));
            Assert.Equal("Let's go.", Said);
            Harness.Wait(5.6f);
            Transform soldier = Harness.Find("EnemySoldier").transform;
            // Checked to three decimal places, after the soldier's first move from 12.7.
            Assert.Equal(4.7f, soldier.position.x, 3);
            Assert.True(Saved("LMKEnemyClicked", "LMKEnemyAppeared") && The<Collider2D>("Jikyle").enabled);

            Assert.True(Harness.Tap("Jikyle"));
            Harness.Wait(0.6f);
            Assert.Equal("We have to keep going.", Said);
            Harness.Wait(11.5f);
            Assert.True(GameManager.instance.camZoomOn);
            // During the flashback the camera zooms to size 3.8 and then returns to 5 once
            // LMKFlashBackHappened is saved.
            Assert.Equal(3.8f, Camera.main.orthographicSize, 3);
            Harness.Wait(6);
            Assert.True(Saved("LMKFlashBackHappened"));
            Assert.Equal(5, Camera.main.orthographicSize, 3);
            Harness.Wait(9.2f);
            Assert.True(Saved("LMKEnemyInPosition") && soldier.GetComponent<Collider2D>().enabled);
            Assert.Equal(-12.3f, soldier.position.x, 3);

            Assert.True(Harness.Tap("EnemySoldier"));
            // The second soldier tap signals, and the signal light's animator flag stays up for
            // about 8.5 seconds.
            Assert.True(Saved("LMKSoldierSignaled") && The<Animator>("SignalLight").GetBool("activateSignal"));
            Harness.Wait(8.5f);
            Assert.True(Saved("LMKKnifeCanBePickup") && !The<Animator>("SignalLight").GetBool("activateSignal"));
            Assert.True(Harness.Tap("Knife") && Harness.Tap("DuctTape"));
            // Only the knife pickup saves a checkpoint checked here; the tape's LMKDuctTapePickup
            // is not asserted.
            Assert.True(Holds(11) && Holds(9) && Saved("LMKKnifePickup"));
            Harness.Wait(5);
            Assert.False(soldier.gameObject.activeSelf);

            Give(4, "Radio");
            // One part alone does not fix the radio.
            Assert.False(Saved("LMKRadioFixed"));
            Give(1, "Radio");
            // After both gives, neither 9 nor 14 is held and the radio waves play.
            Assert.True(Saved("LMKRadioFixed") && !Holds(9) && !Holds(14) && The<Animator>("RadioWaves").GetBool("play"));
            Assert.Equal("It is quiet here.", Said);
            Harness.Wait(2);
            Assert.Equal("Look over there.", Said);
            // Over the next 12 seconds the scene order must be 8, then 15, then 9.
            Assert.Equal(new[] { 8, 15, 9 }, Harness.ScenesWithin(12));
        }

        [Fact]
        public void LandmarkRadioTakesBothPartsAndReloadsRestoreThem()
        {
            Harness.Level(8);
            Landmark();
            Give(2, "Radio");
            Give(1, "Radio");
            // Item 2 is still held and item 14 is used: the radio took one part and saved
            // LMKMetalBarFixed, but is not fixed yet.
            Assert.True(Holds(2) && !Holds(14) && Saved("LMKMetalBarFixed") && !Saved("LMKRadioFixed"));
            Assert.True(Harness.Tap("DuctTape"));
            Give(1, "Radio");
            // The tape, picked up only now, completes the fix.
            Assert.True(Saved("LMKRadioFixed") && !Holds(9));

            // A reload after the flashback, with the metal on: the soldier goes to the same spot,
            // and the tape alone fixes the radio.
            Harness.Level(8);
            // Set before Landmark runs, so both restores fire: the soldier's flashback state and
            // the radio's metal bar.
            GameManager.instance.checkPoints.AddRange(new[] { "LMKFlashBackHappened", "LMKMetalBarFixed" });
            Landmark();
            // Without replaying the flashback, the soldier still reaches the same x of -12.3.
            Harness.Wait(9.1f);
            Assert.True(Saved("LMKEnemyInPosition"));
            Assert.Equal(-12.3f, Harness.Find("EnemySoldier").transform.position.x, 3);
            Assert.True(Harness.Tap("DuctTape"));
            Give(3, "Radio");
            // The restore does not take item 14 from the fresh inventory, so it is still held
            // after the tape fixes the radio.
            Assert.True(Saved("LMKRadioFixed") && Holds(14));
        }

        static void Battlefield()
        {
            Harness.Story(() =>
            {
                // Player is found rather than created, so it comes from the level; it gets
                // dialogue only.
                Harness.Find("Player").AddComponent<SmartUtilities>().dialogue = true;
                BattlefieldOpeningMove opening = Harness.Find("Player").AddComponent<BattlefieldOpeningMove>();
                // Both rain fields point at the same Part.
                opening.rainRight = opening.rainRippleRight = Parts(1)[0];
                Brigade1Control brigade1 = Add<Brigade1Control>("Brigade1");
                brigade1.soldierOnTank = Parts(1)[0];
                brigade1.soldierOnTank2 = Parts(1)[0];
                // The chained assignment makes tanks, wheels, treads and ground deterioration one
                // shared one-element array, so a change through one field shows in all four.
                brigade1.tanks = brigade1.wheels = brigade1.tankTreads = brigade1.groundDeterioration = Parts(1);
                // Turrets and souls share eleven inactive Parts; only turret 2 gets a
                // TurretInstantiator.
                brigade1.turrets = brigade1.souls = Parts(11, false);
                brigade1.turrets[2].AddComponent<TurretInstantiator>();
                brigade1.soldiers = Parts(9);
                BrigadeControl brigade2 = Add<BrigadeControl>("Brigade2");
                brigade2.soldierOnTank = brigade2.binoculars = Parts(1)[0];
                brigade2.tanks = brigade2.wheels = brigade2.tankTreads = brigade2.groundDeterioration = Parts(1);
                // Brigade 2 shares three active Parts between turrets and souls.
                brigade2.turrets = brigade2.souls = Parts(3);
                brigade2.soldiers = Parts(6);
                Brigade3Control brigade3 = Add<Brigade3Control>("Brigade3");
                // Tank, turret and treads are one object, and wheels is empty, so nothing is
                // iterated there.
                brigade3.tank = brigade3.turret = brigade3.tankTreads = Parts(1)[0];
                brigade3.wheels = new GameObject[0];

                TheTankControl tank = Add<TheTankControl>("TheTank");
                tank.gameObject.AddComponent<TankSparkControl>();
                // Starts at x 10; the camera follows within -20 to 20, and the test later expects
                // the tank below -19 with the camera within 0.05 of it.
                tank.transform.position = new Vector3(10, 0, 0);
                tank.wheels = Parts(1);
                tank.tankTreads = Parts(1)[0];
                // CameraManager comes from the level, and its follow script is pointed at the new
                // tank.
                Cam_FollowTank follow = The<Cam_FollowTank>("CameraManager");
                follow.tankToFollow = tank.gameObject;
                follow.minPos.x = -20;
                follow.maxPos.x = 20;
                UseCanteenWater water = Add<UseCanteenWater>("TankFire", true);
                Click(water, water.ExtinguishTankFire);
                Uses(water, (2, CheckPoints.BFDTankFireExtinguished));

                // The sandbags first need item 11, saving BFDSandBagsLoose; the pickup then hands
                // out item 16.
                SandBagControl sand = Add<SandBagControl>("Sandbags", true, true);
                Click(sand, sand.PickupSandbags);
                Uses(sand, (11, CheckPoints.BFDSandBagsLoose));
                Picks(sand, 16, CheckPoints.BFDSandBagsPickedup);
                sand.sandbags = Parts(1);
                SmartUtilities shovel = Add<SmartUtilities>("Shovel", pickup: true);
                Click(shovel, shovel.MasterPickupItem);
                Picks(shovel, 15, CheckPoints.BFDShovelPickedup);
                InitialItemsControl ditch = Add<InitialItemsControl>("Ditch", true);
                Click(ditch, ditch.CreateDitch);
                // The ditch takes 16 and 15 in either order, as the two tests show; pickupShovel
                // is the shovel built above.
                Uses(ditch, (16, CheckPoints.BFDSandBagsUsed), (15, CheckPoints.BFDShovelUsed));
                ditch.pickupShovel = shovel.gameObject;
                ditch.pickupCigar = Parts(1)[0];

                KillerBulletInstantiator killer = Add<KillerBulletInstantiator>("KillerBullet");
                killer.speed = 5;
                // The killer bullet starts inactive; Jikyle's deactivation slot 4 and callback
                // slot 3 are set to it below.
                killer.gameObject.SetActive(false);
                TheJikyleControl jikyle = Add<TheJikyleControl>("Jikyle");
                Click(jikyle, jikyle.GoSaveMapSoldier);
                jikyle.jikyle = jikyle.gameObject;
                jikyle.lex = jikyle.lex2 = Parts(1)[0];
                // The bullet aims at Jikyle2, whose tag matches its name, and the test later hits
                // the bullet with that object.
                killer.target = (jikyle.jikyle2 = Tagged("Jikyle2", "Jikyle2")).transform;
                jikyle.GetComponent<Initiator_ObjectDeactivation>().go[4] = killer.gameObject;
                // Nulls leave Jikyle's callback slots 0 to 2 empty; slot 3 launches the bullet.
                Events(jikyle, null, null, null, killer.InitiateBullet);

                ObjectPooler pooler = new GameObject("Pooler").AddComponent<ObjectPooler>();
                pooler.bulletToPool = Tagged("Bullet", "SemiAutoBullet");
                pooler.bulletToPool.AddComponent<BulletProjectile>().speed = 10;
                pooler.tBulletToPool = Tagged("TBullet", "TankTurretBullet");
                pooler.sparkToPool = Parts(1, false)[0];
                // Two of each pooled kind; the test's second spark uses index 1, so this count is
                // enough for it.
                pooler.bulletsToPool = pooler.sparksToPool = pooler.tBulletsToPool = 2;
                // The prototypes are switched off after setup, so only pooled copies fly.
                pooler.bulletToPool.SetActive(false);
                pooler.tBulletToPool.SetActive(false);
                SemiAutoInstantiator guns = new GameObject("EnemyGuns").AddComponent<SemiAutoInstantiator>();
                // The tags are what the trigger code compares against: the boundary catches
                // bullets, the mine sets off the explosion when the map soldier enters it, and the
                // mortars hit the columns.
                Tagged("Boundary", "BulletBoundary").AddComponent<BulletBoundary>();
                Tagged("Mine", "EvilBoundary");
                Tagged("Mortar1", "EnemyMortar");
                Tagged("Mortar2", "EnemyMortar");

                MapSoldierControl map = Add<MapSoldierControl>("MapSoldier");
                Click(map, map.SendJikyleToRescue);
                // Map soldier slot 0 tells eight controls the mine has exploded; slot 3 sends
                // Jikyle to help.
                Events(map, () =>
                {
                    brigade1.MineHasExploded();
                    brigade2.MineHasExploded();
                    brigade3.MineHasExploded();
                    tank.MineHasExploded();
                    sand.MineHasExploded();
                    ditch.MineHasExploded();
                    jikyle.MineHasExploded();
                    guns.MineHasExploded();
                }, null, null, jikyle.GoHelpMapSoldier);
                // Enemy soldier slot 0 starts six controls moving together.
                Events(Add<EnemySoldierControl>("EnemySoldier"), () =>
                {
                    brigade1.TimeToMove();
                    brigade2.TimeToMove();
                    brigade3.TimeToMove();
                    tank.TimeToMove();
                    jikyle.TimeToMove();
                    map.TimeToMove();
                });
            });
        }

        // The opening walk, the columns, the mine and the mortar, the knife, the sandbags and
        // the shovel for the ditch, the rescues, the water and the killer bullet, then chapter 10.
        [Fact]
        public void BattlefieldMineDitchRescuesAndTheKillerBulletLeadToChapter10()
        {
            Harness.Level(9);
            Battlefield();
            Harness.Send("Player", "SceneStart");
            Harness.Send("Player", "OpeningMove");
            Harness.Send("EnemySoldier", "StartEnemySoldier");
            // The player controller is off during the opening walk and comes back after the mine.
            Assert.False(Harness.Find("PlayerController").activeSelf);
            Harness.Wait(7.1f);
            Assert.True(Saved("BFDEnemyGone") && The<Cam_FollowTank>("CameraManager").enabled);
            Harness.Wait(17);
            Assert.Equal("It is quiet here.", Said);
            Harness.Wait(42);
            Assert.True(The<Animator>("Player").GetBool("walk"));
            float tankX = Harness.Find("TheTank").transform.position.x;
            Assert.True(tankX < -19);
            // The camera's x must track the tank to within 0.05.
            Assert.Equal(tankX, Harness.Find("CameraManager").transform.position.x, 0.05f);

            Hit("MapSoldier", "Mine");
            // The explosion message is sent by hand, as a clip would; slow motion starts and the
            // controls return.
            Harness.Send("Player", "MineExplosion");
            Harness.Wait(0.12f);
            Assert.True(Saved("BFDMineExploded") && GameManager.instance.slowMotionOn && Harness.Find("PlayerController").activeSelf);
            Harness.Wait(1.5f);
            // After 1.5 seconds the time scale is 1 again and the first column has stopped.
            Assert.True(Time.timeScale == 1 && !GameManager.instance.slowMotionOn && The<Brigade1Control>("Brigade1").tankSpeed == 0);
            Assert.Equal("Where am I?", Said);
            Assert.True(Harness.Tap("DialogueBg") && Harness.Tap("DialogueBg"));
            Harness.Wait(4.5f);
            Hit("Brigade1", "Mortar1");
            // A mortar hit on brigade 1 collapses the second soldier on its tank.
            Assert.True(The<Brigade1Control>("Brigade1").soldierOnTank2.GetComponent<Animator>().GetBool("collapseOnTank2"));
            Harness.Wait(3);
            Give(2, "Sandbags");
            Assert.True(Harness.Tap("Sandbags") && Harness.Tap("Shovel"));
            // Item 11 is spent loosening the sandbags; items 16 and 15 are now held.
            Assert.True(Saved("BFDSandBagsLoose", "BFDSandBagsPickedup") && Holds(16) && Holds(15) && !Holds(11));
            Give(3, "Ditch");
            Give(2, "Ditch");
            Assert.True(Saved("BFDDitchCreated") && Harness.Tap("Jikyle"));
            Assert.Equal("We have to keep going.", Said);
            Harness.Wait(11.5f);
            Assert.True(Saved("BFDJikyle01Done") && Harness.Tap("MapSoldier"));
            Harness.Wait(18.2f);
            Assert.True(Saved("BFDSecondTankDestroyed"));
            Hit("Brigade2", "Mortar2");
            Give(1, "TankFire");
            Assert.True(Saved("BFDTankFireExtinguished") && !Holds(2));
            Harness.Wait(14.5f);
            // Slow motion at 0.2 is running before the killer bullet reaches Jikyle2.
            Assert.Equal(0.2f, Time.timeScale);
            Hit("KillerBullet", "Jikyle2");
            Assert.True(Saved("BFDJikyleHit"));
            Harness.Wait(17);
            Assert.True(Saved("BFDJikyle2Done"));
            // Over the next 6 seconds the scene order must be 9, then 15, then 10.
            Assert.Equal(new[] { 9, 15, 10 }, Harness.ScenesWithin(6));
        }

        [Fact]
        public void BattlefieldItemRulesFireFromThePoolsAndTheFirstColumnRestore()
        {
            Harness.Level(9);
            Battlefield();
            Give(1, "TankFire");
            Assert.True(Harness.Tap("Sandbags") && Harness.Tap("Jikyle"));
            // Before the mine, the water, sandbags and Jikyle do nothing: item 2 stays, 16 is not
            // handed out and no checkpoint is saved.
            Assert.True(Holds(2) && !Holds(16) && !Saved("BFDTankFireExtinguished") && !Saved("BFDSandBagsLoose") && !Saved("BFDJikyle01Clicked"));

            Hit("MapSoldier", "Mine");
            Harness.Wait(0.1f);
            // First throws if no pooled bullet or shell is active, so these lines also assert that
            // firing has begun after the mine.
            GameObject bullet = ObjectPooler.oPooler.pooledBullets.First(b => b.activeSelf);
            GameObject shell = ObjectPooler.oPooler.pooledTBullets.First(b => b.activeSelf);
            Engine.SendMessage(Harness.Find("TheTank"), "OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
            Engine.SendMessage(Harness.Find("Boundary"), "OnTriggerEnter2D", shell.GetComponent<Collider2D>());
            // A bullet hitting the tank shows spark 0 and the bullet stays active, while a shell
            // entering the boundary is switched off.
            Assert.True(ObjectPooler.oPooler.pooledSparks[0].activeSelf && bullet.activeSelf && !shell.activeSelf);
            // Two sparks 0.3 s apart share the cached wait, yet each ends 0.5 s after its own hit.
            Harness.Wait(0.3f);
            Engine.SendMessage(Harness.Find("TheTank"), "OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
            Harness.Wait(0.2f);
            // The second hit takes spark 1 and switches the bullet off; spark 0 ends at 0.5
            // seconds after its own hit.
            Assert.True(!ObjectPooler.oPooler.pooledSparks[0].activeSelf && ObjectPooler.oPooler.pooledSparks[1].activeSelf && !bullet.activeSelf);
            Harness.Wait(0.3f);
            Assert.False(ObjectPooler.oPooler.pooledSparks[1].activeSelf);
            Harness.Wait(1);
            Assert.True(Harness.Tap("DialogueBg") && Harness.Tap("DialogueBg"));
            Harness.Wait(4.5f);

            Give(2, "Sandbags");
            Assert.True(Harness.Tap("Sandbags") && Harness.Tap("Shovel"));
            Give(2, "Ditch");
            // Sandbags first saves BFDSandBagsUsed, but the ditch needs the shovel too.
            Assert.True(Saved("BFDSandBagsUsed") && !Saved("BFDDitchCreated"));
            Give(3, "Ditch");
            Assert.True(Saved("BFDDitchCreated"));

            // The first column's restore leaves both soldiers on the tank collapsed, as the live hit does.
            Harness.Level(9);
            // A fresh level and build, with no checkpoints added, before the restore helper is
            // sent directly.
            Battlefield();
            Harness.Send("Brigade1", "FirstTankDestroyHelper");
            Brigade1Control brigade1 = The<Brigade1Control>("Brigade1");
            Assert.Equal("Soldier_CollapseOnTank", brigade1.soldierOnTank.GetComponent<Animator>().playedState);
            // Both soldiers must end in their collapse states, matching what the live mortar hit
            // produces.
            Assert.Equal("Soldier_CollapseOnTank2", brigade1.soldierOnTank2.GetComponent<Animator>().playedState);
        }
    }
}
