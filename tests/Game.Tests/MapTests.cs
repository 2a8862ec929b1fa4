/*
 * Drives the map screen end to end through the GameTest helpers. Each test boots or starts a run,
 * clicks UI objects by their scene path, then checks FileMgr.GameData, the objects on screen and
 * the Save.json that Saved reads back. StartWith and the run-start test write gift levels between
 * the start click and the jixu click, so the gifts are in place when the run is built. Node
 * resolves to the map entry whose labels follow scenes[0]. Box is the confirm button of the
 * message1 dialog, and dismissing, praying or rerolling the boss wait for it before taking effect.
 */
using System.IO;
using System.Linq;
using Data;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MapTests : GameTest
    {
        /// <summary>
        /// Instantiated objects carry Unity's "(Clone)" suffix, so every root path includes it.
        /// Node and the reward paths used below are built by appending child names to these roots.
        /// </summary>
        private const string Map = "main scene(Clone)";
        private const string Node = Map + "/center/scenes/xuanxiang(Clone)";
        private const string Box = "message1 scene(Clone)/center/Image/queding";

        /// <summary>
        /// Total profile experience: the current Exp plus the Exp of every gift-level row below the
        /// current Level. For Level 3 and Exp 10 it is 10 plus rows 1 and 2; at Level 1 the range
        /// is empty and the result is just Exp. Level must be at least 1, since Enumerable.Range
        /// throws on a negative count.
        /// </summary>
        private static float ProfileExp()
        {
            var player = FileMgr.GameData.PlayerData;
            return player.Exp + Enumerable.Range(1, player.Level - 1).Sum(l => JsonDataMgr.GetGiftLevelDataByName(l).Exp);
        }

        /// <summary>
        /// Reads back the Save.json written under the test Folder, so assertions check what was
        /// persisted and not only the in-memory GameData.
        /// </summary>
        private GameData Saved()
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GameData>(File.ReadAllText(Path.Combine(Folder, "Save.json")));
        }

        /// <summary>
        /// Login, new game, the given gifts, start.
        /// </summary>
        private void StartWith(string gift, int level)
        {
            Boot();
            Click("start scene(Clone)/center/start");
            // The gift level is written after the start click and before jixu, the click after
            // which the run's state is checked, so the run is built with it.
            FileMgr.GameData.GameGiftData.gifts[gift] = level;
            Click("choose scene(Clone)/center/jixu");
        }

        [Fact]
        public void StartingARunAppliesTheGiftsOpensTheMapAndSaves()
        {
            Boot();
            Click("start scene(Clone)/center/start");
            // With gift5 and gift6 at level 1, the assertions below expect 50 gold, a single equip
            // and two card copies.
            FileMgr.GameData.GameGiftData.gifts["gift5"] = 1;
            FileMgr.GameData.GameGiftData.gifts["gift6"] = 1;
            Click("choose scene(Clone)/center/jixu");
            var data = FileMgr.GameData;
            Assert.Equal(50, data.CurGameRoundData.Gold);
            Assert.Single(data.BackpackData.equips);
            Assert.Equal(2, data.BackpackData.cards.Values.Sum(c => c.Count));
            Assert.True(Scene.MainScene.GetMe() != null);
            // A fresh run shows a Tili label of 30 and builds three node objects under scenes.
            Assert.Equal("30", Find(Map + "/right up/tili").GetComponent<Text>().text);
            Assert.Equal(3, Find(Map + "/center/scenes").transform.childCount);
            // The saved file must agree with the live data on hero name, node count and equips.
            var saved = Saved();
            Assert.Equal(data.HeroData.name, saved.HeroData.name);
            Assert.Equal(data.SceneData.scenes.Count, saved.SceneData.scenes.Count);
            Assert.Single(saved.BackpackData.equips);
        }

        [Fact]
        public void EnteringANodeSpendsStaminaAndOpensItsScreenOrIsRefused()
        {
            StartRun();
            // With Tili at 0, entering is refused with a message3 text and no fight scene is
            // created.
            FileMgr.GameData.SceneData.Tili = 0;
            Click(Node + "/enter");
            Assert.Equal("体力不足!", Find("message3 scene(Clone)/center/Text").GetComponent<Text>().text);
            Assert.True(Scene.FightScene.GetMe() == null);
            FileMgr.GameData.SceneData.Tili = 30;
            // Each tuple holds a node type prefix passed to Bring, the opened screen's name
            // without "(Clone)", and a getter for the UI component that proves the right screen
            // opened. Rest, train and pray share the event scene object and differ only by
            // component.
            var screens = new (string, string, System.Func<GameObject, object>)[]
            {
                ("eventlist_", "event scene", go => go.GetComponent<UI.EventSceneUI>()), ("shop_", "shop", go => go.GetComponent<UI.Shop1UI>()),
                ("rest_", "event scene", go => go.GetComponent<UI.RestSceneUI>()), ("train_", "event scene", go => go.GetComponent<UI.TrainSceneUI>()),
                ("pray_", "event scene", go => go.GetComponent<UI.PraySceneUI>()),
            };
            foreach (var (type, screen, ui) in screens)
            {
                Bring(type);
                Click(Node + "/enter");
                Assert.NotNull(ui(Find(screen + "(Clone)")));
            }
            // Tili is set back to 30 after the five entries above, which spend it, before the
            // fight node is entered.
            Bring("common_");
            FileMgr.GameData.SceneData.Tili = 30;
            Click(Node + "/enter");
            Assert.True(Scene.FightScene.GetMe() != null);
            Assert.NotNull(Find("Battle scene(Clone)"));
        }

        [Fact]
        public void DismissingANodeAsksThenChangesTheListRebuildsAndSaves()
        {
            StartRun();
            var map = Scene.MainScene.GetMe();
            var count = FileMgr.GameData.SceneData.scenes.Count;
            // The first close click only opens the confirm box, so the count must not change until
            // Box is clicked.
            Click(Node + "/close");
            Assert.Equal(count, FileMgr.GameData.SceneData.scenes.Count);
            Click(Box);
            Assert.Equal(count - 1, FileMgr.GameData.SceneData.scenes.Count);
            // After removal, scenes[0] is rest_1 and the map is rebuilt as a new MainScene
            // instance whose Node label follows it. The save holds the shorter list.
            Assert.Equal("rest_1", FileMgr.GameData.SceneData.scenes[0].type);
            Assert.NotSame(map, Scene.MainScene.GetMe());
            Assert.Equal("营火", Find(Node + "/des").GetComponent<Text>().text);
            Assert.Equal(count - 1, Saved().SceneData.scenes.Count);
        }

        [Fact]
        public void StatHelpOpensAndCloses()
        {
            StartRun();
            Click(Map + "/left down/wenhao");
            Assert.NotNull(Find("quality scene(Clone)").GetComponent<UI.PropertyDesUI>());
            Assert.StartsWith("Att:", Find("quality scene(Clone)/center/Text").GetComponent<Text>().text);
            Click("quality scene(Clone)/center/close");
            Assert.Null(Find("quality scene(Clone)"));
        }

        [Fact]
        public void PrayAdRestoresHpAndMpOncePerStage()
        {
            StartRun();
            // Hp and Mp are lowered first so the refill to GetMaxHp and GetMaxMp is observable.
            FileMgr.GameData.HeroData.CurChangeValue.curHp = 10;
            FileMgr.GameData.HeroData.CurChangeValue.curMp = 0;
            Click(Map + "/leftup/Pray");
            Click(Box);
            var player = RoleMgr.GetMe().Player;
            Assert.Equal(player.GetMaxHp(), FileMgr.GameData.HeroData.CurChangeValue.curHp);
            Assert.Equal(player.GetMaxMp(), FileMgr.GameData.HeroData.CurChangeValue.curMp);
            // prayNum reaches 1 in the save and a reward screen opens. A second Pray click in the
            // same stage shows the message3 text and leaves prayNum at 1.
            Assert.Equal(1, Saved().SceneData.prayNum);
            Assert.True(Find("reward scene(Clone)/center/Quality") != null);
            Click(Map + "/leftup/Pray");
            Assert.Equal("已经祈祷过了", Find("message3 scene(Clone)/center/Text").GetComponent<Text>().text);
            Assert.Equal(1, FileMgr.GameData.SceneData.prayNum);
        }

        [Fact]
        public void HpLabelFollowsAChangeOnTheMap()
        {
            StartRun();
            // The hp label shows the floor of curHp; for example, 47.6 shows "47".
            FileMgr.AddCurHp(-10);
            Assert.Equal(Mathf.Floor(FileMgr.GameData.HeroData.CurChangeValue.curHp).ToString(), Find(Map + "/leftup/bloodbar/blood_num/hp").GetComponent<Text>().text);
        }

        [Fact]
        public void BossAdRerollsTheBossOncePerStage()
        {
            StartRun();
            // The map is advanced with NextScene, then the boss node is brought to the front. The
            // change button asks through Box, and after confirming, boss.scene holds a different
            // group.
            FileMgr.NextScene();
            Bring("boss_");
            var boss = FileMgr.GameData.SceneData.scenes[0];
            var group = boss.scene;
            Click(Node + "/change");
            Click(Box);
            // The saved boss counter becomes 1, the node shows the new description and the change
            // button is hidden. A direct AdBoss call afterwards opens no message1 box.
            Assert.Equal(1, Saved().SceneData.boss);
            Assert.NotEqual(group, boss.scene);
            Assert.Equal(boss.des, Find(Node + "/des").GetComponent<Text>().text);
            Assert.False(Find(Map).transform.Find("center/scenes/xuanxiang(Clone)/change").gameObject.activeSelf);
            Scene.MainScene.GetMe().AdBoss();
            Assert.Null(Find("message1 scene(Clone)"));
        }

        [Fact]
        public void FishingIsRepeatableAndGivesARewardOrNothing()
        {
            StartRun();
            // Dismisses the card reward screen the test expects open after StartRun, so the
            // lookups in the loop only see what fishing gives.
            Click("reward scene(Clone)/center/Card/Button");
            Bring("fr_");
            var before = FileMgr.GameData.BackpackData.cards.Values.Sum(c => c.Count) + FileMgr.GameData.BackpackData.equips.Count;
            for (int i = 0; i < 4; i++)
            {
                Click(Node + "/enter");
                // Takes the first reward button found, or Box when the entry gave a dialog
                // instead. A null from Find moves the ?? chain on to the next path.
                var reward = Find("reward scene(Clone)/center/Card/Button") ?? Find("reward scene(Clone)/center/weapon/Button")
                    ?? Find("reward scene(Clone)/center/Gold/Button") ?? Find("reward scene(Clone)/center/Medic/Button") ?? Find(Box);
                Assert.NotNull(reward);
                // A hit on Box is recognised by the object name queding. Otherwise the button is
                // clicked again through its parent's name: Card, weapon, Gold or Medic.
                Click(reward.name == "queding" ? Box : "reward scene(Clone)/center/" + reward.transform.parent.name + "/Button");
            }
            // Four entries take Tili from 30 to 26, one per entry, and fr_1 stays at index 0, so
            // the node is not used up.
            Assert.Equal(26, FileMgr.GameData.SceneData.Tili);
            Assert.Equal("fr_1", FileMgr.GameData.SceneData.scenes[0].type);
            // Either the count of card copies plus equips rose, or gold went above 50.
            Assert.True(FileMgr.GameData.BackpackData.cards.Values.Sum(c => c.Count) + FileMgr.GameData.BackpackData.equips.Count > before
                || FileMgr.GameData.CurGameRoundData.Gold > 50);
        }

        [Fact]
        public void PostGivesTheGift7CardAndIsUsedUp()
        {
            // gift7 at level 1 is the gift under which the stage map test also gets a post_1 node.
            // Its card list is pointed at z_5_1 so the gain can be checked by key.
            StartWith("gift7", 1);
            Click("reward scene(Clone)/center/Card/Button");
            FileMgr.GameData.GameGiftData.cards[0] = "z_5_1";
            Bring("post_");
            var count = FileMgr.GameData.SceneData.scenes.Count;
            Click(Node + "/enter");
            Assert.Equal(1, FileMgr.GameData.BackpackData.cards["z_5_1"].Count);
            Assert.NotNull(Find("reward scene(Clone)/center/Card/Image/bg/skill(Clone)"));
            Click("reward scene(Clone)/center/Card/Button");
            // After the reward is taken, the post node is removed and the list shrinks by one.
            Assert.Equal(count - 1, FileMgr.GameData.SceneData.scenes.Count);
            Assert.DoesNotContain(FileMgr.GameData.SceneData.scenes, s => s.type == "post_1");
        }

        [Fact]
        public void GraveGivesBackTheItemsOfTheLastDeathHere()
        {
            StartRun();
            // The deck is cut to a single z_6_1 before SetDeadData, so the grave must return
            // exactly that card plus one equip.
            FileMgr.GameData.BackpackData.cards.Clear();
            FileMgr.AddCard(JsonDataMgr.GetSkillDataByName("z_6_1"));
            FileMgr.SetDeadData();
            // Quits to login through the right up button and Box, then starts a new run whose
            // grave node is entered.
            Click(Map + "/right up/Button");
            Click(Box);
            Click("start scene(Clone)/center/start");
            Click("choose scene(Clone)/center/jixu");
            Bring("grave_");
            var equips = FileMgr.GameData.BackpackData.equips.Count;
            Click(Node + "/enter");
            Assert.Equal(1, FileMgr.GameData.BackpackData.cards["z_6_1"].Count);
            Assert.Equal(equips + 1, FileMgr.GameData.BackpackData.equips.Count);
            // Each reward screen is taken in turn, after which no grave_1 node remains.
            Click("reward scene(Clone)/center/Card/Button");
            Click("reward scene(Clone)/center/weapon/Button");
            Click("reward scene(Clone)/center/Medic/Button");
            Assert.DoesNotContain(FileMgr.GameData.SceneData.scenes, s => s.type == "grave_1");
        }

        [Fact]
        public void NextStageAdvancesTheLevelAndBuildsItsMap()
        {
            StartRun();
            // The boss node is brought forward and NextLevel(true) is called before next_ is
            // entered with only 3 Tili. The stage then advances to 2 and Tili refills to
            // GetMaxTili.
            Bring("boss_");
            FileMgr.NextLevel(true);
            Bring("next_");
            FileMgr.GameData.SceneData.Tili = 3;
            Click(Node + "/enter");
            Assert.Equal(2, FileMgr.GameData.SceneData.scene);
            Assert.Equal(FileMgr.GetMaxTili(), FileMgr.GameData.SceneData.Tili);
            // The saved stage number must map to the scene_2 table entry, and the down/num label
            // shows the new node count.
            Assert.Equal("scene_2", JsonDataMgr.GetSceneConfigByName("scene_" + Saved().SceneData.scene).Name);
            Assert.Equal(FileMgr.GameData.SceneData.scenes.Count.ToString(), Find(Map + "/down/num").GetComponent<Text>().text);
        }

        [Fact]
        public void WinEndsTheRunThenOffersTheEarnedUnlocksAndTheLogin()
        {
            StartRun();
            // common 2 and pass 1 must yield a run exp of 2 * common_exp + player_exp, and
            // ProfileExp shows that all of it reached the profile.
            FileMgr.GameData.CurGameRoundData.common = 2;
            FileMgr.GameData.CurGameRoundData.pass = 1;
            Bring("win_");
            Click(Node + "/enter");
            var player = FileMgr.GameData.PlayerData;
            Assert.Equal(1, player.GameRoundNum);
            Assert.Equal(2, player.difficultyLock);
            Assert.Equal(1, player.difficulty);
            var exp = UI.EndUI.GetMe().Exp;
            Assert.Equal(2 * CommonConfig.common_exp + CommonConfig.player_exp, exp);
            Assert.Equal(exp, ProfileExp());
            // The run's hero is cleared in memory and in the save, while GameRoundNum 1 is saved.
            Assert.Null(FileMgr.GameData.HeroData);
            Assert.Null(Saved().HeroData);
            Assert.Equal(1, Saved().PlayerData.GameRoundNum);
            // The movie click doubles the profile exp and then hides the movie button.
            Click("end(Clone)/movie");
            Assert.Equal(2 * exp, ProfileExp());
            Assert.False(Find("end(Clone)").transform.Find("movie").gameObject.activeSelf);
            Click("end(Clone)/center/button");
            // card_9 goes from 0 to 1 once the offered card is picked and confirmed. Login then
            // shows no continue button.
            Assert.Equal(0, player.Cards["card_9"]);
            Click("card choose(Clone)/center/Image/skill card/bg/skill(Clone)");
            Click("card choose(Clone)/center/Image/queding");
            Assert.Equal(1, player.Cards["card_9"]);
            Assert.NotNull(Find("start scene(Clone)"));
            Assert.False(Find("start scene(Clone)").transform.Find("center/continue").gameObject.activeSelf);
        }

        [Fact]
        public void QuitToLoginAndContinueBringBackTheRunAlsoAfterARestart()
        {
            StartRun();
            // A node is dismissed first so the restored list differs from a freshly rolled one.
            // The joined types serve as a fingerprint of the list.
            Click(Node + "/close");
            Click(Box);
            Click(Map + "/right up/Button");
            Click(Box);
            var types = string.Join(",", FileMgr.GameData.SceneData.scenes.Select(s => s.type));
            Click("start scene(Clone)/center/continue");
            Assert.Equal("营火", Find(Node + "/des").GetComponent<Text>().text);
            Assert.Equal(types, string.Join(",", FileMgr.GameData.SceneData.scenes.Select(s => s.type)));
            // Engine.Reset and clearing GameData before Boot leave only Save.json to restore from,
            // so continue must rebuild the same list and three node objects.
            Engine.Reset();
            FileMgr.GameData = null;
            Boot();
            Click("start scene(Clone)/center/continue");
            Assert.Equal(types, string.Join(",", FileMgr.GameData.SceneData.scenes.Select(s => s.type)));
            Assert.Equal(3, Find(Map + "/center/scenes").transform.childCount);
        }
    }
}
