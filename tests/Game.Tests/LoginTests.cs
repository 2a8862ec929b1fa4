/*
 * Tests the login screen and save loading: tables and an empty save, the continue button across a
 * restart, settings, credits, the quit confirmation, the toast, and upgrades of old saves. Some
 * tests boot the whole game and click through the UI. Others call JsonDataMgr.Init and then
 * FileMgr.LoadGame directly. Each gets a new folder from GameTest.
 */
using System.IO;
using Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoginTests : GameTest
    {
        private const string Login = "start scene(Clone)";

        [Fact]
        public void TablesAndEmptySaveLoadWithoutWriting()
        {
            // With no save file, loading leaves HeroData null and writes nothing to the folder.
            new JsonDataMgr().Init();
            FileMgr.LoadGame();
            Assert.NotEmpty(JsonDataMgr.RoleConfig.hero_config);
            Assert.Null(FileMgr.GameData.HeroData);
            Assert.Empty(Directory.GetFiles(Folder));
        }

        [Fact]
        public void ContinueShowsOnlyWithASavedRunWhichComesBackAfterARestart()
        {
            Boot();
            Assert.Equal("版本号：0." + CommonConfig.version, Find(Login + "/left down/Text").GetComponent<Text>().text);
            // Continue stays hidden while no save exists.
            Assert.False(Find(Login).transform.Find("center/continue").gameObject.activeSelf);
            Click(Login + "/center/start");
            Click("choose scene(Clone)/center/jixu");
            var scenes = FileMgr.GameData.SceneData.scenes.Count;
            Assert.True(File.Exists(Path.Combine(Folder, "Save.json")));

            // Engine.Reset and a null GameData stand for a restart, so the run must come back from
            // Save.json.
            Engine.Reset();
            FileMgr.GameData = null;
            Boot();
            Click(Login + "/center/continue");
            Assert.True(Scene.MainScene.GetMe() != null);
            Assert.Equal(scenes, FileMgr.GameData.SceneData.scenes.Count);
        }

        [Fact]
        public void SettingsKeepTheVolumesAndTheMusicTakesThem()
        {
            Boot();
            Click(Login + "/right up/setting");
            // The sliders are set directly. Closing the screen stores both volumes and applies the
            // music volume to the audio source.
            Find("setting scene(Clone)/center/Image/music").GetComponent<Slider>().value = 0.2f;
            Find("setting scene(Clone)/center/Image/effect").GetComponent<Slider>().value = 0.3f;
            Click("setting scene(Clone)/center/close big");
            Assert.Equal(0.2f, FileMgr.GameData.PlayerData.musicVolume);
            Assert.Equal(0.3f, FileMgr.GameData.PlayerData.audioVolume);
            Assert.Equal(0.2f, MusicMgr.GetMe().audiosource.volume);
            Assert.Null(Find("setting scene(Clone)"));
        }

        [Fact]
        public void CreditsScrollOfferTheUnlockOnceAndCloseToLogin()
        {
            Boot();
            Click(Login + "/center/maker");
            var content = Find("game maker(Clone)/center/Scroll View/Viewport/Content").transform;
            Host.Wait(1);
            // After one second the content has scrolled up. After ten more, IsLook is 1 and a card
            // choice has opened.
            Assert.True(content.localPosition.y > 0);
            Host.Wait(10);
            Assert.Equal(1, FileMgr.GameData.PlayerData.IsLook);
            Assert.NotNull(Find("card choose(Clone)"));
            Click("game maker(Clone)/center/close");
            Assert.NotNull(Find(Login));
        }

        [Fact]
        public void QuitAsksFirstAndOnlyConfirmEnds()
        {
            Boot();
            Click(Login + "/center/quit");
            Click("message1 scene(Clone)/center/Image/quxiao");
            Assert.Null(Find("message1 scene(Clone)"));
            Assert.False(Engine.QuitRequested);
            Click(Login + "/center/quit");
            Click("message1 scene(Clone)/center/Image/queding");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ToastShowsItsText()
        {
            Boot();
            SceneMgr.MessageBox3Ui("hello");
            Assert.Equal("hello", Find("message3 scene(Clone)/center/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void OldSaveWithACardListIsMergedIntoCounts()
        {
            // A save whose cards are a list with two entries of the same Number; loading merges
            // them into one count of 3 and sets version to 1.
            File.WriteAllText(Path.Combine(Folder, "Save.json"),
                "{\"BackpackData\":{\"cards\":[{\"SkillData\":{\"Number\":\"a\"},\"Count\":1},{\"SkillData\":{\"Number\":\"a\"},\"Count\":2}]}}");
            new JsonDataMgr().Init();
            FileMgr.LoadGame();
            Assert.Equal(3, FileMgr.GameData.BackpackData.cards["a"].Count);
            Assert.Equal(1, FileMgr.GameData.version);
        }

        [Fact]
        public void OlderSaveIsBroughtUpToTheCurrentVersion()
        {
            new JsonDataMgr().Init();
            FileMgr.LoadGame();
            // Saved at version 1 with difficultyLock 4; reloading brings it to the current version
            // with difficultyLock 2.
            FileMgr.GameData.version = 1;
            FileMgr.GameData.PlayerData.difficultyLock = 4;
            FileMgr.SaveGame();
            FileMgr.LoadGame();
            Assert.Equal(CommonConfig.version, FileMgr.GameData.version);
            Assert.Equal(2, FileMgr.GameData.PlayerData.difficultyLock);
        }
    }
}
