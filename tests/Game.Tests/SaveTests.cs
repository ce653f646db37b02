/*
 * Checks that GameManager state survives a save and a fresh start through gameInfo.dat, and that
 * Load keeps the in-memory values when that file holds bytes of another format.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        // What GameManager saves comes back in a new GameManager's Awake.
        [Fact]
        public void EverythingSavedComesBackOnTheNextRun()
        {
            string folder = Harness.Fresh();
            // One value is set in each saved dictionary, list and field, so losing any one of them
            // fails its own assertion below.
            GameManager first = new GameObject("GameManager").AddComponent<GameManager>();
            first.systemInfo["language"] = 1;
            first.systemInfo["sceneIndex"] = 7;
            first.volume["bgmVol"] = 0.25f;
            first.inventory[13] = 2;
            first.scenesUnlocked.Add(7);
            first.checkPoints.Add(CheckPoints.ADVFireOn.ToString());
            first.hintID = 3;
            first.Save();
            // Unity runs Destroy only at the end of a frame, so Engine.Step lets the first manager
            // go before the second one's Awake runs.
            Object.Destroy(first.gameObject);
            Engine.Step();

            GameManager second = new GameObject("GameManager").AddComponent<GameManager>();
            // With the first manager gone, the new one is expected to take the singleton slot and
            // read the saved values.
            Assert.Same(second, GameManager.instance);
            Assert.Equal(1, second.systemInfo["language"]);
            Assert.Equal(7, second.systemInfo["sceneIndex"]);
            Assert.Equal(0.25f, second.volume["bgmVol"]);
            Assert.Equal(2, second.inventory[13]);
            Assert.Equal(new[] { 7 }, second.scenesUnlocked);
            Assert.Equal(new[] { "ADVFireOn" }, second.checkPoints);
            Assert.Equal(3, second.hintID);
            Assert.True(File.Exists(Path.Combine(folder, "gameInfo.dat")));
        }

        [Fact]
        public void AFileOfAnotherFormatLeavesTheCurrentValues()
        {
            string folder = Harness.Fresh();
            // Eight bytes that are not in the save format; the values set after Awake must still
            // be there after Load.
            File.WriteAllBytes(Path.Combine(folder, "gameInfo.dat"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
            manager.systemInfo["language"] = 1;
            manager.hintID = 2;
            manager.Load();
            Assert.Equal(1, manager.systemInfo["language"]);
            Assert.Equal(2, manager.hintID);
        }
    }
}
