using System;
using System.IO;
using UnityEngine;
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

        /// <summary>Starts the game at build index 0 as the player does.</summary>
        public static void Boot()
        {
            Play.Program.Start(Fresh());
            Engine.Step();
        }

        public static void Wait(float seconds)
        {
            Engine.Run(seconds);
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
