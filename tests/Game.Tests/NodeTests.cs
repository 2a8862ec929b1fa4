/*
 * Drives the event, rest, pray and train node screens. StartAt starts a run, takes the first node
 * of a type, optionally swaps its scene, and enters it through EnterNode. Each test clicks the
 * numbered choose options and compares hero stats, gold, cards and Tili before and after. It then
 * confirms the reward screen that follows. Cost reads an option's price label so price rises can
 * be checked, and Cards totals card copies across the backpack.
 */
using System.Linq;
using Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class NodeTests : GameTest
    {
        /// <summary>
        /// Options sit under this root as choose1 to choose4, each with a cost label. Reward is the
        /// root of the reward screen, closed through its Card, Gold or Quality button.
        /// </summary>
        private const string Node = "event scene(Clone)/center/Image/";
        private const string Reward = "reward scene(Clone)/center/";

        /// <summary>
        /// Starts a run, puts the first node of that type first on the map, rebuilds the map and enters it.
        /// </summary>
        private SceneGameData StartAt(string type, string scene = null)
        {
            StartRun();
            // First throws InvalidOperationException when the run holds no node of that type.
            var node = FileMgr.GameData.SceneData.scenes.First(s => s.type == type);
            // A null scene keeps the rolled one; the tests pass event_1 or event_2 to get a known
            // event.
            node.scene = scene ?? node.scene;
            return EnterNode(type);
        }

        private static string Cost(int n)
        {
            return Find(Node + "choose" + n + "/cost").GetComponent<Text>().text;
        }

        private static int Cards()
        {
            // Counts copies across all cards, so a gain of one shows even when the card was
            // already held.
            return FileMgr.GameData.BackpackData.cards.Values.Sum(c => c.Count);
        }

        [Fact]
        public void EventOptionPaysRollsAndItsEndCodeKeepsHidesOrCloses()
        {
            // choose2 of event_1 either costs 5 hp and gives a card, or costs 10 hp and gives
            // nothing else. The card count tells which, and the reward screen to close follows
            // from it. Precision 3 compares to three decimals.
            var node = StartAt("eventlist_1", "event_1");
            var hero = FileMgr.GameData.HeroData;
            var hp = hero.CurChangeValue.curHp;
            var cards = Cards();
            Click(Node + "choose2");
            var won = Cards() == cards + 1;
            Assert.Equal(won ? hp - 5 : hp - 10, hero.CurChangeValue.curHp, 3);
            Click(Reward + (won ? "Card" : "Quality") + "/Button");
            Assert.All(Enumerable.Range(1, 4), i => Assert.NotNull(Find(Node + "choose" + i)));

            // With curHp at 3 the option is refused: hp stays and no reward screen opens.
            hero.CurChangeValue.curHp = 3;
            Click(Node + "choose2");
            Assert.Equal(3, hero.CurChangeValue.curHp);
            Assert.Null(Find("reward scene(Clone)"));

            // choose1 brings gold to 70, and after its reward it disappears while choose4 stays.
            Click(Node + "choose1");
            Assert.Equal(70, FileMgr.GetGold());
            Click(Reward + "Gold/Button");
            Assert.Null(Find(Node + "choose1"));
            Assert.NotNull(Find(Node + "choose4"));

            // choose4 has two outcomes, checked together. After its reward the whole event closes
            // and the node is removed from the map.
            Click(Node + "choose4");
            var ep = hero.EventProperty;
            Assert.True(ep.Luck == -2 && ep.Strength == -1 || ep.Agility == 1 && ep.Intellect == 1 && ep.Strength == 0);
            Click(Reward + "Quality/Button");
            Assert.Null(Find("event scene(Clone)"));
            Assert.DoesNotContain(node, FileMgr.GameData.SceneData.scenes);
        }

        [Fact]
        public void AnEventHealOfAThirdOfMaxHpHealsAThird()
        {
            StartAt("eventlist_1", "event_2");
            // The loaded table row is edited to Gailv 1 and Reward_num one third. With hp 10 the
            // heal must reach 10 + GetMaxHp / 3; for a max of 120 that is 50.
            var choose = JsonDataMgr.GetEventDataConfigByName("event_2").Choose2;
            choose.Gailv = 1;
            choose.Reward_num = 1 / 3f;
            var hero = FileMgr.GameData.HeroData;
            hero.CurChangeValue.curHp = 10;
            Click(Node + "choose2");
            Assert.Equal(10 + RoleMgr.GetMe().Player.GetMaxHp() / 3, hero.CurChangeValue.curHp, 3);
        }

        [Fact]
        public void RestHealsCopiesACardAtLevelOneAndLevelsUpEachDearer()
        {
            StartAt("rest_1");
            var skills = FileMgr.GameData.BackpackData.curSkills;
            // All seven skill slots are emptied and only slot 3 holds z_1_2, so the copy option
            // must yield z_1_1.
            for (int i = 0; i < 7; i++)
            {
                skills[i] = null;
            }
            skills[3] = JsonDataMgr.GetSkillDataByName("z_1_2");
            var hero = FileMgr.GameData.HeroData;
            hero.CurChangeValue.curHp = 10;

            // choose1 heals half of max hp. choose2 adds z_1_1 and raises its label to 3, and
            // choose3 raises the hero to level 2 and its label to 5. Tili ends at 30 - 2 - 2 - 3 =
            // 23, the prices paid before each rise.
            Click(Node + "choose1");
            Assert.Equal(10 + RoleMgr.GetMe().Player.GetMaxHp() * 0.5f, hero.CurChangeValue.curHp, 3);
            Click(Reward + "Quality/Button");
            Click(Node + "choose2");
            Assert.Equal(1, FileMgr.GameData.BackpackData.cards["z_1_1"].Count);
            Assert.Equal("(体力消耗:3)", Cost(2));
            Click(Reward + "Card/Button");
            Click(Node + "choose3");
            Assert.Equal(2, hero.level);
            Assert.Equal("(体力消耗:5)", Cost(3));
            Assert.Equal(30 - 2 - 2 - 3, FileMgr.GetTili());
        }

        [Fact]
        public void PrayEmptiesAChosenSkillSlotForGoldAndSellsLuckOnce()
        {
            StartAt("pray_1");
            var skills = FileMgr.GameData.BackpackData.curSkills;
            Assert.NotNull(skills[0]);
            // choose1 opens skilldrop. Picking the first slot's card and confirming empties
            // curSkills[0], closes the drop screen, leaves gold at 40 and shows a 20 gold price on
            // choose1.
            Click(Node + "choose1");
            Click("skilldrop scene(Clone)/center/Card/Image/skill(Clone)");
            Click("skilldrop scene(Clone)/center/Button");
            Assert.Null(Find("skilldrop scene(Clone)"));
            Assert.Null(skills[0]);
            Assert.Equal(40, FileMgr.GetGold());
            Assert.Equal("(金币消耗:20)", Cost(1));

            // choose2 sets Luck to 5, takes gold from 40 to 20, then disappears.
            Click(Node + "choose2");
            Assert.Equal(5, FileMgr.GameData.HeroData.EventProperty.Luck);
            Assert.Equal(20, FileMgr.GetGold());
            Assert.Null(Find(Node + "choose2"));
        }

        [Fact]
        public void TrainRaisesStatsForStaminaWithADearerPriceKeptInTheNode()
        {
            // choose1 raises Strength and records one use in node.trainDatas[0].
            var node = StartAt("train_1");
            var ep = FileMgr.GameData.HeroData.EventProperty;
            Click(Node + "choose1");
            Click(Reward + "Quality/Button");
            Assert.Equal(1, ep.Strength);
            Assert.Equal(1, node.trainDatas[0]);

            // Returning to the map and entering again rebuilds the screen from the node, so the
            // raised price of 3 must come from trainDatas.
            SceneMgr.MainScene(false);
            Engine.Frame(Host.Dt);
            Click("main scene(Clone)/center/scenes/xuanxiang(Clone)/enter");
            Assert.Equal("(体力消耗:3)", Cost(1));
            Click(Node + "choose2");
            Click(Reward + "Quality/Button");
            Click(Node + "choose3");
            Click(Reward + "Quality/Button");
            Assert.Equal(1, ep.Agility);
            Assert.Equal(1, ep.Intellect);
            // 30 - 2 - 2 - 2 = 24, since choose1, choose2 and choose3 each cost 2 at their first
            // use.
            Assert.Equal(30 - 2 - 2 - 2, FileMgr.GetTili());

            // choose4 leads into a fight.
            Click(Node + "choose4");
            Assert.NotNull(Find("Battle scene(Clone)"));
        }
    }
}
