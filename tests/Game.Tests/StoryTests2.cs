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
            GameObject go = new GameObject(name, typeof(SpriteRenderer), typeof(Collider2D), typeof(Rigidbody2D));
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
                Get<Initiator_SpriteLerp>(s).objectsToLerp[i] = new Initiator_SpriteLerp.ObjectsToLerp { obj = Parts(1)[0] };
        }

        static GameObject[] Parts(int count, bool active = true)
        {
            GameObject[] parts = new GameObject[count];
            for (int i = 0; i < count; i++)
                (parts[i] = new GameObject("Part", typeof(SpriteRenderer), typeof(Animator), typeof(ParticleSystem), typeof(Rigidbody2D), typeof(Collider2D))).SetActive(active);
            return parts;
        }

        static GameObject Tagged(string name, string tag)
        {
            GameObject go = new GameObject(name, typeof(Collider2D));
            go.tag = tag;
            return go;
        }

        static void Hit(string name, string by)
        {
            Harness.Send(name, "OnTriggerEnter2D", Harness.Find(by).GetComponent<Collider2D>());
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
                Get<Initiator_ObjectDeactivation>(canteen).go = Parts(1, false);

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
                Get<Initiator_Particles>(jikyle).particle = Parts(4, false);
                Lerps(jikyle, 2);

                SmartUtilities soldier = Smart("EnemySoldier", "dialogue objectDeactivation eventCallBack moveTranslate playAnimation");
                ForestSoldierControl soldierS = soldier.gameObject.AddComponent<ForestSoldierControl>();
                soldier.transform.position = new Vector3(12.7f, 0, 0);
                Click(soldier, soldierS.TouchEnemySoldier);
                Get<Initiator_ObjectDeactivation>(soldier).go = new[] { null, knife.gameObject, Parts(1, false)[0] };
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

        #region Battlefield 1 (9)
        static void Battlefield()
        {
            Harness.Story(() =>
            {
                AudioControl_Battlefield01 audio = new GameObject("BattleAudio").AddComponent<AudioControl_Battlefield01>();
                audio.audioClips = Array.ConvertAll(new[] { "rain", "engine", "tracks", "blast", "debris" }, Play.GameData.Clip);
                GameObject player = Harness.Find("Player");
                player.AddComponent<SmartUtilities>().dialogue = true;
                BattlefieldOpeningMove opening = player.AddComponent<BattlefieldOpeningMove>();
                opening.rainRight = opening.rainRippleRight = Parts(1)[0];

                SmartUtilities b1 = Smart("Brigade1", "particle timeScale cameraActions");
                Brigade1Control brigade1 = b1.gameObject.AddComponent<Brigade1Control>();
                GameObject[] turrets = Parts(3, false);
                turrets[2].AddComponent<TurretInstantiator>();
                brigade1.soldierOnTank = Parts(1)[0];
                brigade1.soldierOnTank2 = Parts(1)[0];
                brigade1.tanks = brigade1.wheels = brigade1.tankTreads = Parts(1);
                brigade1.turrets = turrets;
                brigade1.soldiers = Parts(9);
                brigade1.souls = Parts(11, false);
                brigade1.groundDeterioration = Parts(1, false);
                Get<Initiator_Particles>(b1).particle = Parts(4, false);
                SmartUtilities b2 = Smart("Brigade2", "particle objectDeactivation timeScale cameraActions");
                BrigadeControl brigade2 = b2.gameObject.AddComponent<BrigadeControl>();
                brigade2.soldierOnTank = brigade2.binoculars = Parts(1)[0];
                brigade2.tanks = brigade2.wheels = brigade2.tankTreads = brigade2.groundDeterioration = Parts(1);
                brigade2.turrets = brigade2.souls = Parts(3);
                brigade2.soldiers = Parts(6);
                Get<Initiator_Particles>(b2).particle = Get<Initiator_ObjectDeactivation>(b2).go = Parts(4, false);
                Brigade3Control brigade3 = new GameObject("Brigade3").AddComponent<Brigade3Control>();
                brigade3.tank = brigade3.turret = brigade3.tankTreads = Parts(1)[0];
                brigade3.wheels = new GameObject[0];

                SmartUtilities tank = Smart("TheTank", "moveRigidBody objectDeactivation particle");
                tank.transform.position = new Vector3(10, 0, 0);
                tank.gameObject.AddComponent<TankSparkControl>();
                TheTankControl tankS = tank.gameObject.AddComponent<TheTankControl>();
                tankS.wheels = Get<Initiator_ObjectDeactivation>(tank).go = Get<Initiator_Particles>(tank).particle = Parts(1, false);
                tankS.tankTreads = Parts(1)[0];
                Cam_FollowTank follow = Harness.Find("CameraManager").GetComponent<Cam_FollowTank>();
                follow.tankToFollow = tank.gameObject;
                follow.minPos.x = -20;
                follow.maxPos.x = 20;
                SmartUtilities water = Smart("TankFire", "itemUse particle");
                water.gameObject.AddComponent<UseCanteenWater>();
                Click(water, water.GetComponent<UseCanteenWater>().ExtinguishTankFire);
                Uses(water, (2, CheckPoints.BFDTankFireExtinguished));
                Get<Initiator_Particles>(water).particle = Parts(1);
                Get<Initiator_Particles>(water).particle[0].GetComponent<ParticleSystem>().Play();

                TheDelanaControl delana = Smart("Delana", "playAnimation").gameObject.AddComponent<TheDelanaControl>();
                TheGournamiControl gournami = Smart("Gournami", "playAnimation dialogue").gameObject.AddComponent<TheGournamiControl>();
                SmartUtilities sand = Smart("Sandbags", "itemPickup itemUse");
                SandBagControl sandS = sand.gameObject.AddComponent<SandBagControl>();
                Click(sand, sandS.PickupSandbags);
                Uses(sand, (11, CheckPoints.BFDSandBagsLoose));
                Picks(sand, 16, CheckPoints.BFDSandBagsPickedup);
                sandS.sandbags = Parts(2);
                Array.ForEach(sandS.sandbags, b => b.GetComponent<Rigidbody2D>().isKinematic = true);
                SmartUtilities shovel = Smart("Shovel", "itemPickup");
                Click(shovel, shovel.MasterPickupItem);
                Picks(shovel, 15, CheckPoints.BFDShovelPickedup);
                SmartUtilities ditch = Smart("Ditch", "itemUse spriteLerp");
                InitialItemsControl ditchS = ditch.gameObject.AddComponent<InitialItemsControl>();
                Click(ditch, ditchS.CreateDitch);
                Uses(ditch, (16, CheckPoints.BFDSandBagsUsed), (15, CheckPoints.BFDShovelUsed));
                Lerps(ditch, 2);
                ditchS.pickupShovel = shovel.gameObject;
                ditchS.pickupCigar = Parts(1)[0];

                SmartUtilities killer = Smart("KillerBullet", "eventCallBack");
                KillerBulletInstantiator killerS = killer.gameObject.AddComponent<KillerBulletInstantiator>();
                killerS.speed = 5;
                killer.gameObject.SetActive(false);
                SmartUtilities jikyle = Smart("Jikyle", "dialogue eventCallBack objectDeactivation timeScale playAnimation");
                TheJikyleControl jikyleS = jikyle.gameObject.AddComponent<TheJikyleControl>();
                Click(jikyle, jikyleS.GoSaveMapSoldier);
                jikyleS.jikyle = jikyle.gameObject;
                jikyleS.lex = jikyleS.lex2 = Parts(1)[0];
                killerS.target = (jikyleS.jikyle2 = Tagged("Jikyle2", "Jikyle2")).transform;
                jikyleS.jikyle2.AddComponent<Animator>();
                Get<Initiator_ObjectDeactivation>(jikyle).go = new[] { null, null, Parts(1)[0], Parts(1)[0], killer.gameObject, Parts(1)[0], Parts(1)[0] };
                Get<Initiator_EventCallBack>(jikyle).eventCallBacks = new UnityEvent[6];
                Get<Initiator_EventCallBack>(jikyle).eventCallBacks[3] = On(killerS.InitiateBullet);
                Get<Initiator_ObjectDeactivation>(jikyle).go[0] = Get<Initiator_ObjectDeactivation>(jikyle).go[1] = Parts(1)[0];

                ObjectPooler pooler = new GameObject("Pooler").AddComponent<ObjectPooler>();
                (pooler.bulletToPool = Tagged("Bullet", "SemiAutoBullet")).AddComponent<BulletProjectile>().speed = 10;
                (pooler.tBulletToPool = Tagged("TBullet", "TankTurretBullet")).SetActive(false);
                pooler.bulletToPool.SetActive(false);
                pooler.sparkToPool = Parts(1, false)[0];
                pooler.bulletsToPool = pooler.sparksToPool = pooler.tBulletsToPool = 2;
                SemiAutoInstantiator guns = new GameObject("EnemyGuns").AddComponent<SemiAutoInstantiator>();
                Tagged("Boundary", "BulletBoundary").AddComponent<BulletBoundary>();
                Tagged("Mine", "EvilBoundary");
                Tagged("Mortar1", "EnemyMortar");
                Tagged("Mortar2", "EnemyMortar");

                SmartUtilities map = Smart("MapSoldier", "playAnimation eventCallBack cameraActions particle timeScale objectDeactivation dialogue");
                MapSoldierControl mapS = map.gameObject.AddComponent<MapSoldierControl>();
                Click(map, mapS.SendJikyleToRescue);
                Get<Initiator_Particles>(map).particle = Get<Initiator_ObjectDeactivation>(map).go = Parts(3, false);
                Get<Initiator_EventCallBack>(map).eventCallBacks = new[] { On(() =>
                {
                    brigade1.MineHasExploded();
                    brigade2.MineHasExploded();
                    brigade3.MineHasExploded();
                    tankS.MineHasExploded();
                    delana.MineHasExploded();
                    gournami.MineExploded();
                    sandS.MineHasExploded();
                    ditchS.MineHasExploded();
                    jikyleS.MineHasExploded();
                    guns.MineHasExploded();
                }), On(audio.Explosion), null, On(jikyleS.GoHelpMapSoldier) };
                SmartUtilities enemy = Smart("EnemySoldier", "moveTranslate playAnimation eventCallBack");
                enemy.gameObject.AddComponent<EnemySoldierControl>();
                Get<Initiator_EventCallBack>(enemy).eventCallBacks = new[] { On(() =>
                {
                    brigade1.TimeToMove();
                    brigade2.TimeToMove();
                    brigade3.TimeToMove();
                    tankS.TimeToMove();
                    delana.TimeToMove();
                    jikyleS.TimeToMove();
                    mapS.TimeToMove();
                    audio.StartTankEngine();
                }) };
            });
        }

        // J30: the opening walk, the mine, the columns and the mortar, the knife, the sandbags and
        // the shovel for the ditch, the rescues, the water and the killer bullet, then chapter 10.
        [Fact]
        public void BattlefieldMineDitchRescuesAndTheKillerBulletLeadToChapter10()
        {
            Harness.Level(9);
            Battlefield();
            Harness.Send("Player", "SceneStart");
            Harness.Send("Player", "OpeningMove");
            Harness.Send("EnemySoldier", "StartEnemySoldier");
            Assert.False(Harness.Find("PlayerController").activeSelf);
            Harness.Wait(7.1f);
            Assert.True(Saved(CheckPoints.BFDEnemyGone) && Harness.Find("CameraManager").GetComponent<Cam_FollowTank>().enabled);
            Harness.Wait(17);
            Assert.Equal("It is quiet here.", Said);
            Harness.Wait(42);
            Assert.True(Harness.Find("Player").GetComponent<Animator>().GetBool("walk"));
            float tankX = Harness.Find("TheTank").transform.position.x;
            Assert.True(tankX < -19);
            Assert.Equal(tankX, Harness.Find("CameraManager").transform.position.x, 0.05f);

            Hit("MapSoldier", "Mine");
            Harness.Send("Player", "MineExplosion");
            Harness.Wait(0.12f);
            Assert.True(Saved(CheckPoints.BFDMineExploded) && GameManager.instance.slowMotionOn);
            Assert.True(Harness.Find("PlayerController").activeSelf);
            Harness.Wait(1.5f);
            Assert.True(Time.timeScale == 1 && !GameManager.instance.slowMotionOn);
            Assert.Equal(0, Harness.Find("Brigade1").GetComponent<Brigade1Control>().tankSpeed);
            Assert.Equal("Where am I?", Said);
            Assert.True(Harness.Tap("DialogueBg") && Harness.Tap("DialogueBg"));
            Harness.Wait(4.5f);
            Hit("Brigade1", "Mortar1");
            Assert.True(Harness.Find("Brigade1").GetComponent<Brigade1Control>().soldierOnTank2.GetComponent<Animator>().GetBool("collapseOnTank2"));

            Give(2, "Sandbags");
            Assert.True(Harness.Tap("Sandbags") && Harness.Tap("Shovel"));
            Assert.True(Saved(CheckPoints.BFDSandBagsLoose) && Holds(16) && Holds(15) && !Holds(11));
            Give(3, "Ditch");
            Give(2, "Ditch");
            Assert.True(Saved(CheckPoints.BFDDitchCreated));
            Assert.True(Harness.Tap("Jikyle"));
            Assert.Equal("We have to keep going.", Said);
            Harness.Wait(11.5f);
            Assert.True(Saved(CheckPoints.BFDJikyle01Done));
            Assert.True(Harness.Tap("MapSoldier"));
            Harness.Wait(18.2f);
            Assert.True(Saved(CheckPoints.BFDSecondTankDestroyed));
            Hit("Brigade2", "Mortar2");
            Assert.False(Harness.Find("Mortar2").activeSelf);
            Give(1, "TankFire");
            Assert.True(Saved(CheckPoints.BFDTankFireExtinguished) && !Holds(2));
            Harness.Wait(14.5f);
            Assert.Equal(0.2f, Time.timeScale);
            Hit("KillerBullet", "Jikyle2");
            Assert.True(Saved(CheckPoints.BFDJikyleHit));
            Harness.Wait(17);
            Assert.True(Saved(CheckPoints.BFDJikyle2Done));
            Assert.Equal(new[] { 9, 15, 10 }, Harness.ScenesWithin(6));
        }
        #endregion
    }
}
