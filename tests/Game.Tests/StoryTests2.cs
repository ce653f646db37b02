using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chapters 7 to 9: their story objects as the scenes hold them, driven as the player
    /// and the clips would.</summary>
    public class StoryTests2
    {
        static bool Saved(CheckPoints checkpoint) => GameManager.instance.checkPoints.Contains(checkpoint.ToString());
        static bool Holds(int item) => GameManager.instance.inventory.ContainsKey(item);
        static string Said => Harness.Find("DialogueText").GetComponent<Text>().text;
        static Item Item(int id) => Play.GameData.Items.Items[id];
        static ParticleSystem Fx() => new GameObject("Fx", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        static UnityEvent On(UnityAction call)
        {
            UnityEvent e = new UnityEvent();
            e.AddListener(call);
            return e;
        }

        /// <summary>A story object with its SmartUtilities ticked for the given parts, the Initiators
        /// those parts need, a SmartSave, a collider and an EventTrigger.</summary>
        static SmartUtilities Smart(string name, string parts)
        {
            GameObject go = new GameObject(name, typeof(SpriteRenderer), typeof(Collider2D));
            SmartUtilities s = go.AddComponent<SmartUtilities>();
            foreach (string part in parts.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                typeof(SmartUtilities).GetField(part).SetValue(s, true);
            if (s.itemUse) go.AddComponent<Initiator_ItemUse>().itemUseParticles = Fx();
            if (s.itemPickup) go.AddComponent<Initiator_ItemPickup>();
            if (s.spriteLerp) go.AddComponent<Initiator_SpriteLerp>();
            if (s.eventCallBack) go.AddComponent<Initiator_EventCallBack>();
            if (s.objectDeactivation) go.AddComponent<Initiator_ObjectDeactivation>();
            if (s.particle) go.AddComponent<Initiator_Particles>();
            if (s.moveTranslate) go.AddComponent<Initiator_MoveTranslate>();
            if (s.moveRigidBody) go.AddComponent<Rigidbody2D>().isKinematic = true;
            if (s.moveRigidBody) go.AddComponent<Initiator_MoveRigidbody>();
            if (s.playAnimation) go.AddComponent<Animator>();
            go.AddComponent<SmartSave>();
            go.AddComponent<EventTrigger>();
            return s;
        }

        static void Click(Component c, UnityAction call)
        {
            c.GetComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerClick, callback = On(call) });
        }

        static T Get<T>(SmartUtilities s) => s.GetComponent<T>();

        static void Uses(SmartUtilities s, params (int item, CheckPoints save)[] uses)
        {
            Get<Initiator_ItemUse>(s).itemsToBeUsed = Array.ConvertAll(uses,
                u => new Initiator_ItemUse.ItemsToUse { itemToBeUsed = Item(u.item), checkpointToSave = u.save });
        }

        static void Picks(SmartUtilities s, int item, CheckPoints save, bool keep = false)
        {
            Initiator_ItemPickup pickup = Get<Initiator_ItemPickup>(s);
            pickup.itemToPickup = Item(item);
            pickup.checkpointToSave = save;
            pickup.dontDestroyAfterSave = keep;
            pickup.objToDisappear = new[] { keep ? new GameObject("Taken", typeof(SpriteRenderer)) : s.gameObject };
        }

        static void Lerps(SmartUtilities s, int count)
        {
            Get<Initiator_SpriteLerp>(s).objectsToLerp = new Initiator_SpriteLerp.ObjectsToLerp[count];
            for (int i = 0; i < count; i++)
                Get<Initiator_SpriteLerp>(s).objectsToLerp[i] = new Initiator_SpriteLerp.ObjectsToLerp { obj = new GameObject("Part", typeof(SpriteRenderer)) };
        }

        static GameObject[] Hidden(int count)
        {
            GameObject[] objects = new GameObject[count];
            for (int i = 0; i < count; i++)
                (objects[i] = new GameObject("Shown" + i, typeof(ParticleSystem), typeof(Rigidbody2D), typeof(Collider2D))).SetActive(false);
            return objects;
        }

        /// <summary>Selects the item in a slot, then taps the object.</summary>
        static void Give(int slot, string target)
        {
            Assert.True(Harness.Tap("Slot" + slot));
            Assert.True(Harness.Tap(target));
            Harness.Wait(0.5f);
        }

        #region Advance (7)
        static FireControl Advance()
        {
            FireControl fire = null;
            Harness.Story(() =>
            {
                AudioControl_Advance audio = new GameObject("Rain").AddComponent<AudioControl_Advance>();
                audio.audioClips = new[] { Play.GameData.Clip("rain") };
                SmartUtilities canteen = Smart("Canteen", "itemPickup objectDeactivation");
                CanteenControl canteenS = canteen.gameObject.AddComponent<CanteenControl>();
                Click(canteen, canteenS.PickupCanteenWithWater);
                Picks(canteen, 2, CheckPoints.ADVCanteenPickedup);
                Get<Initiator_ObjectDeactivation>(canteen).go = Hidden(1);

                SmartUtilities pit = Smart("FirePit", "itemUse itemPickup spriteLerp eventCallBack dialogue");
                fire = pit.gameObject.AddComponent<FireControl>();
                Click(pit, fire.FirePitSequence);
                Uses(pit, (5, CheckPoints.ADVDryLeavesUsed), (13, CheckPoints.ADVWoodSticksUsed), (17, CheckPoints.SelectCheckpoint));
                Picks(pit, 12, CheckPoints.ADVDryMatchesObtained, true);
                Lerps(pit, 4);
                Get<Initiator_EventCallBack>(pit).eventCallBacks = new[] { On(canteenS.CanteenIsReady), On(audio.StartRainSound), new UnityEvent() };
                Get<SmartSave>(pit).triggerEvents = new[] { new SmartSave.TriggerEvents { triggerCheckpoint = CheckPoints.ADVCanteenIsReady, EventToTrigger = On(fire.CanteenIsReadySegment) } };
                fire.pRain = Fx();
                fire.pSmoke = Fx();
                fire.pFire = Fx();
                fire.pRainHittingGround = Fx();
            });
            return fire;
        }

        // J28: leaves and twigs light the fire, the wet matches give a dry match and the rain, the
        // canteen fills and is picked up, and chapter 8 follows.
        [Fact]
        public void AdvanceFireRainAndCanteenLeadToTheLandmark()
        {
            Harness.Level(7);
            FireControl fire = Advance();
            Give(1, "FirePit");
            Give(0, "FirePit");
            Assert.True(Saved(CheckPoints.ADVDryLeavesUsed) && Saved(CheckPoints.ADVWoodSticksUsed) && Saved(CheckPoints.ADVFireOn));
            Assert.True(fire.pFire.isPlaying);
            Assert.False(Holds(5) || Holds(13));

            Give(2, "FirePit");
            Harness.Wait(1.5f);
            Assert.True(Holds(12) && !Holds(17) && Saved(CheckPoints.ADVDryMatchesObtained));
            Assert.True(fire.pRain.isPlaying);
            Assert.Equal("rain", AudioPlayer.instance.sfxLoopSource1.clip.name);
            Assert.True(AudioPlayer.instance.sfxLoopSource1.isPlaying);
            Assert.False(Harness.Find("Canteen").GetComponent<Collider2D>().enabled);

            Harness.Wait(13);
            Assert.True(Saved(CheckPoints.ADVCanteenIsReady));
            Assert.False(fire.pFire.isPlaying);
            Assert.True(Harness.Find("Canteen").GetComponent<Collider2D>().enabled);
            Assert.True(Harness.Tap("Canteen"));
            Assert.True(Holds(2) && Saved(CheckPoints.ADVCanteenPickedup));
            Assert.Equal(new[] { 7, 15, 8 }, Harness.ScenesWithin(10));
        }

        [Fact]
        public void AdvanceFirePitRules()
        {
            Harness.Level(7);
            FireControl fire = Advance();
            Assert.True(Harness.Tap("FirePit"));
            Assert.Equal("We have to keep going.", Said);
            Harness.Wait(5);
            Give(3, "FirePit");
            Assert.True(GameManager.instance.dialogueActive && Holds(14));
            Harness.Wait(5);
            Give(0, "FirePit");
            Give(2, "FirePit");
            Assert.True(Holds(17) && !fire.pFire.isPlaying && !GameManager.instance.dialogueActive);
            Give(1, "FirePit");
            Assert.True(Saved(CheckPoints.ADVFireOn) && fire.pFire.isPlaying);

            // A reload at the canteen's checkpoint sets the end of the rain.
            Harness.Level(7);
            GameManager.instance.checkPoints.Add(CheckPoints.ADVCanteenIsReady.ToString());
            fire = Advance();
            Harness.Wait(0.1f);
            Assert.True(fire.pRain.isPlaying && !fire.pFire.isPlaying && !fire.GetComponent<Collider2D>().enabled);
            Assert.True(Harness.Tap("Canteen"));
            Assert.True(Holds(2));
        }
        #endregion

        #region Landmark (8)
        static void Landmark()
        {
            Harness.Story(() =>
            {
                new GameObject("LandmarkAudio").AddComponent<AudioControl_Landmark>().audioClips = new[] { Play.GameData.Clip("wind") };
                SmartUtilities start = Smart("LandmarkStory", "dialogue eventCallBack");
                start.gameObject.AddComponent<LandmarkControl>();
                Get<Initiator_EventCallBack>(start).eventCallBacks = new UnityEvent[1];

                SignalLightControl light = Smart("SignalLight", "playAnimation").gameObject.AddComponent<SignalLightControl>();
                SmartUtilities knife = Smart("Knife", "itemPickup spriteLerp eventCallBack");
                KnifePickupControl knifeS = knife.gameObject.AddComponent<KnifePickupControl>();
                Click(knife, knifeS.PickupKnife);
                Picks(knife, 11, CheckPoints.LMKKnifePickup);
                Lerps(knife, 1);
                Get<Initiator_EventCallBack>(knife).eventCallBacks = new UnityEvent[2];
                knife.gameObject.SetActive(false);

                SmartUtilities jikyle = Smart("Jikyle", "dialogue particle cameraActions spriteLerp eventCallBack");
                FlashbackControl flashback = jikyle.gameObject.AddComponent<FlashbackControl>();
                Click(jikyle, flashback.FlashBackScene);
                jikyle.GetComponent<Collider2D>().enabled = false;
                Get<Initiator_Particles>(jikyle).particle = Hidden(4);
                Lerps(jikyle, 2);

                SmartUtilities soldier = Smart("EnemySoldier", "dialogue objectDeactivation eventCallBack moveTranslate playAnimation");
                ForestSoldierControl soldierS = soldier.gameObject.AddComponent<ForestSoldierControl>();
                soldier.transform.position = new Vector3(12.7f, 0, 0);
                Click(soldier, soldierS.TouchEnemySoldier);
                Get<Initiator_ObjectDeactivation>(soldier).go = new[] { null, knife.gameObject, Hidden(1)[0] };
                Get<Initiator_EventCallBack>(soldier).eventCallBacks = new[] { On(flashback.ActivateJikyle), On(light.ActivateSignal), On(light.DeactivateSignal) };
                Get<SmartSave>(soldier).triggerEvents = new[] { new SmartSave.TriggerEvents { triggerCheckpoint = CheckPoints.LMKFlashBackHappened, EventToTrigger = On(soldierS.FlashBackHasHappened) } };
                Get<Initiator_EventCallBack>(jikyle).eventCallBacks = new[] { On(soldierS.SoldierMoveToLeftEdge) };

                SmartUtilities tape = Smart("DuctTape", "itemPickup");
                Click(tape, tape.MasterPickupItem);
                Picks(tape, 9, CheckPoints.LMKDuctTapePickup);
                SmartUtilities radio = Smart("Radio", "itemUse spriteLerp eventCallBack dialogue");
                RadioFix radioS = radio.gameObject.AddComponent<RadioFix>();
                Click(radio, radioS.FixRadio);
                radioS.radioWaves = new GameObject("RadioWaves", typeof(Animator));
                Uses(radio, (14, CheckPoints.LMKMetalBarFixed), (9, CheckPoints.LMKDuctTapeFixed));
                Lerps(radio, 2);
                Get<Initiator_EventCallBack>(radio).eventCallBacks = new UnityEvent[1];
                Get<SmartSave>(radio).triggerEvents = new[] { new SmartSave.TriggerEvents { triggerCheckpoint = CheckPoints.LMKMetalBarFixed, EventToTrigger = On(radioS.MetalBarIsOn) } };
            });
        }

        // J29: the story start, the soldier, Jikyle's flashback, the signal, the knife and the radio
        // fixed with tape and metal, then chapter 9.
        [Fact]
        public void LandmarkSoldierFlashbackKnifeAndRadioLeadToBattlefield()
        {
            Harness.Level(8);
            Landmark();
            Harness.Send("LandmarkStory", "StartLandmarkStory");
            Harness.Wait(0.6f);
            Assert.Equal("wind", AudioPlayer.instance.sfxLoopSource1.clip.name);
            Assert.Equal("Where am I?", Said);
            Assert.True(Harness.Tap("DialogueBg") && Harness.Tap("DialogueBg"));
            Harness.Wait(4.5f);
            Assert.False(Harness.Find("LandmarkStory").GetComponent<LandmarkControl>().enabled);

            Assert.True(Harness.Tap("EnemySoldier"));
            Assert.Equal("Let's go.", Said);
            Harness.Wait(5.6f);
            Transform soldier = Harness.Find("EnemySoldier").transform;
            Assert.Equal(4.7f, soldier.position.x, 3);
            Assert.True(Saved(CheckPoints.LMKEnemyClicked) && Saved(CheckPoints.LMKEnemyAppeared));
            Assert.True(Harness.Find("Jikyle").GetComponent<Collider2D>().enabled);

            Assert.True(Harness.Tap("Jikyle"));
            Harness.Wait(0.6f);
            Assert.Equal("We have to keep going.", Said);
            Harness.Wait(11.5f);
            Assert.True(GameManager.instance.camZoomOn);
            Assert.Equal(3.8f, Camera.main.orthographicSize, 3);
            Harness.Wait(6);
            Assert.True(Saved(CheckPoints.LMKFlashBackHappened));
            Assert.Equal(5, Camera.main.orthographicSize, 3);
            Harness.Wait(9.2f);
            Assert.True(Saved(CheckPoints.LMKEnemyInPosition));
            Assert.True(soldier.GetComponent<Collider2D>().enabled);
            Assert.Equal(-12.3f, soldier.position.x, 3);

            Assert.True(Harness.Tap("EnemySoldier"));
            Assert.True(Saved(CheckPoints.LMKSoldierSignaled));
            Assert.True(Harness.Find("SignalLight").GetComponent<Animator>().GetBool("activateSignal"));
            Harness.Wait(8.5f);
            Assert.False(Harness.Find("SignalLight").GetComponent<Animator>().GetBool("activateSignal"));
            Assert.True(Saved(CheckPoints.LMKKnifeCanBePickup));
            Assert.True(Harness.Tap("Knife") && Harness.Tap("DuctTape"));
            Assert.True(Holds(11) && Holds(9) && Saved(CheckPoints.LMKKnifePickup));
            Harness.Wait(5);
            Assert.False(soldier.gameObject.activeSelf);

            Give(4, "Radio");
            Assert.False(Saved(CheckPoints.LMKRadioFixed));
            Give(1, "Radio");
            Assert.True(Saved(CheckPoints.LMKRadioFixed) && !Holds(9) && !Holds(14));
            Assert.True(Harness.Find("RadioWaves").GetComponent<Animator>().GetBool("play"));
            Assert.Equal("It is quiet here.", Said);
            Harness.Wait(2);
            Assert.Equal("Look over there.", Said);
            Assert.Equal(new[] { 8, 15, 9 }, Harness.ScenesWithin(12));
        }

        [Fact]
        public void LandmarkRadioTakesBothPartsAndReloadsRestoreThem()
        {
            Harness.Level(8);
            Landmark();
            Give(2, "Radio");
            Give(1, "Radio");
            Assert.True(Holds(2) && !Holds(14) && Saved(CheckPoints.LMKMetalBarFixed) && !Saved(CheckPoints.LMKRadioFixed));
            Assert.True(Harness.Tap("DuctTape"));
            Give(1, "Radio");
            Assert.True(Saved(CheckPoints.LMKRadioFixed) && !Holds(9));

            // A reload after the flashback, with the metal on: the soldier goes to the same spot,
            // and the tape alone fixes the radio.
            Harness.Level(8);
            GameManager.instance.checkPoints.AddRange(new[] { "LMKFlashBackHappened", "LMKMetalBarFixed" });
            Landmark();
            Harness.Wait(9.1f);
            Assert.True(Saved(CheckPoints.LMKEnemyInPosition));
            Assert.Equal(-12.3f, Harness.Find("EnemySoldier").transform.position.x, 3);
            Assert.True(Harness.Tap("DuctTape"));
            Give(3, "Radio");
            Assert.True(Saved(CheckPoints.LMKRadioFixed) && Holds(14));
        }
        #endregion
    }
}
