using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Boots the game as the host does, in a new persistent folder, with a fixed Random seed.
    /// An exception the game throws in a frame or a handler fails the test.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        protected readonly List<string> Log = new List<string>();

        protected GameTest()
        {
            Engine.Reset();
            Directory.CreateDirectory(Folder);
            Engine.PersistentDataPath = Folder;
            Engine.LogHandler = Log.Add;
            UnityEngine.Random.InitState(1);
        }

        protected void Boot()
        {
            Host.Boot();
        }

        /// <summary>
        /// From the login screen: new game, the first hero, start; the map opens.
        /// </summary>
        protected void StartRun()
        {
            Boot();
            Click("start scene(Clone)/center/start");
            Click("choose scene(Clone)/center/jixu");
        }

        protected static GameObject Find(string path)
        {
            return Host.Find(path);
        }

        protected static void Click(string path)
        {
            var go = Find(path);
            Assert.True(go != null, "no object " + path);
            Engine.Click(go);
            Engine.Frame(Host.Dt);
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(Folder, true);
            Assert.DoesNotContain(Log, l => l.StartsWith("ERROR"));
        }
    }
}
