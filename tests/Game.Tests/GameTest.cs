using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Boots the game as the host does, in a new persistent folder, with a fixed Random seed.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Engine.Reset();
            Directory.CreateDirectory(Folder);
            Engine.PersistentDataPath = Folder;
            Engine.LogHandler = s => { };
            UnityEngine.Random.InitState(1);
        }

        protected void Boot()
        {
            Host.Boot();
        }

        protected static GameObject Find(string path)
        {
            return Host.Find(path);
        }

        protected static void Click(string path)
        {
            var go = Find(path);
            Assert.True(go != null, path);
            Engine.Click(go);
            Engine.Frame(Host.Dt);
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(Folder, true);
        }
    }
}
