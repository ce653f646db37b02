/*
 * Boots the game through Harness and checks the first-run start path: the default save written to
 * persistentDataPath, the preload notices ended by timers or taps, the language choice offered
 * under a ja-JP culture, and the play button leading through scene 15 to the saved chapter. Each
 * test starts with Harness.Boot and moves time on with Harness.Wait, so every expectation is tied
 * to seconds after boot.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        // A first run writes the defaults, and the notices time out into the title.
        [Fact]
        public void FirstRunWritesTheDefaultsAndReachesTheTitle()
        {
            Harness.Boot();
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "gameInfo.dat")));
            GameManager.instance.Load();
            // First-run defaults are chapter scene 2, language 0 and both volumes at full.
            Assert.Equal(2, GameManager.instance.systemInfo["sceneIndex"]);
            Assert.Equal(0, GameManager.instance.systemInfo["language"]);
            Assert.Equal(1f, GameManager.instance.volume["bgmVol"]);
            Assert.Equal(1f, GameManager.instance.volume["sfxVol"]);

            Harness.Wait(1);
            Assert.True(Harness.Find("PreloadCanvas").GetComponent<Animator>().GetBool("disclaimer"));
            // The title, build index 1, is expected between 17 and 19 seconds after boot: still
            // scene 0 at 17 seconds, scene 1 by 19.
            Harness.Wait(16);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Harness.Wait(2);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void TapsMoveThePreloadNoticesOnAtOnce()
        {
            Harness.Boot();
            Harness.Wait(1);
            // Tapping the disclaimer clears its animator flag at once, and a headphones tap then
            // reaches the title within 2.1 seconds.
            Assert.True(Harness.Tap("Disclaimer"));
            Assert.False(Harness.Find("PreloadCanvas").GetComponent<Animator>().GetBool("disclaimer"));
            Assert.True(Harness.Tap("Headphones"));
            Harness.Wait(2.1f);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void AJapaneseSystemIsOfferedTheLanguageChoice()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The culture is swapped for this test only and restored in finally, so a failing
            // assertion cannot leave later tests running under ja-JP.
            CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
            try
            {
                Harness.Boot();
                Harness.Wait(1);
                Image jpn = Harness.Find("JapaneseButton").GetComponent<Image>();
                // Under ja-JP the language buttons are shown first, and the disclaimer waits until
                // a language is chosen.
                Assert.Equal(1f, jpn.canvasRenderer.GetAlpha());
                Assert.False(Harness.Find("PreloadCanvas").GetComponent<Animator>().GetBool("disclaimer"));
                Assert.True(Harness.Tap("JapaneseButton"));
                Assert.Equal(1, GameManager.instance.systemInfo["language"]);
                Assert.Equal("この物語はフィクションです。", Harness.Find("Disclaimer").GetComponent<Text>().text);
                // Once a language is chosen, the English button no longer takes a tap.
                Assert.False(Harness.Tap("EnglishButton"));
                Harness.Wait(1);
                Assert.True(Harness.Find("PreloadCanvas").GetComponent<Animator>().GetBool("disclaimer"));
                Assert.False(AudioPlayer.instance.sysSource.isPlaying);
                // Reloading shows the choice was written to the file, not only set in memory.
                GameManager.instance.Load();
                Assert.Equal(1, GameManager.instance.systemInfo["language"]);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // Tapping play goes through the loading scene to the saved chapter, which is unlocked.
        [Fact]
        public void TappingPlayOpensTheSavedChapter()
        {
            Harness.Boot();
            Harness.Wait(20);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("title", AudioPlayer.instance.soundtrackSource.clip.name);
            Assert.True(AudioPlayer.instance.soundtrackSource.isPlaying);

            Assert.True(Harness.Tap("StartButton"));
            // Scene 15 sits between the title and chapter 2 on the way in.
            Assert.Equal(new[] { 1, 15, 2 }, Harness.ScenesWithin(10));
            GameManager.instance.Load();
            Assert.Equal(new[] { 2 }, GameManager.instance.scenesUnlocked);
            Assert.Equal(2, GameManager.instance.systemInfo["sceneIndex"]);
            Assert.Contains("SceneStarted", GameManager.instance.checkPoints);
        }
    }
}
