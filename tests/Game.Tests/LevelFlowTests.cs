/*
 * Tests how a level saves progress, restores it on reload and hands over to the next chapter, and
 * also the inspector actions run by SmartUtilities. SmartSave objects are made by Saver with an
 * activate and a deactivate checkpoint. Chapter changes are checked with Harness.ScenesWithin,
 * which lists the scenes loaded within a span of seconds; in these tests every change passes
 * through scene 15. Saved contents are read after GameManager.instance.Load().
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class LevelFlowTests
    {
        /// <summary>
        /// activateAt is the checkpoint the object needs in order to stay shown, and deactivateAt
        /// is the one that hides it. The reload below shows that SelectCheckpoint in either place
        /// leaves that rule off.
        /// </summary>
        static SmartSave Saver(string name, CheckPoints activateAt, CheckPoints deactivateAt)
        {
            SmartSave save = new GameObject(name).AddComponent<SmartSave>();
            save.activateAtCheckpoint = activateAt;
            save.deactivateAtCheckpoint = deactivateAt;
            return save;
        }

        // SmartSave stores a checkpoint once, with or without the progress button's animation,
        // and on a reload hides objects and fires the restore events by checkpoint.
        [Fact]
        public void SmartSaveStoresCheckpointsAndRestoresTheLevelOnReload()
        {
            Harness.Level(7);
            Harness.Story(() => Saver("Saver", CheckPoints.SelectCheckpoint, CheckPoints.SelectCheckpoint));
            Harness.Wait(0.1f);
            Animator progress = Harness.Find("ProgressButton").GetComponent<Animator>();
            // SaveCheckPointNoAnim stores the checkpoint and advances hintID without playing the
            // progress button, while SaveCheckPoint plays it. The second, identical save is stored
            // only once, as the list after Load shows, with SceneStarted first.
            Harness.Send("Saver", "SaveCheckPointNoAnim", "ADVDryLeavesUsed");
            Assert.False(progress.GetBool("play"));
            Assert.Equal(1, GameManager.instance.hintID);
            Harness.Send("Saver", "SaveCheckPoint", "ADVWoodSticksUsed");
            Harness.Send("Saver", "SaveCheckPoint", "ADVWoodSticksUsed");
            Assert.True(progress.GetBool("play"));
            Assert.Equal(2, GameManager.instance.hintID);
            GameManager.instance.Load();
            Assert.Equal(new[] { "SceneStarted", "ADVDryLeavesUsed", "ADVWoodSticksUsed" }, GameManager.instance.checkPoints);

            // On reload with DryLeavesUsed and WoodSticksUsed saved, Burnt hides because its
            // deactivate checkpoint is saved. Canteen hides because DryMatchesObtained is not
            // saved, and Fire stays shown.
            SceneManager.LoadScene(7);
            Engine.Step();
            List<string> fired = new List<string>();
            Harness.Story(() =>
            {
                Saver("Burnt", CheckPoints.SelectCheckpoint, CheckPoints.ADVDryLeavesUsed);
                Saver("Canteen", CheckPoints.ADVDryMatchesObtained, CheckPoints.SelectCheckpoint);
                SmartSave fire = Saver("Fire", CheckPoints.ADVWoodSticksUsed, CheckPoints.SelectCheckpoint);
                // Fire gets four restore events, and only the first has dontReturn set. Only the
                // DryLeavesUsed and WoodSticksUsed events fire, in that order.
                CheckPoints[] at = { CheckPoints.ADVDryLeavesUsed, CheckPoints.ADVDryMatchesObtained, CheckPoints.ADVWoodSticksUsed, CheckPoints.SceneStarted };
                fire.triggerEvents = new SmartSave.TriggerEvents[at.Length];
                for (int i = 0; i < at.Length; i++)
                {
                    // A for loop shares i across its iterations, so each listener captures its own
                    // copy of the checkpoint name rather than reading at[i] later.
                    string name = at[i].ToString();
                    fire.triggerEvents[i] = new SmartSave.TriggerEvents { triggerCheckpoint = at[i], dontReturn = i == 0, EventToTrigger = new UnityEvent() };
                    fire.triggerEvents[i].EventToTrigger.AddListener(() => fired.Add(name));
                }
            });
            Harness.Wait(0.1f);
            Assert.False(Harness.Find("Burnt").activeSelf);
            Assert.False(Harness.Find("Canteen").activeSelf);
            Assert.True(Harness.Find("Fire").activeSelf);
            Assert.Equal(new[] { "ADVDryLeavesUsed", "ADVWoodSticksUsed" }, fired);
        }

        // Once its checkpoint is saved, Advance fades out and goes through the loading scene
        // to Landmark, which is unlocked and saved; reloading the saved chapter keeps its checkpoints.
        [Fact]
        public void ClearingALevelOpensTheNextChapterThroughTheLoadingScene()
        {
            Harness.Level(7);
            // Adding the canteen checkpoint straight to the list, with no save call, is enough for
            // the level to start leaving within 5.5 s.
            GameManager.instance.checkPoints.Add(CheckPoints.ADVCanteenPickedup.ToString());
            Harness.Wait(5.5f);
            Assert.True(GameManager.instance.sceneIsChanging);
            Assert.True(Harness.Find("MainMenu").GetComponent<Animator>().GetBool("fadeOut"));
            Assert.True(Harness.Find("SplashImage").GetComponent<Animator>().GetBool("fadeOut"));
            // Within 5 s the scenes run 7, 15, 8. The save then holds chapters 7 and 8 unlocked,
            // sceneIndex 8, only SceneStarted, and four inventory entries.
            Assert.Equal(new[] { 7, 15, 8 }, Harness.ScenesWithin(5));
            GameManager.instance.Load();
            Assert.Equal(new[] { 7, 8 }, GameManager.instance.scenesUnlocked);
            Assert.Equal(8, GameManager.instance.systemInfo["sceneIndex"]);
            Assert.Equal(new[] { "SceneStarted" }, GameManager.instance.checkPoints);
            Assert.Equal(4, GameManager.instance.inventory.Count);

            // Loading scene 15 directly with sceneToOpen set to 8 reaches scene 8 within 1 s and
            // keeps the checkpoint added just before.
            GameManager.instance.checkPoints.Add(CheckPoints.LMKKnifePickup.ToString());
            GameManager.instance.sceneToOpen = 8;
            SceneManager.LoadScene(15);
            Assert.Equal(new[] { 15, 8 }, Harness.ScenesWithin(1));
            Assert.Contains("LMKKnifePickup", GameManager.instance.checkPoints);
        }

        // Every other level manager leaves for its next chapter, on its checkpoints or its
        // SceneChange event; the ending (14) is loaded but not unlocked.
        [Fact]
        public void EveryLevelManagerLeavesForItsNextChapter()
        {
            // Each entry gives a level, the chapter it leads to, and the checkpoints that clear
            // it. A null list means the level is left by sending SceneChange instead.
            var flows = new (int level, int next, CheckPoints[] clear)[]
            {
                (2, 3, null), (3, 4, new[] { CheckPoints.HSPGelPickedup, CheckPoints.HSPYearPickedup }), (4, 5, null), (5, 6, null),
                (6, 7, null), (8, 9, new[] { CheckPoints.LMKRadioFixed }),
                (9, 10, new[] { CheckPoints.BFDTankFireExtinguished, CheckPoints.BFDJikyleHit, CheckPoints.BFDJikyle2Done }),
                (10, 11, null), (11, 12, null), (12, 13, null), (13, 14, null),
            };
            foreach (var flow in flows)
            {
                Harness.Level(flow.level);
                if (flow.clear == null)
                    Harness.Send("LevelManager", "SceneChange");
                else
                    foreach (CheckPoints checkpoint in flow.clear)
                        GameManager.instance.checkPoints.Add(checkpoint.ToString());
                Assert.Equal(new[] { flow.level, 15, flow.next }, Harness.ScenesWithin(14));
                // The unlock check expects false only for 14. So (12, 13) expects 13 to be
                // unlocked, while (13, 14) expects 14 to be absent.
                Assert.Equal(flow.next != 14, GameManager.instance.scenesUnlocked.Contains(flow.next));
            }
        }

        // SmartUtilities' Master methods fade sprites, play and stop particles, (de)activate
        // objects, move bodies, fire callbacks and set the animator; paused particles still
        // advance; the pool hands out its idle objects.
        [Fact]
        public void SmartUtilitiesRunsTheInspectorActions()
        {
            Harness.Level(2);
            int called = 0;
            SpriteRenderer sprite = null;
            GameObject smoke = null, box = null, bullet = null;
            ParticleSystem snow = null;
            ObjectPooler pool = null;
            Harness.Story(() =>
            {
                GameObject actor = new GameObject("Actor");
                SmartUtilities s = actor.AddComponent<SmartUtilities>();
                // One actor carries every Initiator the Master calls below drive, with the
                // matching SmartUtilities flags set.
                s.spriteLerp = s.particle = s.objectDeactivation = s.eventCallBack = s.moveRigidBody = s.moveTranslate = s.playAnimation = true;
                sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
                sprite.transform.parent = actor.transform;
                // The lerp targets the actor itself. The sprite is its child, and the sprite's
                // alpha is what the fades change.
                actor.AddComponent<Initiator_SpriteLerp>().objectsToLerp = new[] { new Initiator_SpriteLerp.ObjectsToLerp { obj = actor } };
                smoke = new GameObject("Smoke", typeof(ParticleSystem));
                smoke.SetActive(false);
                actor.AddComponent<Initiator_Particles>().particle = new[] { smoke };
                box = new GameObject("Box", typeof(Rigidbody2D));
                box.SetActive(false);
                actor.AddComponent<Initiator_ObjectDeactivation>().go = new[] { box };
                actor.AddComponent<Rigidbody2D>();
                actor.AddComponent<Initiator_MoveRigidbody>();
                actor.AddComponent<Initiator_MoveTranslate>();
                UnityEvent call = new UnityEvent();
                call.AddListener(() => called++);
                // The second callback is null, so calling index 1 must leave called at 1.
                actor.AddComponent<Initiator_EventCallBack>().eventCallBacks = new[] { call, null };
                actor.AddComponent<Animator>();
                // UnscaledTimeParticle is expected to keep this system simulating while time is
                // stopped; this is checked after the pause.
                snow = new GameObject("Snow", typeof(ParticleSystem), typeof(UnscaledTimeParticle)).GetComponent<ParticleSystem>();
                bullet = new GameObject("Bullet");
                bullet.SetActive(false);
                pool = new GameObject("Pool").AddComponent<ObjectPooler>();
                // All three pooled types share one inactive object, and two bullets are pooled.
                pool.bulletToPool = pool.sparkToPool = pool.tBulletToPool = bullet;
                pool.bulletsToPool = 2;
            });
            Harness.Wait(0.1f);
            // A 1 s fade of group 0 reaches alpha 0 by 1.2 s, and the fade back in reaches 1.
            Harness.Send("Actor", "MasterFadeOutLerp", 0, 1f);
            Harness.Wait(1.2f);
            Assert.Equal(0f, sprite.color.a);
            Harness.Send("Actor", "MasterFadeInLerp", 0, 1f);
            Harness.Wait(1.2f);
            Assert.Equal(1f, sprite.color.a);

            Harness.Send("Actor", "MasterInitiateParticles", 0);
            Assert.True(smoke.activeSelf && smoke.GetComponent<ParticleSystem>().isPlaying);
            Harness.Send("Actor", "MasterStopParticles", 0);
            // The stop is only visible after one Engine.Step: the object is then inactive and not
            // playing.
            Engine.Step();
            Assert.False(smoke.activeSelf || smoke.GetComponent<ParticleSystem>().isPlaying);
            Harness.Send("Actor", "MasterinitiateAllParticles");
            Assert.True(smoke.activeSelf);
            Harness.Send("Actor", "MasterStopAllParticles");
            Engine.Step();
            Assert.False(smoke.activeSelf);

            // KinematicTrue and KinematicFalse activate the box and set isKinematic to match,
            // while MasterActivateObject only activates it.
            Harness.Send("Actor", "MasterActivateObjectKinematicTrue", 0);
            Assert.True(box.activeSelf && box.GetComponent<Rigidbody2D>().isKinematic);
            Harness.Send("Actor", "MasterDeactivateObject", 0);
            Assert.False(box.activeSelf);
            Harness.Send("Actor", "MasterActivateObjectKinematicFalse", 0);
            Assert.True(box.activeSelf && !box.GetComponent<Rigidbody2D>().isKinematic);
            Harness.Send("Actor", "MasterDeactivateObject", 0);
            Harness.Send("Actor", "MasterActivateObject", 0);
            Assert.True(box.activeSelf);

            Transform actorAt = Harness.Find("Actor").transform;
            // Moving at (2, 0) for 1 s and then stopping leaves x at about 2, checked to one
            // decimal place. Translating at (0, 1) does the same for y.
            Harness.Send("Actor", "MasterMoveRigidBody", 2f, 0f);
            Harness.Wait(1);
            Harness.Send("Actor", "MasterStopRigidBody");
            Harness.Wait(0.5f);
            Assert.Equal(2f, actorAt.position.x, 1);
            Harness.Send("Actor", "MasterMoveTranslate", 0f, 1f);
            Harness.Wait(1);
            Harness.Send("Actor", "MasterStopTranslate");
            Harness.Wait(0.5f);
            Assert.Equal(1f, actorAt.position.y, 1);

            Harness.Send("Actor", "MasterEventCallBack", 0);
            Harness.Send("Actor", "MasterEventCallBack", 1);
            Assert.Equal(1, called);
            // The bool, trigger and state calls all reach the actor's Animator; GetBool reads the
            // jump trigger as set.
            Harness.Send("Actor", "MasterPlayAnimationBool", "walk", true);
            Harness.Send("Actor", "MasterPlayAnimationTrigger", "jump");
            Harness.Send("Actor", "MasterPlayAnimationState", "Idle", 0, 0f);
            Animator anim = Harness.Find("Actor").GetComponent<Animator>();
            Assert.True(anim.GetBool("walk") && anim.GetBool("jump"));
            Assert.Equal("Idle", anim.playedState);

            // Pausing sets the time scale to 0, yet 1 s later the snow has simulated about 1 s.
            Assert.True(Harness.Tap("PauseButton"));
            Assert.Equal(0f, Time.timeScale);
            Harness.Wait(1);
            Assert.Equal(1f, snow.simulatedTime, 1);

            // GetPooledBullet hands out an inactive object. Once both pooled objects are active it
            // returns null.
            GameObject first = pool.GetPooledBullet();
            first.SetActive(true);
            GameObject second = pool.GetPooledBullet();
            Assert.False(second.activeSelf);
            second.SetActive(true);
            Assert.Null(pool.GetPooledBullet());
        }
    }
}
