using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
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

        /// <summary>
        /// Moves the first map node whose type starts with type to the front and rebuilds the map.
        /// </summary>
        protected static SceneGameData Bring(string type)
        {
            var scenes = FileMgr.GameData.SceneData.scenes;
            var node = scenes.First(s => s.type.StartsWith(type));
            scenes.Remove(node);
            scenes.Insert(0, node);
            SceneMgr.MainScene(false);
            Engine.Frame(Host.Dt);
            return node;
        }

        /// <summary>
        /// Brings the node of that type first and enters it.
        /// </summary>
        protected static SceneGameData EnterNode(string type)
        {
            var node = Bring(type);
            Click("main scene(Clone)/center/scenes/xuanxiang(Clone)/enter");
            return node;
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
