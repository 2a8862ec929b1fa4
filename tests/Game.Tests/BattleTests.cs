/*
 * Drives fights end to end through the game's UI and managers. Each test starts a run, moves one
 * map node to the front and enters it, then clicks, drags and steps frames while it checks role
 * stats, UI texts and save data. The private helpers use bounded frame loops. WaitTurn and
 * FightToEnd step Engine.Frame until GameMgr's canEnter flag or the fight scene's pause state
 * changes, and clicking the attack button ends the player's turn. Drag replays a whole pointer
 * drag with a frame after each phase. GameTest seeds Random with 1, so enemy choices and rewards
 * repeat from run to run.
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
    /// <summary>
    /// GameTest gives each test a new save folder and a reset engine, and its Dispose fails the
    /// test on any log line starting with ERROR.
    /// </summary>
    public class BattleTests : GameTest
    {
        /// <summary>
        /// Root path of the fight UI; the fight control paths below are built on it.
        /// </summary>
        private const string Fight = "Battle scene(Clone)";

        private static void WaitTurn()
        {
            // Capped at 2000 frames, so a fight that never hands the player a turn fails on the
            // assert below instead of hanging.
            for (int i = 0; i < 2000 && !GameMgr.GetMe().canEnter; i++)
            {
                Engine.Frame(Host.Dt);
            }
            Assert.True(GameMgr.GetMe().canEnter);
        }

        /// <summary>
        /// Attacks on each turn until the skills of these slots are off cooldown (they start on it).
        /// </summary>
        private static void WaitReady(params int[] slots)
        {
            // The list is read once. Slot numbers are 1-based: slot n is skills[n - 1], which
            // matches the "skill bgn" UI names the tests drag from.
            var skills = RoleMgr.GetMe().Player.SkillControl.Skills;
            for (int i = 0; i < 10; i++)
            {
                WaitTurn();
                // Every listed slot must be castable in the same turn. If one is not, the player
                // attacks to end the turn and the check runs again on the next one, for at most 10
                // turns.
                if (slots.All(n => skills[n - 1].GetCanCast()))
                {
                    return;
                }
                Click(Fight + "/enter");
            }
        }

        /// <summary>
        /// Runs frames until that object shows, or a second has passed.
        /// </summary>
        private static GameObject WaitFor(string path)
        {
            // Returns null when the object has not appeared after 50 frames; callers assert on the
            // result.
            for (int i = 0; i < 50 && Find(path) == null; i++)
            {
                Engine.Frame(Host.Dt);
            }
            return Find(path);
        }

        /// <summary>
        /// Attacks on every turn until the fight is over.
        /// </summary>
        private static void FightToEnd()
        {
            // At most 50 turns. The loop stops as soon as the fight scene reports a pause, which
            // these tests take as the end of the fight.
            for (int i = 0; i < 50 && !Scene.FightScene.GetMe().IsPause(); i++)
            {
                // Waits for the player's turn, but stops early if the fight ends during the
                // enemy's turn.
                for (int f = 0; f < 2000 && !GameMgr.GetMe().canEnter && !Scene.FightScene.GetMe().IsPause(); f++)
                {
                    Engine.Frame(Host.Dt);
                }
                // Clicks only on the player's turn; if the fight paused instead, the outer
                // condition ends the loop.
                if (GameMgr.GetMe().canEnter)
                {
                    Click(Fight + "/enter");
                }
            }
            Assert.True(Scene.FightScene.GetMe().IsPause());
        }

        /// <summary>
        /// Skips the card and equipment rewards that are offered, then leaves the exp screen.
        /// </summary>
        private static void CloseRewards()
        {
            // The order follows the screens after a win: card choice, then equipment, then exp.
            // Each Click runs a frame so the next screen can open. Paths that are not present,
            // such as a missing equipment offer, are skipped.
            foreach (var path in new[] {"card choose(Clone)/center/Image/close", "weapon get(Clone)/center/close", "exp(Clone)/center/button"})
            {
                if (Find(path) != null)
                {
                    Click(path);
                }
            }
        }

        /// <summary>
        /// card is the path of the dragged object, y the vertical position for both drag and
        /// release, and over a slot to hover before release, or null for skills that need no
        /// target.
        /// </summary>
        private static void Drag(string card, float y, string over)
        {
            var go = Find(card);
            // Starts at the card's own position. A frame after each phase lets the game's drag
            // handlers run before the next phase.
            Engine.BeginDrag(go, go.transform.position);
            Engine.Frame(Host.Dt);
            if (over != null)
            {
                // Hovers the target slot before the release so the drop is made over that role.
                Engine.MouseEnter(Find(over));
            }
            // The tests pass 500 or 100 here; the skill-card test checks that 500 casts and 100
            // casts nothing.
            Engine.Drag(go, new Vector2(0, y));
            Engine.Frame(Host.Dt);
            Engine.EndDrag(go, new Vector2(0, y));
            Engine.Frame(Host.Dt);
        }

        private static string Text(string path)
        {
            // Throws if the path is missing or has no Text component, and that fails the test.
            return Find(path).GetComponent<Text>().text;
        }

        [Fact]
        public void CommonFightPlacesTheRolesTurnsComeAndTheEnemyActsWithBarsAndNumbers()
        {
            StartRun();
            EnterNode("common_1");
            // The hero and the single enemy both sit in slot 5 of their groups.
            Assert.NotNull(Find("Battle /Hero group/5/Role(Clone)"));
            Assert.NotNull(Find("Battle /Enemy group/5/Role(Clone)"));
            var player = RoleMgr.GetMe().Player;
            // Single also asserts that common_1 holds exactly one enemy.
            var slime = RoleMgr.GetMe().Enemys.Values.Single();
            // The slime starts at 50 HP, and the bar checks below divide by 50 as full health.
            Assert.Equal("50", Text(Fight + "/enemyInfo/bloodbar/blood_num/hp"));
            WaitTurn();
            Click(Fight + "/enter");
            Assert.True(slime.GetCurHp() < 50);
            // The number and bar display is checked only after a second has run, once it has
            // caught up with the HP.
            Host.Wait(1);
            Assert.Equal(Mathf.FloorToInt(slime.GetCurHp()).ToString(), Text(Fight + "/enemyInfo/bloodbar/blood_num/hp"));
            // The role's own bar scales x by the HP fraction; for example, 35 of 50 gives 0.7.
            Assert.Equal(slime.GetCurHp() / 50, slime.RoleUi.blood.transform.localScale.x, 3);
            // The panel bar adds a factor of 0.1, so 35 of 50 gives 0.07.
            Assert.Equal(slime.GetCurHp() / 50 * 0.1f, Find(Fight + "/enemyInfo/bloodbar/blood").transform.localScale.x, 3);
            Assert.NotNull(Find("Battle /Enemy group/5/Role(Clone)/dropHp/blood number(Clone)"));
            // the slime's turn comes by its gauge, its AI layer picks the attack or Strike
            var hp = player.GetCurHp();
            // Up to 500 frames until the player's HP changes, which means the slime has acted.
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
            // The player has no turn yet, so this drag casts nothing and shows the busy toast.
            Drag(strike, 500, "Battle /Enemy group/5");
            Assert.Equal("行动中", Text("message3 scene(Clone)/center/Text"));
            WaitTurn();
            var mp = player.GetCurMp();
            // Released at y 100: no mana is spent and the slime keeps its full 50 HP.
            Drag(strike, 100, "Battle /Enemy group/5");
            Assert.Equal(mp, player.GetCurMp());
            Assert.Equal(50, slime.GetCurHp());
            Drag(strike, 500, "Battle /Enemy group/5");
            // Released at y 500 the skill costs 10 mana, hurts the slime, leaves a buff on it and
            // an icon in the enemy panel, and fills the cd overlay to 1.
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
            // Exp starts at 9, so this win's exp lifts the hero to level 2, which is asserted
            // below.
            FileMgr.GameData.CurGameRoundData.Exp = 9;
            var gold = FileMgr.GameData.CurGameRoundData.Gold;
            // Cards are counted by summing the stack counts, since a picked card may join an
            // existing stack.
            var cards = FileMgr.GameData.BackpackData.cards.Values.Sum(c => c.Count);
            var equips = FileMgr.GameData.BackpackData.equips.Count;
            var nodes = FileMgr.GameData.SceneData.scenes.Count;
            EnterNode("common_1");
            FightToEnd();
            // Picks the first offered card and confirms it; the backpack total grows by one.
            Click("card choose(Clone)/center/Image/skill card/bg/skill(Clone)");
            Click("card choose(Clone)/center/Image/queding");
            Assert.Equal(cards + 1, FileMgr.GameData.BackpackData.cards.Values.Sum(c => c.Count));
            Click("weapon get(Clone)/center/queding");
            Assert.Equal(equips + 1, FileMgr.GameData.BackpackData.equips.Count);
            Assert.NotNull(Find("exp(Clone)/center/win"));
            Assert.Equal(2, FileMgr.GameData.HeroData.level);
            Assert.Equal(1, FileMgr.GameData.CurGameRoundData.common);
            Assert.True(FileMgr.GameData.CurGameRoundData.Gold > gold);
            // The exp screen shows the gold gained, cast to int.
            Assert.Equal(((int)(FileMgr.GameData.CurGameRoundData.Gold - gold)).ToString(), Text("exp(Clone)/jiesuan/price/Text"));
            Click("exp(Clone)/center/button");
            Assert.NotNull(Find("main scene(Clone)"));
            Assert.Null(Find(Fight));
            // The finished node is removed from the map.
            Assert.Equal(nodes - 1, FileMgr.GameData.SceneData.scenes.Count);
            // Save.json on disk already holds the new level when the map returns.
            Assert.Contains("\"level\":2", File.ReadAllText(Path.Combine(Folder, "Save.json")));
        }

        [Fact]
        public void LoseWritesTheGraveSnapshotOpensLoginAndSavesNothing()
        {
            StartRun();
            // common_2 is a fight these tests expect the new hero to lose.
            EnterNode("common_2");
            // Snapshot of the save before the fight; the file must be unchanged after the loss.
            var saved = File.ReadAllText(Path.Combine(Folder, "Save.json"));
            FightToEnd();
            Assert.NotNull(Find("exp(Clone)/center/lose"));
            // DeadDatas is keyed by the current scene.
            Assert.True(FileMgr.GameData.PlayerData.DeadDatas.ContainsKey(FileMgr.GameData.SceneData.scene));
            Click("exp(Clone)/center/button");
            Assert.NotNull(Find("start scene(Clone)"));
            Assert.Equal(saved, File.ReadAllText(Path.Combine(Folder, "Save.json")));
        }

        [Fact]
        public void SkillsPlayTheirBulletAndLineAndGiveHealShieldAndMana()
        {
            StartRun();
            var skills = FileMgr.GameData.BackpackData.curSkills;
            // Slots 5 and 6 (indexes 4 and 5) get z_5_1 and z_6_1 before entering, so the fight's
            // skill pack shows them.
            skills[4] = JsonDataMgr.GetSkillDataByName("z_5_1");
            skills[5] = JsonDataMgr.GetSkillDataByName("z_6_1");
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = RoleMgr.GetMe().Enemys.Values.Single();
            const string pack = Fight + "/down/skillpack/skill bg";
            // All of slots 2 to 6 must be castable in one turn before anything is dragged.
            WaitReady(2, 3, 4, 5, 6);
            var hp = dragon.GetCurHp();
            // Child count of dropHp before the hits; each hit adds one number.
            var numbers = Find("Battle /Enemy group/5/Role(Clone)/dropHp").transform.childCount;
            Drag(pack + "5/skill(Clone)", 500, "Battle /Enemy group/5");
            // Slot 5's skill spawns a bullet effect, which is gone 0.1 seconds later.
            Assert.NotNull(WaitFor("Battle /texiao/bullet(Clone)"));
            Host.Wait(0.1f);
            Assert.Null(Find("Battle /texiao/bullet(Clone)"));
            Drag(pack + "6/skill(Clone)", 500, "Battle /Enemy group/5");
            // the line hands its hit over in the frame it is drawn and goes at the end of it
            Host.Wait(0.4f);
            Assert.True(dragon.GetCurHp() < hp);
            // each hit shows its number
            Assert.Equal(numbers + 2, Find("Battle /Enemy group/5/Role(Clone)/dropHp").transform.childCount);
            var mp = player.GetCurMp();
            Drag(pack + "2/skill(Clone)", 500, null);
            // Slot 2 gives exactly 20 mana.
            Assert.Equal(mp + 20, player.GetCurMp());
            var shield = player.GetCurSheild();
            Drag(pack + "4/skill(Clone)", 500, null);
            // Slot 4 adds a shield of 30, and the hero panel shows the new total.
            Assert.Equal(shield + 30, player.GetCurSheild());
            Assert.Equal((shield + 30).ToString(), Text(Fight + "/heroInfo/bloodbar/blood_num/shield"));
            // HP is lowered by 50 first, so slot 3's heal has room to raise it.
            player.CurHp -= 50;
            hp = player.GetCurHp();
            Drag(pack + "3/skill(Clone)", 500, null);
            Assert.True(player.GetCurHp() > hp);
        }

        [Fact]
        public void BuffsTakeEffectAndShowIconsWithDetailsOnALongPress()
        {
            StartRun();
            FileMgr.GameData.BackpackData.curSkills[5] = JsonDataMgr.GetSkillDataByName("z_6_1");
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = RoleMgr.GetMe().Enemys.Values.Single();
            const string pack = Fight + "/down/skillpack/skill bg";
            // Slots 1, 2 and 6 must be castable in the same turn.
            WaitReady(1, 2, 6);
            float att = player.GetCurAtt(), enemyAtt = dragon.GetCurAtt();
            Drag(pack + "2/skill(Clone)", 500, null);
            // Slot 2 raises the player's attack by exactly 5, and slot 6 lowers the dragon's by 3.
            Assert.Equal(att + 5, player.GetCurAtt());
            Drag(pack + "6/skill(Clone)", 500, "Battle /Enemy group/5");
            Assert.Equal(enemyAtt - 3, dragon.GetCurAtt());
            Drag(pack + "1/skill(Clone)", 500, "Battle /Enemy group/5");
            Assert.NotNull(Find("Battle /texiao/fx(Clone)"));
            var icon = Find(Fight + "/heroInfo/touxiang/buff/bufficon(Clone)");
            // The player's buff icon shows 6 in its Time text.
            Assert.Equal("6", icon.transform.Find("Time").GetComponent<Text>().text);
            Assert.Equal(2, Find(Fight + "/enemyInfo/touxiang/buff").transform.childCount);
            var des = icon.transform.Find("buffdes(Clone)").gameObject;
            Assert.False(des.activeSelf);
            // Holding the press for 0.3 seconds opens the buff details, and releasing hides them
            // again.
            Engine.PointerDown(icon, Vector2.zero);
            Host.Wait(0.3f);
            Assert.True(des.activeSelf);
            Assert.Equal("攻击提升", des.transform.Find("Image/name").GetComponent<Text>().text);
            Engine.PointerUp(icon, Vector2.zero);
            Assert.False(des.activeSelf);
            // the burn hurts each second once the fight runs again
            Click(Fight + "/enter");
            var hp = dragon.GetCurHp();
            Host.Wait(1.1f);
            Assert.True(dragon.GetCurHp() < hp);
        }

        [Fact]
        public void ALeaderSkillChannelsAndAChangeSkillToggles()
        {
            StartRun();
            var skills = FileMgr.GameData.BackpackData.curSkills;
            // Slot 6 gets z_7_1 and slot 7 gets z_8_1.
            skills[5] = JsonDataMgr.GetSkillDataByName("z_7_1");
            skills[6] = JsonDataMgr.GetSkillDataByName("z_8_1");
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = RoleMgr.GetMe().Enemys.Values.Single();
            const string pack = Fight + "/down/skillpack/skill bg";
            WaitReady(6);
            var armor = player.GetCurArmor();
            // Slot 7 toggles: this cast opens it, adds 10 armor and lights the card; the cast at
            // the end closes it and takes the armor back.
            Drag(pack + "7/skill(Clone)", 500, null);
            Assert.True(player.SkillControl.Skills[6].IsOpen);
            Assert.Equal(armor + 10, player.GetCurArmor());
            Assert.True(Find(pack + "7/skill(Clone)/light").activeSelf);
            // Slot 6 starts a channel and shows a yindao bar over the hero.
            Drag(pack + "6/skill(Clone)", 500, "Battle /Enemy group/5");
            var bar = Find("Battle /Hero group/5/Role(Clone)/yindao");
            Assert.NotNull(bar);
            Assert.Equal("剑刃风暴", bar.transform.Find("Name").GetComponent<TextMesh>().text);
            Click(Fight + "/enter");
            var hp = dragon.GetCurHp();
            var mp = player.GetCurMp();
            // In the first 0.6 seconds the dragon loses HP; in the next 0.6 the player's mana
            // drops.
            Host.Wait(0.6f);
            Assert.True(dragon.GetCurHp() < hp);
            Host.Wait(0.6f);
            Assert.True(player.GetCurMp() < mp);
            // Up to 300 frames, ending turns as they come, until the channel skill closes; its bar
            // is hidden then.
            for (int i = 0; i < 300 && player.SkillControl.Skills[5].IsOpen; i++)
            {
                if (GameMgr.GetMe().canEnter)
                {
                    Click(Fight + "/enter");
                }
                Engine.Frame(Host.Dt);
            }
            Assert.False(bar.activeSelf);
            WaitTurn();
            Drag(pack + "7/skill(Clone)", 500, null);
            Assert.False(player.SkillControl.Skills[6].IsOpen);
            Assert.Equal(armor, player.GetCurArmor());
        }

        [Fact]
        public void TheArmoursWeaponSkillGivesAShieldWhenHit()
        {
            StartRun();
            // The third equipped item carries ws_2.
            Assert.Contains("ws_2", FileMgr.GameData.BackpackData.curEquips[2].skills);
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            // Plays turns for up to 3000 frames until any shield appears; the shield must then be
            // exactly 30.
            for (int i = 0; i < 3000 && player.GetCurSheild() == 0; i++)
            {
                if (GameMgr.GetMe().canEnter)
                {
                    Click(Fight + "/enter");
                }
                Engine.Frame(Host.Dt);
            }
            Assert.Equal(30, player.GetCurSheild());
        }

        [Fact]
        public void AutoFightPlaysTheTurnsUntilItsOverlayIsClicked()
        {
            StartRun();
            EnterNode("boss_1");
            var dragon = RoleMgr.GetMe().Enemys.Values.Single();
            WaitTurn();
            // Auto fight takes the turn from the player at once.
            Click(Fight + "/up/auto fight");
            Assert.True(Scene.FightScene.GetMe().autoFight);
            Assert.False(GameMgr.GetMe().canEnter);
            var hp = dragon.GetCurHp();
            Host.Wait(6);
            Assert.True(dragon.GetCurHp() < hp);
            // Clicking the overlay ends auto fight and removes the overlay, and the player gets
            // turns again.
            Click("auto fight(Clone)");
            Assert.False(Scene.FightScene.GetMe().autoFight);
            Assert.Null(Find("auto fight(Clone)"));
            WaitTurn();
            Host.Wait(1);
            Assert.True(GameMgr.GetMe().canEnter);
        }

        [Fact]
        public void EnemiesKilledTogetherAreAllRemovedWhenTheirFadesEndInTheSameLongFrame()
        {
            StartRun();
            EnterNode("elite_1");
            var player = RoleMgr.GetMe().Player;
            // A copy of the enemies is iterated, so changes to Enemys during the loop cannot break
            // the enumeration.
            foreach (var enemy in RoleMgr.GetMe().Enemys.Values.ToList())
            {
                // The amount is HP plus shield plus 1, so each enemy dies in this call and both
                // land in DeadRoles.
                enemy.DealDamage(player, enemy.GetCurHp() + enemy.GetCurSheild() + 1);
            }
            var dead = RoleMgr.GetMe().DeadRoles;
            Assert.Equal(2, dead.Count);
            for (int i = 0; i < 10 && dead.Count == 2; i++)
            {
                // Steps the effects with 0.5 second ticks, up to 10, until a death is removed.
                // Both deaths must go in the same tick.
                RoleMgr.GetMe().Update_texiao(0.5f);
            }
            Assert.Empty(dead);
        }

        [Fact]
        public void ClickingASlotShowsThatRolesInformation()
        {
            StartRun();
            EnterNode("elite_1");
            // Pressing a slot and running one frame sets the fight scene's target. elite_1 has
            // enemies in slots 6 and 4, and the panel shows the target's max HP rounded down.
            Engine.MouseDown(Find("Battle /Enemy group/6"));
            Engine.Frame(Host.Dt);
            var slime = RoleMgr.GetMe().GetRoleByPosAndCamp(6, Role.Camp.enemy);
            Assert.Same(slime, Scene.FightScene.GetMe().TargetEnemy);
            Assert.Equal(Mathf.FloorToInt(slime.GetMaxHp()).ToString(), Text(Fight + "/enemyInfo/bloodbar/blood_num/maxhp"));
            Engine.MouseDown(Find("Battle /Enemy group/4"));
            Engine.Frame(Host.Dt);
            var orc = RoleMgr.GetMe().GetRoleByPosAndCamp(4, Role.Camp.enemy);
            Assert.Same(orc, Scene.FightScene.GetMe().TargetEnemy);
            Assert.Equal(Mathf.FloorToInt(orc.GetMaxHp()).ToString(), Text(Fight + "/enemyInfo/bloodbar/blood_num/maxhp"));
            Engine.MouseDown(Find("Battle /Hero group/5"));
            Engine.Frame(Host.Dt);
            Assert.Same(RoleMgr.GetMe().Player, Scene.FightScene.GetMe().TargetHero);
        }

        [Fact]
        public void FleeGoesBackToTheMapWithTheStaminaAndNoReward()
        {
            StartRun();
            var tili = FileMgr.GetTili();
            var gold = FileMgr.GameData.CurGameRoundData.Gold;
            var nodes = FileMgr.GameData.SceneData.scenes.Count;
            EnterNode("common_1");
            // Entering the fight lowers the GetTili value; fleeing restores it and shows the lose
            // screen.
            Assert.True(FileMgr.GetTili() < tili);
            Click(Fight + "/up/run");
            Assert.Equal(tili, FileMgr.GetTili());
            Assert.NotNull(Find("exp(Clone)/center/lose"));
            Click("exp(Clone)/center/button");
            Assert.NotNull(Find("main scene(Clone)"));
            Assert.Null(Find(Fight));
            // A flight leaves gold and the common count unchanged and keeps the node on the map.
            Assert.Equal(gold, FileMgr.GameData.CurGameRoundData.Gold);
            Assert.Equal(0, FileMgr.GameData.CurGameRoundData.common);
            Assert.Equal(nodes, FileMgr.GameData.SceneData.scenes.Count);
        }

        [Fact]
        public void ABossWinEndsTheStageAndAnEliteWinCounts()
        {
            StartRun();
            FileMgr.GameData.BackpackData.curSkills[5] = JsonDataMgr.GetSkillDataByName("z_6_1");
            EnterNode("boss_1");
            // With auto fight set directly, the fight plays its own turns and FightToEnd only
            // waits for the pause.
            Scene.FightScene.GetMe().autoFight = true;
            FightToEnd();
            CloseRewards();
            Assert.Equal(1, FileMgr.GameData.CurGameRoundData.boss);
            // A boss win adds a node whose type starts with next_.
            Assert.Contains(FileMgr.GameData.SceneData.scenes, s => s.type.StartsWith("next_"));
            EnterNode("elite_1");
            Scene.FightScene.GetMe().autoFight = true;
            FightToEnd();
            CloseRewards();
            Assert.Equal(1, FileMgr.GameData.CurGameRoundData.elite);
            Assert.NotNull(Find("main scene(Clone)"));
        }

        [Fact]
        public void TheTrainingFightAndTheEventFightDoNotAdvanceTheLevel()
        {
            StartRun();
            // train_1 opens an event scene; its fourth choice starts a fight in scene mg_1.
            EnterNode("train_1");
            var nodes = FileMgr.GameData.SceneData.scenes.Count;
            Click("event scene(Clone)/center/Image/choose4");
            Assert.Equal("mg_1", Scene.FightScene.GetMe().SceneGameData.scene);
            FightToEnd();
            CloseRewards();
            // After this fight the map keeps its node count and the event scene is still open.
            Assert.Equal(nodes, FileMgr.GameData.SceneData.scenes.Count);
            Assert.NotNull(Find("event scene(Clone)"));

            // the chest of the shrine event, made to fail into its fight
            FileMgr.GameData.SceneData.scenes.Find(s => s.type == "eventlist_1").scene = "event_1";
            JsonDataMgr.GetEventDataConfigByName("event_1").Choose3.Gailv = 0;
            EnterNode("eventlist_1");
            Click("event scene(Clone)/center/Image/choose3");
            // The count is taken after the choice, so the assert below covers the fight alone.
            nodes = FileMgr.GameData.SceneData.scenes.Count;
            Assert.Equal("mg_1", Scene.FightScene.GetMe().SceneGameData.scene);
            FightToEnd();
            CloseRewards();
            Assert.Equal(nodes, FileMgr.GameData.SceneData.scenes.Count);
            Assert.NotNull(Find("main scene(Clone)"));
        }
    }
}
