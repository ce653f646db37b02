using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A fresh engine and save folder for each test, with scenes built by play's builder.</summary>
    public static class Harness
    {
        public static string Fresh()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Engine.Reset();
            Application.persistentDataPath = folder;
            Engine.SceneBuilder = Play.SceneBuilder.Build;
            return folder;
        }

        /// <summary>Starts the game at build index 0 as the player does; with developerTools, as a
        /// development build (play's --debug).</summary>
        public static void Boot(bool developerTools = false)
        {
            Play.Program.Start(Fresh(), developerTools);
            Engine.Step();
        }

        /// <summary>Starts the game and goes through the loading scene to a level, as the chapter
        /// select does, with that chapter's starting items.</summary>
        public static void Level(int index, bool developerTools = false)
        {
            Boot(developerTools);
            GameManager.instance.sceneToOpen = index;
            GameManager.instance.ResetInventory = true;
            AudioPlayer.instance.ResetAllAudio();
            SceneManager.LoadScene(15);
            for (int i = 0; i < 1000 && SceneManager.GetActiveScene().buildIndex != index; i++)
                Engine.Step();
            Assert.Equal(index, SceneManager.GetActiveScene().buildIndex);
            Engine.Step();
        }

        /// <summary>Adds a level's story objects as its scene would hold them: Awake runs once all are made.</summary>
        public static void Story(Action build)
        {
            Engine.Build(build);
        }

        public static void Wait(float seconds)
        {
            Engine.Run(seconds);
        }

        /// <summary>Runs the frames and returns the build indexes of the scenes loaded meanwhile.</summary>
        public static List<int> ScenesWithin(float seconds)
        {
            List<int> scenes = new List<int>();
            for (int i = 0; i < (int)Math.Round(seconds / Engine.FrameStep); i++)
            {
                Engine.Step();
                int index = SceneManager.GetActiveScene().buildIndex;
                if (scenes.Count == 0 || scenes[scenes.Count - 1] != index)
                    scenes.Add(index);
            }
            return scenes;
        }

        public static Item Item(int id)
        {
            return Play.GameData.Items.Items[id];
        }

        /// <summary>Whether every named checkpoint is saved; a name that is not a checkpoint throws.</summary>
        public static bool Saved(params string[] checkpoints)
        {
            return checkpoints.All(c => GameManager.instance.checkPoints.Contains(Enum.Parse<CheckPoints>(c).ToString()));
        }

        /// <summary>An inspector event list holding the given calls.</summary>
        public static UnityEvent On(params UnityAction[] calls)
        {
            UnityEvent e = new UnityEvent();
            foreach (UnityAction call in calls)
                e.AddListener(call);
            return e;
        }

        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }

        public static bool Tap(string name)
        {
            bool tapped = Play.Program.Tap(name);
            Engine.Step();
            return tapped;
        }

        public static void Send(string name, string message, params object[] args)
        {
            Assert.True(Engine.SendMessage(Engine.Find(name), message, args) > 0, message + " on " + name);
        }
    }
}
