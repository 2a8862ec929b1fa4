using System.IO;
using System.Linq;
using Data;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BattleTests : GameTest
    {
        private const string Fight = "Battle scene(Clone)";

        /// <summary>
        /// Puts the node of that type first on the map, rebuilds the map and enters the node.
        /// </summary>
        private static void EnterNode(string type)
        {
            var scenes = FileMgr.GameData.SceneData.scenes;
            var node = scenes.Find(s => s.type == type);
            scenes.Remove(node);
            scenes.Insert(0, node);
            SceneMgr.MainScene(false);
            Engine.Frame(Host.Dt);
            Click("main scene(Clone)/center/scenes/xuanxiang(Clone)/enter");
        }

        private static void WaitTurn()
        {
            for (int i = 0; i < 2000 && !GameMgr.GetMe().canEnter; i++)
            {
                Engine.Frame(Host.Dt);
            }
            Assert.True(GameMgr.GetMe().canEnter);
        }

        /// <summary>
        /// Attacks on every turn until the fight is over.
        /// </summary>
        private static void FightToEnd()
        {
            for (int i = 0; i < 50 && !Scene.FightScene.GetMe().IsPause(); i++)
            {
                for (int f = 0; f < 2000 && !GameMgr.GetMe().canEnter && !Scene.FightScene.GetMe().IsPause(); f++)
                {
                    Engine.Frame(Host.Dt);
                }
                if (GameMgr.GetMe().canEnter)
                {
                    Click(Fight + "/enter");
                }
            }
            Assert.True(Scene.FightScene.GetMe().IsPause());
        }

        private static void Drag(string card, float y, string over)
        {
            var go = Find(card);
            Engine.BeginDrag(go, go.transform.position);
            Engine.Frame(Host.Dt);
            if (over != null)
            {
                Engine.MouseEnter(Find(over));
            }
            Engine.Drag(go, new Vector2(0, y));
            Engine.Frame(Host.Dt);
            Engine.EndDrag(go, new Vector2(0, y));
            Engine.Frame(Host.Dt);
        }

        private static string Text(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        [Fact]
        public void CommonFightPlacesTheRolesTurnsComeAndTheEnemyActsWithBarsAndNumbers()
        {
            StartRun();
            EnterNode("common_1");
            Assert.NotNull(Find("Battle /Hero group/5/Role(Clone)"));
            Assert.NotNull(Find("Battle /Enemy group/5/Role(Clone)"));
            var player = RoleMgr.GetMe().Player;
            var slime = RoleMgr.GetMe().Enemys.Values.Single();
            Assert.Equal("50", Text(Fight + "/enemyInfo/bloodbar/blood_num/hp"));
            WaitTurn();
            Click(Fight + "/enter");
            Assert.True(slime.GetCurHp() < 50);
            Host.Wait(1);
            Assert.Equal(Mathf.FloorToInt(slime.GetCurHp()).ToString(), Text(Fight + "/enemyInfo/bloodbar/blood_num/hp"));
            Assert.NotNull(Find("Battle /Enemy group/5/Role(Clone)/dropHp/blood number(Clone)"));
            // the slime's turn comes by its gauge, its AI layer picks the attack or Strike
            var hp = player.GetCurHp();
            for (int i = 0; i < 500 && player.GetCurHp() == hp; i++)
            {
                Engine.Frame(Host.Dt);
            }
            Assert.True(player.GetCurHp() < hp);
            Host.Wait(1);
            Assert.Equal(Mathf.FloorToInt(player.GetCurHp()).ToString(), Text(Fight + "/heroInfo/bloodbar/blood_num/hp"));
            Assert.NotNull(Find("Battle /Hero group/5/Role(Clone)/dropHp/blood number(Clone)"));
        }

        [Fact]
        public void ASkillCardReleasedAboveTheLineOnAnEnemyIsCastAndBelowItNothing()
        {
            StartRun();
            EnterNode("common_1");
            const string strike = Fight + "/down/skillpack/skill bg1/skill(Clone)";
            var player = RoleMgr.GetMe().Player;
            var slime = RoleMgr.GetMe().Enemys.Values.Single();
            Drag(strike, 500, "Battle /Enemy group/5");
            Assert.Equal("行动中", Text("message3 scene(Clone)/center/Text"));
            WaitTurn();
            var mp = player.GetCurMp();
            Drag(strike, 100, "Battle /Enemy group/5");
            Assert.Equal(mp, player.GetCurMp());
            Assert.Equal(50, slime.GetCurHp());
            Drag(strike, 500, "Battle /Enemy group/5");
            Assert.Equal(mp - 10, player.GetCurMp());
            Assert.True(slime.GetCurHp() < 50);
            Assert.Contains(slime.BuffControl.Buffs.Values, l => l.Count > 0);
            Assert.Equal(1, Find(strike + "/Button/cd").GetComponent<Image>().fillAmount);
            Assert.NotNull(Find(Fight + "/enemyInfo/touxiang/buff/bufficon(Clone)"));
            // the turn is not over: the attack button still ends it
            Assert.True(GameMgr.GetMe().canEnter);
        }

        [Fact]
        public void WinPicksACardThenEquipmentThenTheExpScreenLevelsUpAndReturnsToASavedMap()
        {
            StartRun();
            FileMgr.GameData.CurGameRoundData.Exp = 9;
            var gold = FileMgr.GameData.CurGameRoundData.Gold;
            var cards = FileMgr.GameData.BackpackData.cards.Values.Sum(c => c.Count);
            var equips = FileMgr.GameData.BackpackData.equips.Count;
            var nodes = FileMgr.GameData.SceneData.scenes.Count;
            EnterNode("common_1");
            FightToEnd();
            Click("card choose(Clone)/center/Image/skill card/bg/skill(Clone)");
            Click("card choose(Clone)/center/Image/queding");
            Assert.Equal(cards + 1, FileMgr.GameData.BackpackData.cards.Values.Sum(c => c.Count));
            Click("weapon get(Clone)/center/queding");
            Assert.Equal(equips + 1, FileMgr.GameData.BackpackData.equips.Count);
            Assert.NotNull(Find("exp(Clone)/center/win"));
            Assert.Equal(2, FileMgr.GameData.HeroData.level);
            Assert.Equal(1, FileMgr.GameData.CurGameRoundData.common);
            Assert.True(FileMgr.GameData.CurGameRoundData.Gold > gold);
            Assert.Equal(((int)(FileMgr.GameData.CurGameRoundData.Gold - gold)).ToString(), Text("exp(Clone)/jiesuan/price/Text"));
            Click("exp(Clone)/center/button");
            Assert.NotNull(Find("main scene(Clone)"));
            Assert.Null(Find(Fight));
            Assert.Equal(nodes - 1, FileMgr.GameData.SceneData.scenes.Count);
            Assert.Contains("\"level\":2", File.ReadAllText(Path.Combine(Folder, "Save.json")));
        }

        [Fact]
        public void LoseWritesTheGraveSnapshotOpensLoginAndSavesNothing()
        {
            StartRun();
            EnterNode("common_2");
            var saved = File.ReadAllText(Path.Combine(Folder, "Save.json"));
            FightToEnd();
            Assert.NotNull(Find("exp(Clone)/center/lose"));
            Assert.True(FileMgr.GameData.PlayerData.DeadDatas.ContainsKey(FileMgr.GameData.SceneData.scene));
            Click("exp(Clone)/center/button");
            Assert.NotNull(Find("start scene(Clone)"));
            Assert.Equal(saved, File.ReadAllText(Path.Combine(Folder, "Save.json")));
        }
    }
}
