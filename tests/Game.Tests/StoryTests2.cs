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
    }
}
