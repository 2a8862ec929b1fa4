/*
 * Checks the rules under a run by calling FileMgr, EquipMgr, DropMgr and JsonDataMgr directly on
 * the shipped tables. The rules cover equipment rolls, weighted draws, drops, experience, stage
 * maps, node refills, selling and missing-key lookups. NewRun creates game data with an h_1 hero
 * and no screen. Tests that reach RoleMgr's player use StartRun from the base class instead.
 * Several tests edit loaded table rows or GameData in place before a call, and random draws are
 * checked against ranges wide enough for their spread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Data;
using Entity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules under the run's jobs, called through the game's own classes on the shipped tables.
    /// </summary>
    public class RunRulesTests : GameTest
    {
        /// <summary>
        /// Loads the tables and starts a Knight run without any screen.
        /// </summary>
        private static void NewRun()
        {
            new JsonDataMgr().Init();
            // The gift data passed to NewCurGameData is read from the GameData that NewGameData
            // sets up, so the order matters.
            FileMgr.NewGameData();
            FileMgr.NewCurGameData(FileMgr.GameData.GameGiftData, "h_1");
        }

        private static string[] Cards(List<SkillData> list)
        {
            // Sorting the numbers lets lists be compared regardless of draw order.
            return list.Select(s => s.Number).OrderBy(n => n).ToArray();
        }

        private static string[] Types()
        {
            return FileMgr.GameData.SceneData.scenes.Select(s => s.type).ToArray();
        }

        [Fact]
        public void EquipmentPriceAndStatsGrowWithTheHeroLevelAndRollOneBonusStatAndItsSkillGroup()
        {
            NewRun();
            // Hero level 3 with offset 2 gives a level 5 sword. Its price is 30 + 5 * 5 = 55, and
            // Att lies within 10% of 9 + 2 * 5 = 19, that is 17.1 to 20.9.
            FileMgr.GameData.HeroData.level = 3;
            var sword = EquipMgr.GetEquipByName("w_2", 2);
            Assert.Equal(EquipType.twohand, sword.type);
            Assert.Equal(5, sword.level);
            Assert.Equal(30 + 5 * 5, sword.price);
            Assert.InRange(sword.propertys["Att"], (9 + 2 * 5) * 0.9f, (9 + 2 * 5) * 1.1f);
            Assert.Equal(0, sword.propertys["Health"]);
            // Exactly one bonus stat is rolled, and its value must lie within 10% of its table
            // entry; for Health that is 9 to 11.
            var bonus = Assert.Single(sword.attachpropertys);
            var table = new Dictionary<string, float> { { "Att", 3 }, { "Health", 10 }, { "Armor", 1 } };
            Assert.InRange(bonus.Value, table[bonus.Key] * 0.9f, table[bonus.Key] * 1.1f);
            Assert.Equal("att_basic", sword.mode.Number);
            Assert.Equal(new[] { "none", "ws_1" }, sword.skills);

            // Without an offset the level equals the hero's 3; w_3 has no mode and the skill group
            // ws_2.
            var mail = EquipMgr.GetEquipByName("w_3");
            Assert.Equal(3, mail.level);
            Assert.Null(mail.mode);
            Assert.Equal(new[] { "none", "ws_2" }, mail.skills);
        }

        [Fact]
        public void StatAndSkillDrawsLandOnlyInWeightedSlicesInTheirProportions()
        {
            var quality = new EquipQuality();
            // Every public field of EquipQuality gets weight 1 through reflection, then Speed gets
            // 0. The 2000 draws must hit every other stat and never Speed, each between 60 and 140
            // times.
            var fields = typeof(EquipQuality).GetFields();
            foreach (var f in fields)
            {
                f.SetValue(quality, 1f);
            }
            quality.Speed = 0;
            var stats = EquipMgr.GetQualityRandom(2000, quality);
            Assert.Equal(fields.Select(f => f.Name).Where(n => n != "Speed").OrderBy(n => n), stats.Distinct().OrderBy(n => n));
            Assert.All(stats.GroupBy(s => s), g => Assert.InRange(g.Count(), 60, 140));

            // Weights of 1 to 3 put an expected 300 of 400 draws on "2", and the range 260 to 340
            // allows for spread.
            var skills = EquipMgr.GetSkillRandom(400, new Dictionary<string, float> { { "1", 1 }, { "2", 3 } });
            Assert.Equal(400, skills.Count);
            Assert.InRange(skills.Count(s => s == "2"), 260, 340);
        }

        [Fact]
        public void WeaponDropsPickBySlotTypeAtTheHeroLevelPlusTheOffset()
        {
            NewRun();
            // Offset 1 gives level 2 for all 60 drops. All four weapons appear, and onehand or
            // twohand make up 18 to 42 of them, around half.
            var list = DropMgr.GetFightDropEquipList("wr_1", 60, 1);
            Assert.Equal(60, list.Count);
            Assert.All(list, e => Assert.Equal(2, e.level));
            Assert.Equal(new[] { "w_1", "w_2", "w_3", "w_4" }, list.Select(e => e.number).Distinct().OrderBy(n => n).ToArray());
            Assert.InRange(list.Count(e => e.type == EquipType.onehand || e.type == EquipType.twohand), 18, 42);
        }

        [Fact]
        public void CardDropsTakeOnlyUnlockedCardsWithoutExcludedTagsAndTheUnlockDrawOnlyLockedOnes()
        {
            NewRun();
            var all = new[] { "z_1_1", "z_2_1", "z_3_1", "z_4_1", "z_5_1", "z_6_1", "z_7_1", "z_8_1" };
            // With 9 requested, the fight drop list holds only the eight unlocked z cards.
            // GetCardList with false also admits the locked z_9_1, the only card the unlock draw
            // offers.
            Assert.Equal(all, Cards(DropMgr.GetFightDropCardList("cr_1", 9)));
            Assert.Contains("z_9_1", Cards(DropMgr.GetCardList("cr_1", 9, false)));
            Assert.Equal(new[] { "z_9_1" }, Cards(DropMgr.GetUnlockCardList()));

            var gift = FileMgr.GameData.GameGiftData;
            // gift8 with excluded tags 1 and 2 removes z_1_1 from the list.
            gift.gifts["gift8"] = 1;
            gift.nocardtype[0] = 1;
            gift.nocardtype[1] = 2;
            Assert.Equal(all.Skip(1), Cards(DropMgr.GetCardList("cr_1", 9)));

            // Once z_9_1 is unlocked it joins the normal list and nothing is left to unlock.
            FileMgr.UnlockCard(JsonDataMgr.GetSkillDataByName("z_9_1"));
            Assert.Contains("z_9_1", Cards(DropMgr.GetCardList("cr_1", 9)));
            Assert.Empty(DropMgr.GetUnlockCardList());
        }

        [Fact]
        public void LuckMovesCardDropsFromCommonToRareCards()
        {
            StartRun();
            // Luck 100 leaves only z_7_1 and z_8_1 in a three-card draw.
            FileMgr.GameData.HeroData.EventProperty.Luck = 100;
            Assert.Equal(new[] { "z_7_1", "z_8_1" }, Cards(DropMgr.GetCardList("cr_1", 3)));
        }

        [Fact]
        public void ExpCarriesOverflowAcrossLevelsRefillsOncePerLevelAndStopsAtTheLastRow()
        {
            StartRun();
            var hero = FileMgr.GameData.HeroData;
            var round = FileMgr.GameData.CurGameRoundData;
            hero.CurChangeValue.curHp = 10;
            // 35 exp climbs two levels to 3 with 5 left over, and each level-up refills 30% of max
            // hp, so hp becomes 10 + 0.6 * max. 25 more makes exactly 30, one level to 4 with 0
            // left. 1000 stops at level 5, the last row, with 50 kept, and AddPlayerLevel there
            // changes nothing.
            FileMgr.AddRoleExp(35);
            Assert.Equal(3, hero.level);
            Assert.Equal(5, round.Exp);
            Assert.Equal(10 + 2 * 0.3f * RoleMgr.GetMe().Player.GetMaxHp(), hero.CurChangeValue.curHp, 3);
            FileMgr.AddRoleExp(25);
            Assert.Equal(4, hero.level);
            Assert.Equal(0, round.Exp);
            FileMgr.AddRoleExp(1000);
            Assert.Equal(5, hero.level);
            Assert.Equal(50, round.Exp);
            FileMgr.AddPlayerLevel();
            Assert.Equal(5, hero.level);

            var player = FileMgr.GameData.PlayerData;
            // The profile levels the same way: 70 exp gives level 3 with 10 left, and 10000 stops
            // at level 10 with 200.
            FileMgr.AddPlayerExp(70);
            Assert.Equal(3, player.Level);
            Assert.Equal(10, player.Exp);
            FileMgr.AddPlayerExp(10000);
            Assert.Equal(10, player.Level);
            Assert.Equal(200, player.Exp);
        }

        [Fact]
        public void AStageMapFollowsTheRanksNeverRepeatsAnEventAndAddsPostAndGraveNodes()
        {
            NewRun();
            // The first stage's node types in map order, as rolled from the shipped tables.
            var rolls = new[] { "common_1", "eventlist_1", "shop_1", "rest_1", "train_1", "fr_1", "pray_1", "elite_1", "eventlist_1", "special_1", "common_2", "boss_1", "win_1" };
            Assert.Equal(rolls, Types());
            // Five rebuilds of the first stage, each after clearing eventNames, must place event_1
            // and event_2 once each and never repeat an event.
            for (int i = 0; i < 5; i++)
            {
                var events = FileMgr.GameData.SceneData.scenes.Where(s => s.type == "eventlist_1").Select(s => s.scene);
                Assert.Equal(new[] { "event_1", "event_2" }, events.OrderBy(s => s));
                FileMgr.GameData.CurGameRoundData.eventNames.Clear();
                FileMgr.GameData.SceneData.scene = 0;
                FileMgr.NextScene();
            }
            var scenes = FileMgr.GameData.SceneData.scenes;
            // The rebuilt map has mg_1 first, shop_1 third, a boss whose canClose is 0, and Tili
            // 30.
            Assert.Equal("mg_1", scenes[0].scene);
            Assert.Equal("shop_1", scenes[2].scene);
            Assert.Equal(0, scenes.Single(s => s.type == "boss_1").canClose);
            Assert.Equal(30, FileMgr.GetTili());

            // With gift7 and a recorded death, rebuilding the first stage returns false and adds
            // two nodes, post_1 and grave_1.
            FileMgr.GameData.GameGiftData.gifts["gift7"] = 1;
            FileMgr.SetDeadData();
            FileMgr.GameData.SceneData.scene = 0;
            Assert.False(FileMgr.NextScene());
            Assert.Equal(rolls.Length + 2, FileMgr.GameData.SceneData.scenes.Count);
            Assert.Contains("post_1", Types());
            Assert.Contains("grave_1", Types());

            // Further calls return false and then true, leaving the stage number at 3.
            Assert.False(FileMgr.NextScene());
            Assert.True(FileMgr.NextScene());
            Assert.Equal(3, FileMgr.GameData.SceneData.scene);
        }

        [Fact]
        public void AnEventRankedAboveAllThatCanComeBeforeItIsPlacedLastInsteadOfHanging()
        {
            NewRun();
            var events = JsonDataMgr.GetSceneConfigByName("scene_1").Event;
            events.Values.Single(e => e.Roll == "boss_1").rank = 40;
            // The draw runs on a task with a 5 second wait, so a loop that never ends fails the
            // test instead of stalling it. boss_1, ranked 40, must come out last.
            var draw = Task.Run(() => FileMgr.GetScenesByEvent(events));
            Assert.True(draw.Wait(5000));
            Assert.Equal("boss_1", draw.Result.Last().Roll);
        }

        [Fact]
        public void AnEventHitOfExactlyTheHerosHpLeavesOne()
        {
            StartRun();
            FileMgr.GameData.HeroData.CurChangeValue.curHp = 10;
            // A hit equal to curHp leaves 1 hp instead of 0.
            FileMgr.AddCurHp(-10);
            Assert.Equal(1, FileMgr.GameData.HeroData.CurChangeValue.curHp);
        }

        [Fact]
        public void ShopWeaponAndPotionDrawsAddOneItemPerRollByTheWeights()
        {
            StartRun();
            var rare2 = JsonDataMgr.GetEquipDataByName("w_1");
            // A rare 2 weapon of w_1's type and a roll weighting rares 1 and 2 equally are added
            // to the loaded tables. About half of 200 draws, 80 to 120, must then be w_1.
            JsonDataMgr.EquipConfig.weapon_config.Add(new EquipData { Number = "w_rare2", Rare = 2, Type = rare2.Type });
            JsonDataMgr.SceneConfig.weapon_roll.Add(new WeaponRollData { Number = "wr_two", Rare = new Dictionary<string, int> { { "1", 1 }, { "2", 1 } }, type = new Dictionary<string, int> { { rare2.Type.ToString(), 1 } } });
            var weapons = DropMgr.GetShopWeaponList("wr_two", 200);
            Assert.Equal(200, weapons.Count);
            Assert.InRange(weapons.Count(w => w.Number == "w_1"), 80, 120);
            // rm_1 weighs md_1 2 to md_2 1
            var potions = DropMgr.GetShopMedicList("rm_1", 300);
            // One third of 300 is 100, bounded here by 70 and 130.
            Assert.InRange(potions.Count(m => m.Number == "md_2"), 70, 130);
        }

        [Fact]
        public void TakingANodeRefillsItsPlaceFromTheLastVisibleOneNoStaminaForcesTheBossAndABossWinAddsTheStageEnd()
        {
            StartRun();
            var scenes = FileMgr.GameData.SceneData.scenes;
            // Taking node 1 refills its place. Adding g_1_2 to the skill slots changes the next
            // refill from rest_1 to fr_1.
            FileMgr.CurLevel1Change(1);
            Assert.Equal(new[] { "common_1", "rest_1", "shop_1", "train_1" }, Types().Take(4));
            FileMgr.GameData.BackpackData.curSkills.Add(JsonDataMgr.GetSkillDataByName("g_1_2"));
            FileMgr.CurLevel1Change(1);
            Assert.Equal(new[] { "common_1", "fr_1", "shop_1", "train_1" }, Types().Take(4));
            // With no Tili, taking node 0 puts boss_1 first.
            FileMgr.SetTili(0);
            FileMgr.CurLevel1Change(0);
            Assert.Equal("boss_1", scenes[0].type);

            // Only the first and last nodes are kept. A won boss node then yields rewardshop_1,
            // next_1 and win_1, and next_1 has canClose 0.
            scenes.RemoveRange(1, scenes.Count - 2);
            FileMgr.CurLevel1Change(0, true);
            Assert.Equal(new[] { "rewardshop_1", "next_1", "win_1" }, Types());
            Assert.Equal(0, scenes[1].canClose);

            scenes.RemoveRange(0, 2);
            // A fresh boss_1 won with the hero at 1 hp yields next_1 and win_1 without
            // rewardshop_1.
            scenes.Insert(0, new SceneGameData("boss_1"));
            RoleMgr.GetMe().Player.SetCurHp(1);
            FileMgr.CurLevel1Change(0, true);
            Assert.Equal(new[] { "next_1", "win_1" }, Types());
        }

        [Fact]
        public void SellingTakesThePriceOfEachSelectedItemOnceAndGoldNeverGoesBelowZero()
        {
            StartRun();
            var bag = FileMgr.GameData.BackpackData;
            var first = bag.cards.Values.First().SkillData;
            FileMgr.AddCard(first);
            FileMgr.AddCard(JsonDataMgr.GetSkillDataByName("z_7_1"));
            // The sell price of one copy is its table price times cost_price.
            float price = JsonDataMgr.GetCardDataBySkillName(first.Number).price * CommonConfig.cost_price;
            float gold = FileMgr.GetGold();
            SceneMgr.ShopUi(new SceneGameData("shop_1"));
            Engine.Frame(Host.Dt);
            Click("shop(Clone)/center/card/sell");
            const string Sell = "card sell(Clone)/center/";
            var grid = Find(Sell + "card bg").transform;
            var cards = grid.Cast<Transform>().Where(t => t.childCount > 0).Select(t => t.GetChild(0).gameObject).ToList();
            var rare = cards.First(c => c.GetComponent<UI.Card1UI>().cardData.Number == "z_7_1");
            var copy = cards.First(c => c.GetComponent<UI.Card1UI>().cardData == first);
            // Selecting z_7_1 and the extra copy shows the floor of both prices, with z_7_1
            // counted at 30. Clicking z_7_1 again deselects it and leaves only the copy's price.
            Engine.Click(rare);
            Engine.Click(copy);
            Engine.Frame(Host.Dt);
            Assert.Equal(Mathf.Floor(price + 30 * CommonConfig.cost_price).ToString(), Find(Sell + "Price").GetComponent<Text>().text);
            Engine.Click(rare);
            Engine.Frame(Host.Dt);
            Assert.Equal(Mathf.Floor(price).ToString(), Find(Sell + "Price").GetComponent<Text>().text);
            // After confirming, gold rises by one copy's price, one copy remains and z_7_1 is
            // kept.
            Click(Sell + "sell");
            Click("message1 scene(Clone)/center/Image/queding");
            Assert.Equal(gold + price, FileMgr.GetGold());
            Assert.Equal(1, bag.cards[first.Number].Count);
            Assert.True(bag.cards.ContainsKey("z_7_1"));

            // A loss larger than the gold held leaves gold at 0.
            float loss = -1000;
            FileMgr.AddGold(ref loss);
            Assert.Equal(0, FileMgr.GetGold());
        }

        [Fact]
        public void LookupsOfAMissingKeyGiveNullOrAnEmptyRollAndLeaveANodeBlank()
        {
            NewRun();
            // Unknown keys, null keys and levels past the last row give null, and unknown roll
            // keys give empty lists.
            Assert.Null(JsonDataMgr.GetRoleDataByName("x"));
            Assert.Null(JsonDataMgr.GetRoleDataByName(null));
            Assert.Null(JsonDataMgr.GetLvDataByLevel(6));
            Assert.Null(JsonDataMgr.GetGiftLevelDataByName(11));
            Assert.Null(JsonDataMgr.GetSkillDataByName(null));
            Assert.Null(JsonDataMgr.GetSkillDataByName("x"));
            Assert.Null(JsonDataMgr.GetEffectDataByName("none"));
            Assert.Null(JsonDataMgr.GetCardDataBySkillName("x"));
            Assert.Null(JsonDataMgr.GetSceneConfigByName("scene_3"));
            Assert.Null(JsonDataMgr.GetMusicDataByNumber("x"));
            Assert.Null(JsonDataMgr.GetCardTagDataByName(99));
            Assert.Null(EquipMgr.GetEquipByName("x"));
            Assert.Empty(DropMgr.GetWeaponList("x", 3));
            Assert.Empty(DropMgr.GetCardList("x", 3));
            Assert.Empty(DropMgr.GetUnlockCardList("x", 3));
            Assert.Empty(DropMgr.GetMedicList("x", 3));

            // An unknown shop key leaves scene null and cost and canClose 0, with four trainDatas
            // entries. An unknown next key also leaves scene null.
            var shop = new SceneGameData("shop_9");
            Assert.True(shop.scene == null && shop.cost == 0 && shop.canClose == 0);
            Assert.Equal(4, shop.trainDatas.Count);
            Assert.Null(new SceneGameData("next_9").scene);
        }
    }
}
