/*
 * Tests the pause menu and the panels reached from it: sound fading, language switching, the
 * volume sliders, the settings tabs and links, data deletion and chapter selection. Open pauses
 * the game and taps a button on the pause panel, waiting 0.6 s after each step. Sources groups the
 * audio sources into the two soundtrack sources and the system and effect sources, which the two
 * sliders set separately. Saved values are checked after GameManager.instance.Load().
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The color of the selected tab and the current or chosen chapter; the others are white.
        /// </summary>
        static readonly Color Orange = new Color32(245, 145, 25, 255);

        static Animator Anim(string name)
        {
            return Harness.Find(name).GetComponent<Animator>();
        }

        static Text Text(string name)
        {
            return Harness.Find(name).GetComponent<Text>();
        }

        /// <summary>Pauses and opens a panel from the pause panel, as the player does.</summary>
        static void Open(string pauseButton)
        {
            Assert.True(Harness.Tap("PauseButton"));
            Assert.Equal(0f, Time.timeScale);
            Harness.Wait(0.6f);
            Assert.True(Harness.Tap(pauseButton));
            Harness.Wait(0.6f);
        }

        /// <summary>
        /// With music true this returns the two soundtrack sources. Otherwise it returns the system
        /// source first, then the effect and loop sources, and that order matters because the pause
        /// test skips index 0.
        /// </summary>
        static AudioSource[] Sources(bool music)
        {
            AudioPlayer a = AudioPlayer.instance;
            return music ? new[] { a.soundtrackSource, a.soundtrackSource2 }
                : new[] { a.sysSource, a.sfxSource1, a.sfxSource2, a.sfxSource3, a.sfxSource4, a.sfxLoopSource1, a.sfxLoopSource2, a.sfxLoopSource3 };
        }

        // Pausing stops time and fades the sound out, Resume brings back both, To title goes through 15.
        [Fact]
        public void PauseStopsTimeAndSoundAndResumeBringsThemBack()
        {
            Harness.Level(2);
            Harness.Find("BGMSlider").GetComponent<Slider>().value = 0.6f;
            Harness.Find("SFXSlider").GetComponent<Slider>().value = 0.8f;
            Harness.Wait(3);

            Assert.True(Harness.Tap("PauseButton"));
            Harness.Wait(1);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Anim("PanelPause").GetBool("fadeIn"));
            // After 1 s paused, both soundtracks and every effect source are at volume 0. The
            // system source, skipped with Skip(1), is not checked.
            Assert.All(Sources(true).Concat(Sources(false).Skip(1)), s => Assert.Equal(0f, s.volume));

            Assert.True(Harness.Tap("ResumeButton"));
            Harness.Wait(2);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Anim("PanelPause").GetBool("fadeIn"));
            // Resume brings the music back to its slider value of 0.6 and the effects to 0.8
            // within 2 s.
            Assert.All(Sources(true), s => Assert.Equal(0.6f, s.volume));
            Assert.All(Sources(false).Skip(1), s => Assert.Equal(0.8f, s.volume));

            Open("TitleButton");
            // The title button leaves through 15 to scene 1 within 6 s.
            Assert.Equal(new[] { 2, 15, 1 }, Harness.ScenesWithin(6));
        }

        // Japanese from the settings panel switches texts, fonts, item names and the next dialogue, and is saved.
        [Fact]
        public void JapaneseAndEnglishSwitchTheTextsAndAreSaved()
        {
            Harness.Level(7);
            Inventory inventory = Harness.Find("Inventory").GetComponent<Inventory>();
            // Chapter 7 starts with twigs in slot 0, shown with the English name before the
            // switch.
            Assert.Equal("Twigs", inventory.itemNames[0].text);
            Open("SettingsButton");

            // Japanese rewrites the menu texts and sets their font to FontJPN at size 26, against
            // 31 in English. It also renames the held items and saves language 1.
            Assert.True(Harness.Tap("JapaneseButton"));
            Assert.Equal("再開", Text("ResumeButton").text);
            Assert.Equal("設定", Text("TabSettings").text);
            Assert.Same(Play.GameData.FontJPN, Text("ResumeButton").font);
            Assert.Equal(26, Text("ResumeButton").fontSize);
            Assert.Equal(new[] { "小枝", "枯れ葉", "湿ったマッチ", "金属片" }, inventory.itemNames.Take(4).Select(t => t.text));
            Assert.Same(Play.GameData.FontJPN, inventory.itemNames[0].font);
            GameManager.instance.Load();
            Assert.Equal(1, GameManager.instance.systemInfo["language"]);

            Assert.True(Harness.Tap("CloseButton"));
            // With the panel closed, dialogue 1 now shows its Japanese name and line.
            Harness.Send("DialogueManager", "DisplayDialogue", 1);
            Assert.Equal("先に進まないと。", Text("DialogueText").text);
            Assert.Equal("ジキル", Text("Name").text);

            Harness.Wait(6);
            Open("SettingsButton");
            // English restores the texts, font, size and item names, saves language 0, and
            // dialogue 1 is English again.
            Assert.True(Harness.Tap("EnglishButton"));
            Assert.Equal("Resume", Text("ResumeButton").text);
            Assert.Same(Play.GameData.FontENG, Text("ResumeButton").font);
            Assert.Equal(31, Text("ResumeButton").fontSize);
            Assert.Equal("Twigs", inventory.itemNames[0].text);
            GameManager.instance.Load();
            Assert.Equal(0, GameManager.instance.systemInfo["language"]);
            Assert.True(Harness.Tap("CloseButton"));
            Harness.Send("DialogueManager", "DisplayDialogue", 1);
            Assert.Equal("We have to keep going.", Text("DialogueText").text);
        }

        // The sliders set the sources and the save, and show the saved volumes when a level starts.
        [Fact]
        public void TheSlidersSetTheSourcesAndTheSave()
        {
            Harness.Level(2);
            Open("SettingsButton");
            // Each slider sets its whole group of sources at once and writes sfxVol or bgmVol to
            // the save.
            Harness.Find("SFXSlider").GetComponent<Slider>().value = 0.3f;
            Assert.All(Sources(false), s => Assert.Equal(0.3f, s.volume));
            Harness.Find("BGMSlider").GetComponent<Slider>().value = 0.7f;
            Assert.All(Sources(true), s => Assert.Equal(0.7f, s.volume));
            GameManager.instance.Load();
            Assert.Equal(0.3f, GameManager.instance.volume["sfxVol"]);
            Assert.Equal(0.7f, GameManager.instance.volume["bgmVol"]);

            // The test goes back to the title and starts again, which loads scene 2 through 15.
            // The new level's sliders then show the saved volumes.
            Assert.True(Harness.Tap("CloseButton"));
            Harness.Wait(1);
            Open("TitleButton");
            Harness.Wait(6);
            Assert.True(Harness.Tap("StartButton"));
            Assert.Equal(new[] { 1, 15, 2 }, Harness.ScenesWithin(10));
            Assert.Equal(0.3f, Harness.Find("SFXSlider").GetComponent<Slider>().value);
            Assert.Equal(0.7f, Harness.Find("BGMSlider").GetComponent<Slider>().value);
        }

        // The settings panel opens on tab 0; tabs, how to play and the links.
        [Fact]
        public void TheSettingsTabsHowToPlayAndLinks()
        {
            Harness.Level(2);
            Open("SettingsButton");
            // Tab 0 starts selected: it is orange and takes no tap.
            Assert.True(Anim("PanelSettings").GetBool("fadeIn"));
            Assert.Equal(Orange, Text("TabSettings").color);
            Assert.False(Harness.Tap("TabSettings"));

            string[] tabs = { "TabSettings", "TabShare", "TabCredits", "TabReset" };
            string[] flags = { "settings", "share", "credits", "reset" };
            // Tabs are visited in the order 1, 2, 3, 0. Each time only the chosen tab's animator
            // flag is set, only it is orange, and only it ignores raycasts, so it cannot be tapped
            // again.
            foreach (int tab in new[] { 1, 2, 3, 0 })
            {
                Assert.True(Harness.Tap(tabs[tab]));
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal(i == tab, Anim("PanelSettings").GetBool(flags[i]));
                    Assert.Equal(i == tab ? Orange : Color.white, Text(tabs[i]).color);
                    Assert.Equal(i != tab, Text(tabs[i]).raycastTarget);
                }
            }

            Assert.True(Harness.Tap("HowToPlayButton"));
            Assert.True(Anim("PanelSettings").GetBool("howToPlay"));
            Harness.Wait(0.3f);
            Assert.True(Harness.Tap("HowToPlayClose"));
            Assert.False(Anim("PanelSettings").GetBool("howToPlay"));

            string[] links = { "WebsiteButton", "PrivacyButton", "GooglePlayButton", "FacebookButton", "TwitterButton",
                "GooglePlusButton", "YouTubeButton", "InstagramButton" };
            // Each link button opens one URL. The taps are 0.5 s apart, and the URLs are recorded
            // in tap order.
            foreach (string link in links)
            {
                Harness.Wait(0.5f);
                Assert.True(Harness.Tap(link));
            }
            Harness.Wait(0.5f);
            Assert.Equal(new[] { "http://studio.example/", "http://studio.example/privacy/",
                "https://play.google.com/store/apps/details?id=com.example.game", "https://www.facebook.com/examplestudio/",
                "https://twitter.com/examplestudio", "https://plus.google.com/000000000000000000000",
                "https://www.youtube.com/channel/UC0000000000000000000000", "https://www.instagram.com/examplestudio/" },
                Application.openedUrls);
        }

        // Delete all data asks first, then wipes the save and quits after 3 seconds.
        [Fact]
        public void DeleteAllDataAsksWipesAndQuits()
        {
            Harness.Level(7);
            Open("SettingsButton");
            Assert.True(Harness.Tap("TabReset"));
            // The prompt takes no tap until DeleteText reveals it. By 0.6 s it is fully shown, and
            // DeleteText takes no more taps.
            Assert.False(Harness.Tap("AreYouSureText"));
            Assert.True(Harness.Tap("DeleteText"));
            Harness.Wait(0.6f);
            Assert.Equal(1f, Text("AreYouSureText").canvasRenderer.GetAlpha());
            Assert.False(Harness.Tap("DeleteText"));

            // Confirming hides the close button and blocks the tabs. It also empties system info,
            // the unlocked scenes and the inventory in the save, and a quit is requested between
            // 2.9 s and 3.1 s later.
            Assert.True(Harness.Tap("AreYouSureText"));
            Assert.False(Harness.Find("PanelSettings").transform.Find("CloseButton").gameObject.activeSelf);
            Assert.False(Harness.Tap("TabSettings"));
            GameManager.instance.Load();
            Assert.Empty(GameManager.instance.systemInfo);
            Assert.Empty(GameManager.instance.scenesUnlocked);
            Assert.Empty(GameManager.instance.inventory);
            Harness.Wait(2.9f);
            Assert.False(Engine.QuitRequested);
            Harness.Wait(0.2f);
            Assert.True(Engine.QuitRequested);
        }

        // The chapters panel marks the chapters from the save; confirming one restarts it with its items.
        [Fact]
        public void ChapterSelectRestartsAnUnlockedChapterWithItsItems()
        {
            Harness.Level(7);
            // As an earlier run left them: chapters 2 to 4 unlocked, progress in chapter 7.
            GameManager.instance.scenesUnlocked.AddRange(new[] { 2, 3, 4 });
            GameManager.instance.checkPoints.Add(CheckPoints.ADVFireOn.ToString());
            Open("ChaptersButton");
            // The current chapter, 7, is orange, unlocked chapter 4 is white, locked chapter 8 is
            // at half alpha, and the current-scene label is shown.
            Assert.Equal(Orange, Text("Chapter7").color);
            Assert.Equal(Color.white, Text("Chapter4").color);
            Assert.Equal(0.5f, Text("Chapter8").color.a);
            Assert.Equal(1f, Text("CurrentSceneText").canvasRenderer.GetAlpha());

            // Choosing chapter 4 moves the highlight and shows the unlocked label. The final
            // confirmation only takes a tap after ConfirmationText has been tapped.
            Assert.True(Harness.Tap("Chapter4"));
            Harness.Wait(0.2f);
            Assert.Equal(Orange, Text("Chapter4").color);
            Assert.Equal(Color.white, Text("Chapter7").color);
            Assert.Equal(1f, Text("UnlockedText").canvasRenderer.GetAlpha());
            Assert.False(Harness.Tap("FinalConfirmationText"));
            Assert.True(Harness.Tap("ConfirmationText"));
            Assert.True(Harness.Tap("FinalConfirmationText"));
            // Restarting chapter 4 goes 7, 15, 4. Its starting items, ids 8 and 10, fill the first
            // two slots, the checkpoints reset to SceneStarted, sceneIndex is 4 and time is back
            // at 1.
            Assert.Equal(new[] { 7, 15, 4 }, Harness.ScenesWithin(5));

            Inventory inventory = Harness.Find("Inventory").GetComponent<Inventory>();
            Assert.Equal(new[] { "Gel", "Info 1918", "" }, inventory.itemNames.Take(3).Select(t => t.text));
            GameManager.instance.Load();
            Assert.Equal(new[] { 8, 10 }, GameManager.instance.inventory.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "SceneStarted" }, GameManager.instance.checkPoints);
            Assert.Equal(4, GameManager.instance.systemInfo["sceneIndex"]);
            Assert.Equal(1f, Time.timeScale);
        }

        // A locked chapter's confirm takes no tap; a panel's lock ignores taps until its realtime delay ends;
        // the delete prompt resets when the tab changes or the panel closes.
        [Fact]
        public void LocksIgnoreTapsAndTheDeletePromptResets()
        {
            Harness.Level(7);
            // Resume is tapped twice, just after pausing and 0.4 s later, and both taps are taken
            // without effect: time stays at 0 and the panel stays shown. By 0.5 s ChaptersButton
            // works.
            Assert.True(Harness.Tap("PauseButton"));
            Assert.True(Harness.Tap("ResumeButton"));
            Harness.Wait(0.4f);
            Assert.True(Harness.Tap("ResumeButton"));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Anim("PanelPause").GetBool("fadeIn"));
            Harness.Wait(0.1f);
            Assert.True(Harness.Tap("ChaptersButton"));
            Assert.True(Anim("PanelProgress").GetBool("fadeIn"));

            // Chapter 9 is locked, so the locked label shows and ConfirmationText takes no tap.
            Assert.True(Harness.Tap("Chapter9"));
            Harness.Wait(0.2f);
            Assert.Equal(1f, Text("LockedText").canvasRenderer.GetAlpha());
            Assert.False(Harness.Tap("ConfirmationText"));
            Harness.Wait(0.3f);
            // Closing the progress panel restores time to 1. A PauseButton tap right after is
            // taken but leaves time at 1.
            Assert.True(Harness.Tap("ProgressClose"));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Harness.Tap("PauseButton"));
            Assert.Equal(1f, Time.timeScale);

            Harness.Wait(0.5f);
            Open("SettingsButton");
            Text delete = Text("DeleteText"), areYouSure = Text("AreYouSureText");
            // Each round arms the delete prompt and then leaves by another tab or by the close
            // button, 0.6 s or 0.1 s later. Every route returns DeleteText to shown and tappable
            // and hides the prompt.
            foreach ((string leave, float after) in new[] { ("TabShare", 0.6f), ("TabCredits", 0.1f), ("CloseButton", 0.1f) })
            {
                Assert.True(Harness.Tap("TabReset"));
                Assert.True(Harness.Tap("DeleteText"));
                Harness.Wait(after);
                Assert.True(Harness.Tap(leave));
                Harness.Wait(0.6f);
                Assert.Equal(1f, delete.canvasRenderer.GetAlpha());
                Assert.True(delete.raycastTarget);
                Assert.Equal(0f, areYouSure.canvasRenderer.GetAlpha());
                Assert.False(areYouSure.raycastTarget);
            }
        }
    }
}
