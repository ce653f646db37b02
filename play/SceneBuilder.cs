/*
 * Creates, for a build index, the GameObjects the game's scripts look up, fills their fields and
 * wires their buttons, then returns the scene's name. Build sends index 0 to Preload, 1 to Title,
 * 15 to Loading and the others to Level, then adds developer tools when DeveloperTools is set.
 * Title and every level share the UI from SharedUI. Per-level differences come from index checks
 * and from the parallel tables Clearances and Hints, both indexed by build index. Helpers at the
 * end make named, tagged objects, labels with localizer IDs, and Button or EventTrigger wiring.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Unity's scenes are not part of the repository: this builds, for each build index, the objects
    /// its scripts look up, with the tags, child names, components and inspector fields they use,
    /// and the buttons wired as the inspector's OnClick would be. A level's story objects are scene
    /// content and are not built here.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>
        /// Sixteen names, one per build index 0 to 15. Build returns SceneNames[index], so an index
        /// outside that range throws there.
        /// </summary>
        static readonly string[] SceneNames = { "Preload", "Title", "Opening", "Hospital", "Babyroom01", "Arrival", "Forest",
            "Advance", "Landmark", "Battlefield01", "Babyroom02", "Battlefield02", "Reconcile", "Park", "Ending", "Loading" };

        /// <summary>Per build index: the checkpoints its manager waits for, which are also its hint
        /// button's clearances.</summary>
        static readonly CheckPoints[][] Clearances =
        {
            null, null, null,
            new[] { CheckPoints.HSPGelPickedup, CheckPoints.HSPYearPickedup },
            new CheckPoints[0],
            null,
            new[] { CheckPoints.FSTWoodSticksPickedup, CheckPoints.FSTDryLeavesPickedup, CheckPoints.FSTAcornsPickedup,
                    CheckPoints.FSTMatchBoxPickedup, CheckPoints.FSTGrenadePickedup, CheckPoints.FSTGrenadeDropped },
            new[] { CheckPoints.ADVCanteenPickedup },
            new[] { CheckPoints.LMKRadioFixed },
            new[] { CheckPoints.BFDTankFireExtinguished, CheckPoints.BFDJikyleHit, CheckPoints.BFDJikyle2Done },
            new CheckPoints[0],
            new[] { CheckPoints.BFD02BothDead },
            new[] { CheckPoints.RCNLastPartStarted },
            null, null,
        };

        /// <summary>Per build index: the checkpoint each hint unit waits for, in story order.</summary>
        static readonly CheckPoints[][] Hints =
        {
            null, null, null,
            new[] { CheckPoints.HSPOpeningDone, CheckPoints.HSPGelPickedup, CheckPoints.HSPYearPickedup },
            new[] { CheckPoints.FirstDialogueDone, CheckPoints.BBRAnnaIsGone, CheckPoints.BBRMaxBirdPickedup, CheckPoints.BBRGelApplied,
                    CheckPoints.BBRBirdToyFixed, CheckPoints.BBRYearChanged },
            null,
            new[] { CheckPoints.FSTAcornsPickedup, CheckPoints.FSTMatchBoxPickedup, CheckPoints.FSTGrenadePickedup,
                    CheckPoints.FSTRockExploded, CheckPoints.FSTMetalBarPickedup },
            new[] { CheckPoints.ADVDryLeavesUsed, CheckPoints.ADVWoodSticksUsed, CheckPoints.ADVDryMatchesObtained, CheckPoints.ADVCanteenPickedup },
            new[] { CheckPoints.LMKEnemyAppeared, CheckPoints.LMKFlashBackHappened, CheckPoints.LMKSoldierSignaled,
                    CheckPoints.LMKKnifePickup, CheckPoints.LMKRadioFixed },
            new[] { CheckPoints.BFDSandBagsLoose, CheckPoints.BFDSandBagsPickedup, CheckPoints.BFDDitchCreated,
                    CheckPoints.BFDJikyle01Done, CheckPoints.BFDTankFireExtinguished },
            new[] { CheckPoints.BBRYearChanged },
            new[] { CheckPoints.BFD02RadioWorked, CheckPoints.BFD02Tank3Activated, CheckPoints.BFD02BothDead },
            new[] { CheckPoints.RCNCigarGiven, CheckPoints.RCNMatchGiven, CheckPoints.RCNLastPartStarted },
            null, null,
        };

        /// <summary>Whether the developer tools are built too, as in a development build (play's --debug).</summary>
        public static bool DeveloperTools;

        public static string Build(int index)
        {
            // Level handles indices 2 to 14. Other indices outside 0 to 15 fall through to it and
            // fail on its tables.
            switch (index)
            {
                case 0: Preload(); break;
                case 1: Title(); break;
                case 15: Loading(); break;
                default: Level(index); break;
            }
            // The debug canvas is built only in scene 0, and level tools only for 2 to 14, so
            // Title and Loading get neither.
            if (DeveloperTools && index == 0)
                DebugCanvas();
            else if (DeveloperTools && index > 1 && index < 15)
                LevelTools(index);
            return SceneNames[index];
        }

        #region Scenes
        static void Preload()
        {
            // Scene 0 alone creates the GameManager, AudioPlayer and InventoryManager. Its
            // LevelManager gets SystemSettingsManager but no TimeManager, and the splash image
            // sits at the root rather than under a SceneUI.
            new GameObject("GameManager").AddComponent<GameManager>();
            AudioPlayer();
            new GameObject("InventoryManager").AddComponent<InventoryManager>();
            SystemSettings(Obj("LevelManager", null, "LevelManager"));
            Splash(null);
            Camera(null);

            GameObject canvas = Obj("PreloadCanvas");
            canvas.AddComponent<Animator>();
            PreloadControl preload = canvas.AddComponent<PreloadControl>();
            // Both language buttons are untappable, so Program.Tap refuses them unless game code
            // later sets raycastTarget on.
            preload.eng = Untappable(Graphic<Image>("EnglishButton", canvas.transform));
            preload.jpn = Untappable(Graphic<Image>("JapaneseButton", canvas.transform));
            Wire(preload.eng.gameObject, preload.SwitchToEnglish);
            Wire(preload.jpn.gameObject, preload.SwitchToJapanese);
            Wire(Label("Disclaimer", canvas.transform, 1), preload.ClickOnDisclaimer);
            Wire(Label("Headphones", canvas.transform, 2), preload.ClickOnHeadphones);
            Touch();
        }

        static void Title()
        {
            // Indices 1 and up (hint and inventory hidden, no player) return the LevelManager, and
            // the start-screen manager is added to that object.
            GameObject levelManager = SharedUI(1, true, true, false);
            StartScreenManager manager = levelManager.AddComponent<StartScreenManager>();

            GameObject screen = Obj("StartScreen");
            GameObject startButton = Graphic<Image>("StartButton", screen.transform).gameObject;
            startButton.AddComponent<Animator>();
            screen.AddComponent<SmartUtilities>().eventCallBack = true;
            Initiator_EventCallBack events = screen.AddComponent<Initiator_EventCallBack>();
            // The screen's single event callback calls the manager's SceneChange; the
            // SmartUtilities eventCallBack flag accompanies it.
            events.eventCallBacks = new[] { new UnityEvent() };
            events.eventCallBacks[0].AddListener(manager.SceneChange);
            StartScreenControl control = screen.AddComponent<StartScreenControl>();
            control.startButton = startButton;
            Wire(startButton, control.TapToPlay);
            // A label at textID 0 is placed under the start button.
            Label("TapToPlay", startButton.transform, 0);
            Music(GameData.Clip("title"));
        }

        static void Loading()
        {
            // The loading scene builds no SharedUI. It makes its own LevelManager with a
            // TimeManager but no SystemSettingsManager, and an inventory without a SmartCanvas.
            GameObject levelManager = Obj("LevelManager", null, "LevelManager");
            levelManager.AddComponent<TimeManager>();
            Inventory(Obj("SceneUI").transform, false);
            // The same shared ItemList goes to the loading scene's manager, which picks starting
            // items by index.
            levelManager.AddComponent<LoadingSceneManager>().itemList = GameData.Items;
            Camera(null);
            Touch();
        }

        static void Level(int index)
        {
            // Story levels show the hint button and the inventory and have a player; Opening,
            // Arrival, Park and Ending do not.
            bool story = index != 2 && index != 5 && index != 13 && index != 14;
            GameObject levelManager = SharedUI(index, !story, !story, story);
            // SharedUI must run first. It creates the camera tagged "MainCamera", which
            // Camera.main returns, and adds the Cam_Move, Cam_Zoom and SceneOpening components
            // looked up here.
            Cam_Move move = UnityEngine.Camera.main.GetComponent<Cam_Move>();
            move.target = new[] { Obj("CameraTarget").transform };
            UnityEngine.Camera.main.GetComponent<Cam_Zoom>().targetObject = new[] { Obj("ZoomTarget").transform };
            // Every level except Arrival and Ending starts zoomed.
            UnityEngine.Camera.main.GetComponent<SceneOpening>().startZoom = index != 5 && index != 14;
            if (index == 3 || index == 8)
                levelManager.AddComponent<SmartUtilities>().dialogue = true;
            if (index == 3)
                levelManager.AddComponent<SmartSave>();
            // Forest starts with Deer1 inactive. It is handed to an object-deactivation initiator,
            // alongside one event callback with no listener.
            if (index == 6)
            {
                SmartUtilities smart = levelManager.AddComponent<SmartUtilities>();
                smart.objectDeactivation = smart.eventCallBack = true;
                GameObject deer = Obj("Deer1");
                deer.SetActive(false);
                levelManager.AddComponent<Initiator_ObjectDeactivation>().go = new[] { deer };
                levelManager.AddComponent<Initiator_EventCallBack>().eventCallBacks = new[] { new UnityEvent() };
            }
            if (index == 9)
            {
                // Battlefield01 puts the camera under a CameraManager whose Cam_FollowTank starts
                // disabled.
                GameObject cameraManager = Obj("CameraManager", null, "CameraManager");
                cameraManager.AddComponent<Cam_FollowTank>().enabled = false;
                UnityEngine.Camera.main.transform.parent = cameraManager.transform;
            }

            // Entries are class names, qualified with the Game assembly. Index 14's entry is null,
            // so Ending gets no manager of its own.
            Type manager = Type.GetType(new[] { null, null, "OpeningManager", "HospitalManager", "Babyroom01Manager", "ArrivalManager",
                "ForestManager", "AdvanceManager", "LandmarkManager", "Battlefield01Manager", "Babyroom02Manager",
                "Battlefield02Manager", "ReconcileManager", "ParkManager", null }[index] + ", Game");
            if (manager != null)
            {
                LevelManager_Base levelS = (LevelManager_Base)levelManager.AddComponent(manager);
                // The same Clearances row is given to the HintManager in HintPanel.
                levelS.checkpointsToClear = Clearances[index] ?? new CheckPoints[0];
            }
            if (index == 14)
            {
                // EndMenu is parented to the parent of the CanvasManager object, which is the
                // SceneUI root.
                GameObject endMenu = Obj("EndMenu", GameObject.FindWithTag("CanvasManager").transform.parent);
                EndMenuControl end = endMenu.AddComponent<EndMenuControl>();
                end.endScroll = Obj("EndScroll", endMenu.transform);
                end.endScroll.AddComponent<Animator>();
                // Six link labels, with no textID, are wired to EndMenuControl's link methods.
                Wire(Label("EndGooglePlayButton", endMenu.transform), end.GooglePlayLink);
                Wire(Label("EndFacebookButton", endMenu.transform), end.FaceBookLink);
                Wire(Label("EndTwitterButton", endMenu.transform), end.TwitterLink);
                Wire(Label("EndGooglePlusButton", endMenu.transform), end.GooglePlusLink);
                Wire(Label("EndYouTubeButton", endMenu.transform), end.YouTubeLink);
                Wire(Label("EndInstagramButton", endMenu.transform), end.InstagramLink);
            }
            if (Hints[index] != null)
            {
                HintList hints = GameObject.FindWithTag("HintManager").GetComponent<HintList>();
                for (int i = 0; i < Hints[index].Length; i++)
                {
                    GameObject target = Obj("HintTarget" + i);
                    // Hint targets are spaced 3 units apart on x. Hospital's three hints sit at 0,
                    // 3 and 6, and Babyroom01's six reach 15, within the ±20 range set on
                    // Cam_Hint.
                    target.transform.position = new Vector3(3 * i, 0, 0);
                    hints.hintUnits.Add(new HintUnit { checkpoint = Hints[index][i], targetPos = target.transform });
                }
            }
            // Ending gets a BGMControl with no clip, Park gets "ending song", and every other
            // level gets "level music".
            Music(index == 14 ? null : GameData.Clip(index == 13 ? "ending song" : "level music"));
        }
        #endregion

        #region The shared level UI
        /// <summary>The UI that the title and every level share; returns the LevelManager.</summary>
        static GameObject SharedUI(int index, bool hideHint, bool hideInventory, bool withPlayer)
        {
            // SceneUI is the root for CanvasManager, inventory, splash, flash image and panels;
            // the managers, player and camera stay at the scene root.
            Transform ui = Obj("SceneUI").transform;
            GameObject levelManager = Obj("LevelManager", null, "LevelManager");
            levelManager.AddComponent<TimeManager>();
            SystemSettings(levelManager);

            CanvasManager canvas = Obj("CanvasManager", ui, "CanvasManager").AddComponent<CanvasManager>();
            canvas.hideHint = hideHint;
            canvas.hideInventory = hideInventory;
            Inventory(ui, true);
            Splash(ui);
            // The flash image starts disabled and untappable.
            Untappable(Graphic<Image>("FlashImage", ui, "FlashImage")).enabled = false;

            GameObject player = null;
            if (withPlayer)
            {
                player = Obj("Player", null, "Player");
                player.AddComponent<Rigidbody2D>();
                player.AddComponent<Animator>();
                PlayerControl control = player.AddComponent<PlayerControl>();
                // The three portal effects are ordered idle, start, walk. The player is clamped to
                // x between -8 and 8, inside the camera follow limits of ±20.
                control.pPortals = new[] { Obj("PortalIdle", player.transform).AddComponent<ParticleSystem>(),
                    Obj("PortalStart", player.transform).AddComponent<ParticleSystem>(),
                    Obj("PortalWalk", player.transform).AddComponent<ParticleSystem>() };
                control.playerClamp = true;
                control.minPos = new Vector2(-8, 0);
                control.maxPos = new Vector2(8, 0);
            }
            GameObject camera = Camera(null);
            camera.AddComponent<Cam_ShakeFlash>();
            Cam_Zoom zoom = camera.AddComponent<Cam_Zoom>();
            // The camera follows only when there is a player to follow.
            zoom.followCam = withPlayer;
            zoom.parallaxCam = true;
            camera.AddComponent<Cam_Move>().speed = 2;
            Cam_Hint hint = camera.AddComponent<Cam_Hint>();
            hint.minX = -20;
            hint.maxX = 20;
            if (withPlayer)
            {
                Cam_Follow follow = camera.AddComponent<Cam_Follow>();
                follow.minPos = new Vector3(-20, 0, 0);
                follow.maxPos = new Vector3(20, 0, 0);
            }
            camera.AddComponent<Cam_BgParallax>().smoothing = 4;
            SmartCamera smart = camera.AddComponent<SmartCamera>();
            smart.useShakeFlash = smart.useZoom = smart.useMove = true;
            camera.AddComponent<SceneOpening>();

            MainMenu(ui, canvas);
            PausePanel(ui);
            SettingsPanel(ui);
            ProgressPanel(ui);
            // The hint panel and HintManager exist only where the hint is shown, which Level's
            // Hints loop depends on.
            if (!hideHint)
                HintPanel(ui, index);
            // Only indices 2 to 13 get dialogue, so Data/Dialogues must hold 2 to 13's files in
            // both languages.
            if (index > 1 && index < 14)
                Dialogue(ui, index);
            if (withPlayer)
                PlayerController(ui);
            Touch();
            return levelManager;
        }

        static void MainMenu(Transform ui, CanvasManager canvas)
        {
            GameObject menu = Obj("MainMenu", ui, "MainMenu");
            menu.AddComponent<Animator>();
            PanelMainMenuController mainMenu = menu.AddComponent<PanelMainMenuController>();
            mainMenu.pauseBtn = Graphic<Image>("PauseButton", menu.transform);
            // Pause and hint buttons are wired to the main menu controller; the progress button
            // only gets an Animator here.
            Wire(mainMenu.pauseBtn.gameObject, mainMenu.DisplayPausePanel);
            Image hintButton = Graphic<Image>("HintButton", menu.transform, "HintButton");
            hintButton.gameObject.AddComponent<Animator>();
            hintButton.gameObject.AddComponent<SmartCanvas>().uIType = SmartCanvas.UIType.HintButton;
            Wire(hintButton.gameObject, mainMenu.DisplayHintPanel);
            Graphic<Image>("ProgressButton", menu.transform, "ProgressButton").gameObject.AddComponent<Animator>();
        }

        static void PausePanel(Transform ui)
        {
            GameObject panel = Obj("PanelPause", ui, "PanelPause");
            panel.AddComponent<Animator>();
            PanelPauseController pause = panel.AddComponent<PanelPauseController>();
            // Pause buttons use textIDs 3 to 6.
            Wire(Label("ResumeButton", panel.transform, 3), pause.Resume);
            Wire(Label("SettingsButton", panel.transform, 4), pause.DisplaySettingsPanel);
            Wire(Label("ChaptersButton", panel.transform, 5), pause.DisplayProgressPanel);
            Wire(Label("TitleButton", panel.transform, 6), pause.ToTitleScreen);
        }

        static void SettingsPanel(Transform ui)
        {
            GameObject panel = Obj("PanelSettings", ui, "PanelSettings");
            panel.AddComponent<Animator>();
            PanelSettingsController settings = panel.AddComponent<PanelSettingsController>();
            Transform t = panel.transform;
            settings.titleTexts = new Text[4];
            string[] tabs = { "TabSettings", "TabShare", "TabCredits", "TabReset" };
            for (int i = 0; i < 4; i++)
            {
                // Copying i gives each lambda its own tab. A for loop's variable is shared across
                // iterations, so capturing i would make every tab call MenuSelect(4).
                int tab = i;
                // The four tabs use textIDs 7 to 10.
                settings.titleTexts[i] = Label(tabs[i], t, 7 + i).GetComponent<Text>();
                Wire(settings.titleTexts[i].gameObject, () => settings.MenuSelect(tab));
            }
            settings.bgmSlider = Obj("BGMSlider", t, "BGMSlider").AddComponent<Slider>();
            // Both listeners ignore the slider value and call the parameterless handlers.
            settings.bgmSlider.onValueChanged.AddListener(value => settings.BGMValueChanged());
            settings.sfxSlider = Obj("SFXSlider", t, "SFXSlider").AddComponent<Slider>();
            settings.sfxSlider.onValueChanged.AddListener(value => settings.SFXValueChanged());
            settings.delete = Label("DeleteText", t, 17).GetComponent<Text>();
            Wire(settings.delete.gameObject, settings.PreDeleteAllData);
            // Warning, confirmation and "deleted" texts cannot be tapped. The last two also start
            // at alpha 0, so Show skips them until game code changes them.
            settings.warning = Untappable(Label("WarningText", t, 18).GetComponent<Text>());
            settings.areYouSure = Hidden(Label("AreYouSureText", t, 19).GetComponent<Text>());
            Wire(settings.areYouSure.gameObject, settings.DeleteAllData);
            settings.deleted = Hidden(Label("DeletedText", t, 20).GetComponent<Text>());
            settings.closeButton = Graphic<Image>("CloseButton", t).gameObject;
            Wire(settings.closeButton, settings.CloseSettingsPanel);
            Wire(Label("EnglishButton", t), settings.SwitchToEnglish);
            Wire(Label("JapaneseButton", t), settings.SwitchToJapanese);
            Wire(Label("HowToPlayButton", t, 14), settings.DisplayHowToPlay);
            Wire(Label("HowToPlayClose", t), settings.CloseHowToPlay);
            Wire(Label("WebsiteButton", t, 15), settings.VisitOurWebsite);
            Wire(Label("PrivacyButton", t, 16), settings.GoToPrivacyPage);
            Wire(Label("GooglePlayButton", t), settings.GooglePlayLink);
            Wire(Label("FacebookButton", t), settings.FaceBookLink);
            Wire(Label("TwitterButton", t), settings.TwitterLink);
            Wire(Label("GooglePlusButton", t), settings.GooglePlusLink);
            Wire(Label("YouTubeButton", t), settings.YouTubeLink);
            Wire(Label("InstagramButton", t), settings.InstagramLink);
        }

        static void ProgressPanel(Transform ui)
        {
            GameObject panel = Obj("PanelProgress", ui, "PanelProgress");
            panel.AddComponent<Animator>();
            PanelProgressController progress = panel.AddComponent<PanelProgressController>();
            Transform t = panel.transform;
            progress.sceneNames = new Text[14];
            // Only entries 2 to 13 are filled; 0 and 1 stay null. Chapter i takes textID 24 + i,
            // so Chapter2 is 26 and Chapter13 is 37, after the confirmation texts' 21 to 25.
            for (int i = 2; i < 14; i++)
            {
                // Copied for the same reason as the tab index: each lambda needs its own scene
                // number.
                int scene = i;
                progress.sceneNames[i] = Label("Chapter" + i, t, 24 + i).GetComponent<Text>();
                Wire(progress.sceneNames[i].gameObject, () => progress.SceneSelection(scene));
            }
            progress.currentSceneText = Hidden(Label("CurrentSceneText", t, 21).GetComponent<Text>());
            progress.unlockedText = Hidden(Label("UnlockedText", t, 22).GetComponent<Text>());
            progress.lockedText = Hidden(Label("LockedText", t, 23).GetComponent<Text>());
            progress.confirmationText = Hidden(Label("ConfirmationText", t, 24).GetComponent<Text>());
            Wire(progress.confirmationText.gameObject, progress.PreStartNewScene);
            progress.finalConfirmationText = Hidden(Label("FinalConfirmationText", t, 25).GetComponent<Text>());
            Wire(progress.finalConfirmationText.gameObject, progress.StartNewScene);
            // The arrow starts hidden, and the close image is wired to CloseProgressPanel.
            progress.arrow = Hidden(Graphic<Image>("Arrow", t));
            Wire(Graphic<Image>("ProgressClose", t).gameObject, progress.CloseProgressPanel);
        }

        static void HintPanel(Transform ui, int index)
        {
            GameObject managerObject = Obj("HintManager", null, "HintManager");
            managerObject.AddComponent<Animator>();
            // The HintList starts empty; Level adds one HintUnit per Hints entry after SharedUI
            // returns.
            managerObject.AddComponent<HintList>();
            HintManager manager = managerObject.AddComponent<HintManager>();
            manager.hintFinger = Obj("HintFinger", managerObject.transform);
            manager.itemImage = Obj("ItemImage", manager.hintFinger.transform).AddComponent<SpriteRenderer>();
            manager.checkpointClearances = Clearances[index] ?? new CheckPoints[0];

            GameObject panel = Obj("PanelHint", ui, "PanelHint");
            panel.AddComponent<Animator>();
            PanelHintController hint = panel.AddComponent<PanelHintController>();
            // Hint panel labels use textIDs 39, 40 and 38; the HintClose image has none.
            Wire(Label("WatchAdButton", panel.transform, 39), hint.ShowRewardedAd);
            Wire(Label("CloseButton", panel.transform, 40), hint.CloseHintPanel);
            Wire(Label("NoInternetClose", panel.transform, 38), hint.CloseNoAds);
            Wire(Graphic<Image>("HintClose", panel.transform).gameObject, hint.CloseThisHint);
        }

        static void Dialogue(Transform ui, int index)
        {
            GameObject managerObject = Obj("DialogueManager", null, "DialogueManager");
            // GameData.Dialogues reads the level's files as the scene is built, so a missing or
            // malformed file fails the build.
            managerObject.AddComponent<DialogueList>().dialogueUnits = GameData.Dialogues(index);
            DialogueManager manager = managerObject.AddComponent<DialogueManager>();
            manager.speakerListS = GameData.Speakers;
            manager.fontENG = GameData.FontENG;
            manager.fontJPN = GameData.FontJPN;

            GameObject panel = Obj("PanelDialogue", ui, "PanelDialogue");
            panel.AddComponent<Animator>();
            panel.AddComponent<SmartCanvas>().uIType = SmartCanvas.UIType.Dialogue;
            PanelDialogueController dialogue = panel.AddComponent<PanelDialogueController>();
            Image background = Untappable(Graphic<Image>("DialogueBg", panel.transform, "DialogueBg"));
            // The background is wired to ContinueDialogue but is untappable, so a tap reaches it
            // only if game code turns raycastTarget on.
            Wire(background.gameObject, dialogue.ContinueDialogue);
            Graphic<Image>("FaceImage", background.transform);
            Graphic<Text>("Name", background.transform);
            Graphic<Text>("DialogueText", background.transform);
            // The next-line image is neither tappable nor wired.
            Untappable(Graphic<Image>("NextLineBtn", background.transform));
        }

        static void PlayerController(Transform ui)
        {
            GameObject controller = Obj("PlayerController", ui, "PlayerController");
            controller.AddComponent<Animator>();
            controller.AddComponent<PanelPlayerControlController>();
            controller.AddComponent<SmartCanvas>().uIType = SmartCanvas.UIType.PlayerController;
            MoveButtonControl left = Graphic<Image>("LeftButton", controller.transform).gameObject.AddComponent<MoveButtonControl>();
            // Program.Hold fires PointerDown on press and PointerUp then PointerClick on release;
            // only the first two have entries here.
            Press(left.gameObject, left.MoveLeft, left.StopMovingLeft);
            MoveButtonControl right = Graphic<Image>("RightButton", controller.transform).gameObject.AddComponent<MoveButtonControl>();
            Press(right.gameObject, right.MoveRight, right.StopMovingRight);
        }
        #endregion

        #region The developer tools
        /// <summary>The debug canvas, kept across scene loads: the state overlay and its clear buttons,
        /// the FPS counter, the screenshot button and the dropdown, whose container shows the slot info.</summary>
        static void DebugCanvas()
        {
            Transform canvas = Obj("DebugCanvas").AddComponent<DebugCanvas>().transform;
            // The slot text is placed inside the dropdown's container, while the other texts sit
            // directly on the canvas.
            DebugDropDown dropDown = Label("DropDown", canvas).AddComponent<DebugDropDown>();
            dropDown.container = Obj("Container", canvas);
            Wire(dropDown.gameObject, dropDown.OpenCloseContainer);
            DebugDisplay display = Obj("DebugDisplay", canvas).AddComponent<DebugDisplay>();
            display.text0 = Graphic<Text>("SystemInfoText", canvas);
            display.text1 = Graphic<Text>("VolumeText", canvas);
            display.text2 = Graphic<Text>("SlotsText", dropDown.container.transform);
            display.text3 = Graphic<Text>("CheckPointsText", canvas);
            display.text4 = Graphic<Text>("HintIDText", canvas);
            display.text5 = Graphic<Text>("HintWatchedText", canvas);
            Wire(Label("ClearSystemInfo", canvas), display.ClearSystemInfo);
            Wire(Label("ClearSlots", canvas), display.ClearSlots);
            Wire(Label("ClearProgress", canvas), display.ClearProgress);
            Text fps = Graphic<Text>("FPS", canvas);
            // The FPS text is given to the FPSDisplay on its own object.
            fps.gameObject.AddComponent<FPSDisplay>().show = fps;
            ScreenshotTaker screenshot = Label("Screenshot", canvas).AddComponent<ScreenshotTaker>();
            Wire(screenshot.gameObject, screenshot.TakeScreenShot);
        }

        /// <summary>A level's developer buttons: the dialogue stepper, where the level has dialogues,
        /// and add and remove buttons for the first two items.</summary>
        static void LevelTools(int index)
        {
            Transform tools = Obj("DebugTools").transform;
            // Ending, index 14, has no dialogue (SharedUI builds it only for 2 to 13), so it gets
            // no tester.
            if (index < 14)
            {
                GameObject tester = Label("DialogueTester", tools);
                tester.AddComponent<SmartUtilities>().dialogue = true;
                Wire(tester, tester.AddComponent<DialogueTester>().ShowDialogue);
            }
            // The first two item rows get add and remove buttons; both buttons act through one
            // DebugAddItem.
            for (int i = 0; i < 2; i++)
            {
                DebugAddItem item = Label("AddItem" + i, tools).AddComponent<DebugAddItem>();
                item.itemToAdd = GameData.Items.Items[i];
                Wire(item.gameObject, item.AddItem);
                Wire(Label("RemoveItem" + i, tools), item.RemoveItem);
            }
        }
        #endregion

        #region Parts
        static void AudioPlayer()
        {
            GameObject go = Obj("AudioPlayer", null, "AudioPlayer");
            AudioPlayer player = go.AddComponent<AudioPlayer>();
            // Five system clips are made; each is a new empty clip from GameData.Clip.
            go.AddComponent<SystemSoundControl>().systemAudioClips = new[] { GameData.Clip("button"), GameData.Clip("start"),
                GameData.Clip("pickup"), GameData.Clip("select"), GameData.Clip("use") };
            // Each source lives on its own named child of the AudioPlayer object.
            AudioSource Source(string name) => Obj(name, go.transform).AddComponent<AudioSource>();
            player.sysSource = Source("SysSource");
            player.soundtrackSource = Source("Soundtrack");
            player.soundtrackSource2 = Source("Soundtrack2");
            player.sfxSource1 = Source("SFX1");
            player.sfxSource2 = Source("SFX2");
            player.sfxSource3 = Source("SFX3");
            player.sfxSource4 = Source("SFX4");
            player.sfxLoopSource1 = Source("SFXLoop1");
            player.sfxLoopSource2 = Source("SFXLoop2");
            player.sfxLoopSource3 = Source("SFXLoop3");
            // Both soundtrack sources start at volume 0.
            player.soundtrackSource.volume = player.soundtrackSource2.volume = 0;
        }

        static void SystemSettings(GameObject levelManager)
        {
            SystemSettingsManager settings = levelManager.AddComponent<SystemSettingsManager>();
            // GameData.Text does not cache, so every scene that calls this reads both system files
            // again.
            settings.tAsset_ENG = GameData.Text("system.eng.txt");
            settings.tAsset_JPN = GameData.Text("system.jpn.txt");
            settings.fontENG = GameData.FontENG;
            settings.fontJPN = GameData.FontJPN;
        }

        static void Inventory(Transform ui, bool smartCanvas)
        {
            GameObject go = Obj("Inventory", ui, "Inventory");
            go.AddComponent<Animator>();
            Inventory inventory = go.AddComponent<Inventory>();
            inventory.itemList = GameData.Items;
            inventory.fontENG = GameData.FontENG;
            inventory.fontJPN = GameData.FontJPN;
            // The global:: prefix is needed because this class has a method named Inventory, which
            // would otherwise shadow the type in an expression.
            for (int i = 0; i < global::Inventory.numSlots; i++)
            {
                int slot = i;
                Image image = Graphic<Image>("Slot" + i, go.transform);
                // Each slot's image, name and sparkle start disabled. A disabled Graphic fails
                // Reachable, so empty slots cannot be tapped.
                image.enabled = false;
                Text name = Graphic<Text>("ItemName", image.transform);
                name.enabled = false;
                Image sparkle = Graphic<Image>("Sparkle", image.transform);
                sparkle.enabled = false;
                ItemEffect effect = image.gameObject.AddComponent<ItemEffect>();
                effect.iImage = image;
                effect.iName = name;
                effect.sparkle = sparkle;
                inventory.itemImages[i] = image;
                inventory.itemNames[i] = name;
                // The slot index is copied so each slot's lambda selects its own slot.
                Wire(image.gameObject, () => inventory.SelectItem(slot));
            }
            if (smartCanvas)
                go.AddComponent<SmartCanvas>().uIType = SmartCanvas.UIType.Inventory;
        }

        static void Splash(Transform ui)
        {
            // Untappable, and parented to the root when ui is null, as in Preload.
            Image splash = Untappable(Graphic<Image>("SplashImage", ui, "SplashImage"));
            splash.gameObject.AddComponent<Animator>();
            splash.gameObject.AddComponent<SplashImageController>();
        }

        static GameObject Camera(Transform parent)
        {
            // The "MainCamera" tag is what makes Camera.main return this camera. The method is
            // named Camera, so other code here writes UnityEngine.Camera.main.
            GameObject camera = Obj("MainCamera", parent, "MainCamera");
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);
            return camera;
        }

        static void Touch()
        {
            GameObject circle = Obj("TouchCircle");
            circle.AddComponent<Animator>();
            // The touch circle's Animator is handed to the TouchEffect.
            Obj("TouchEffect").AddComponent<TouchEffect>().touchCircle = circle;
        }

        static void Music(AudioClip clip)
        {
            BGMControl bgm = Obj("BGMControl").AddComponent<BGMControl>();
            bgm.bgmClip = clip;
            // A clip passed as null is kept as is; both drone clips are set regardless.
            bgm.droneClips = new[] { GameData.Clip("drone 1"), GameData.Clip("drone 2") };
        }
        #endregion

        #region Helpers
        static GameObject Obj(string name, Transform parent = null, string tag = null)
        {
            GameObject go = new GameObject(name);
            // A null parent leaves the object at the scene root.
            go.transform.parent = parent;
            if (tag != null)
                go.tag = tag;
            return go;
        }

        static T Graphic<T>(string name, Transform parent, string tag = null) where T : Graphic
        {
            // The Graphic is created with its object and tag in one step.
            return Obj(name, parent, tag).AddComponent<T>();
        }

        /// <summary>A Text, localized by the system texts when textID is given.</summary>
        static GameObject Label(string name, Transform parent, int textID = -1)
        {
            Text text = Graphic<Text>(name, parent);
            // The label's text starts as its own name, so Show has something to print even before
            // any localizer runs. A textID of -1, the default, adds no localizer.
            text.text = name;
            if (textID >= 0)
                text.gameObject.AddComponent<TextLocalizer>().textID = textID;
            return text.gameObject;
        }

        static T Untappable<T>(T graphic) where T : Graphic
        {
            // Program.Reachable rejects any Graphic with raycastTarget off.
            graphic.raycastTarget = false;
            return graphic;
        }

        static T Hidden<T>(T graphic) where T : Graphic
        {
            // Alpha 0 keeps Show from printing the text, and Untappable keeps Tap from reaching
            // it.
            graphic.canvasRenderer.SetAlpha(0);
            return Untappable(graphic);
        }

        /// <summary>A Button whose OnClick calls the method, as the inspector wires it.</summary>
        static void Wire(GameObject go, UnityAction call)
        {
            (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(call);
        }

        /// <summary>An EventTrigger calling down on press and up on release.</summary>
        static void Press(GameObject go, UnityAction down, UnityAction up)
        {
            // Each call adds a new EventTrigger with one PointerDown entry and one PointerUp
            // entry.
            UnityEngine.EventSystems.EventTrigger trigger = go.AddComponent<UnityEngine.EventSystems.EventTrigger>();
            UnityEngine.EventSystems.EventTrigger.Entry press = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown };
            press.callback.AddListener(down);
            UnityEngine.EventSystems.EventTrigger.Entry release = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp };
            release.callback.AddListener(up);
            trigger.triggers.Add(press);
            trigger.triggers.Add(release);
        }
        #endregion
    }
}
