/*
 * Builds fights by entering map nodes (common_1, elite_1, boss_1) of a started run, then calls
 * role, buff and skill methods directly and compares their results with formulas built from the
 * roles' getters and table rows. Random outcomes are pinned by setting rates to 1 or -1 (crit,
 * dodge) or luck to ±1000, so each assertion has a single expected value. Some tests add rows to
 * JsonDataMgr's loaded tables or change rows and the static SkillMgr.PosProperties in place; only
 * the PosProperties change is undone, in a finally.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using Entity;
using Game;
using Newtonsoft.Json;
using Role;
using Role.States;
using Skill.Skills;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The battle rules under the fight jobs, called on the roles of a real fight built from the
    /// shipped tables; expected values come from the roles' own stats and the table rows.
    /// </summary>
    public class BattleRulesTests : GameTest
    {
        private static BaseRole OnlyEnemy()
        {
            // Single throws unless there is exactly one enemy, so this helper is used only on
            // nodes that spawn one (common_1, boss_1).
            return RoleMgr.GetMe().Enemys.Values.Single();
        }

        private static Damage Dmg(string name)
        {
            return JsonDataMgr.GetDamageDataByName(name).Damage1;
        }

        private static BaseSkill SkillOf(BaseRole role, string number)
        {
            // Empty entries in the role's skill list are skipped before comparing numbers; First
            // throws if the role lacks the skill.
            return role.SkillControl.Skills.First(s => s != null && s.SkillData.Number == number);
        }

        private static string Message()
        {
            // The text of the message3 popup that a refused skill shows.
            return Find("message3 scene(Clone)/center/Text").GetComponent<UnityEngine.UI.Text>().text;
        }

        private static T Copy<T>(T row)
        {
            // A JSON round trip gives a deep copy, so later edits to the copy leave the table row
            // untouched.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(row));
        }

        /// <summary>
        /// Adds to the loaded tables an effect row, and a skill row like z_1_1 that only runs its
        /// effects.
        /// </summary>
        private static void NewEffect(string number, string type, float value, string damage = null)
        {
            // The damage row name goes under String key "1" and the value under Float key "1", the
            // keys the effect rows use.
            var strings = damage == null ? new Dictionary<string, string>() : new Dictionary<string, string> {{"1", damage}};
            JsonDataMgr.SkillConfig.effect_config.Add(new EffectData {Number = number, Type = type, Float = new Dictionary<string, float> {{"1", value}}, String = strings});
        }

        private static SkillData NewSkill(string number, string effect1, string effect2 = "none")
        {
            // The copy keeps z_1_1's cost, cooldown and target settings; its damage and buff1 are
            // set to "none" so that casting it runs only effect1 and effect2, and adding it to
            // skill_config lets lookup by number find it.
            var row = Copy(JsonDataMgr.GetSkillDataByName("z_1_1"));
            row.Number = number;
            row.Xiaoguo1.Effect = effect1;
            row.Xiaoguo1.Damage = "none";
            row.Xiaoguo1.buff1 = "none";
            row.Xiaoguo2.Effect = effect2;
            JsonDataMgr.SkillConfig.skill_config.Add(row);
            return row;
        }

        [Fact]
        public void APhysicalHitCritsBeforeArmourThenTakesBothResistancesAndIsDodgedOrFlooredAtZero()
        {
            StartRun();
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = OnlyEnemy();
            var att = Dmg("d_att");
            dragon.Property.Physical_res = 0.25f;
            dragon.Property.Damage_res = 0.1f;
            // A crit rate of -1 rules out a crit, so the first expected value has no crit factor.
            player.Property.Crit_rate = -1;
            float raw = att.Damage_base + player.GetCurAtt() * att.att_per;
            float res = (1 - dragon.GetCurPhysical_res()) * (1 - dragon.GetDamage_res());
            // Worked case: if the getters return the set 0.25 and 0.1, raw is 100 and armour 10,
            // the expected value is (100 - 10) × 0.75 × 0.9 = 60.75.
            Assert.Equal((raw - dragon.GetCurArmor()) * res, dragon.GetDamage(player, att, 0, 1, true), 3);
            // a sure crit scales the raw hit by the crit damage, before armour comes off
            player.Property.Crit_rate = 1;
            Assert.Equal((raw * player.GetCrit_damage() - dragon.GetCurArmor()) * res, dragon.GetDamage(player, att, 0, 1, true), 3);
            dragon.Property.Armor = 1000;
            // Armour above the raw hit floors the result at 0 rather than going negative.
            Assert.Equal(0, dragon.GetDamage(player, att, 0, 1, true));
            dragon.Property.Armor = 0;
            dragon.Property.Dodge = 1;
            // A dodge of 1 zeroes a physical hit.
            Assert.Equal(0, dragon.GetDamage(player, att, 0, 1, true));
        }

        [Fact]
        public void AMagicHitSkipsArmourCritsOnlyByTheMagicRateAndPureDamageIgnoresDodgeAndTypeResistance()
        {
            StartRun();
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = OnlyEnemy();
            var skill = Dmg("d_skill");
            // Armour 1000 and a physical resistance of 0.5 are set only to show that a magic hit
            // ignores both.
            dragon.Property.Armor = 1000;
            dragon.Property.Physical_res = 0.5f;
            dragon.Property.Magic_res = 0.25f;
            dragon.Property.Damage_res = 0.1f;
            // A sure physical crit but no magic crit: the first expected value has no crit factor,
            // so only Crit_rate2 counts for magic.
            player.Property.Crit_rate = 1;
            player.Property.Crit_rate2 = -1;
            float raw = skill.Damage_base + player.GetIntellect() * skill.Intellect_per;
            float res = (1 - dragon.GetCurMagic_res()) * (1 - dragon.GetDamage_res());
            Assert.Equal(raw * res, dragon.GetDamage(player, skill, 0, 1, false), 3);
            player.Property.Crit_rate2 = 1;
            Assert.Equal(raw * player.GetCrit_damage2() * res, dragon.GetDamage(player, skill, 0, 1, false), 3);
            dragon.Property.Dodge = 1;
            // Dodge still zeroes a magic hit.
            Assert.Equal(0, dragon.GetDamage(player, skill, 0, 1, false));
            var fire = Dmg("d_fire");
            // d_fire is expected to give Damage_base × (1 - damage resistance) even with Dodge 1
            // and Magic_res 0.25, so pure damage skips both.
            Assert.Equal(fire.Damage_base * (1 - dragon.GetDamage_res()), dragon.GetDamage(player, fire, 0, 1, false), 3);
        }

        [Fact]
        public void TheShieldSoaksAHitFirstTheRestHurtsAHealStopsAtMaxAndAKillingHitEndsTheRole()
        {
            StartRun();
            EnterNode("common_1");
            var player = RoleMgr.GetMe().Player;
            var slime = OnlyEnemy();
            var max = slime.GetMaxHp();
            slime.SetCurSheild(30);
            // 20 against a 30 shield leaves 10 shield and full HP; false means the role survived.
            Assert.False(slime.DealDamage(player, 20));
            Assert.Equal(10, slime.GetCurSheild());
            Assert.Equal(max, slime.GetCurHp());
            // 25 against the 10 left empties the shield and 15 reaches HP.
            slime.DealDamage(player, 25);
            Assert.Equal(0, slime.GetCurSheild());
            Assert.Equal(max - 15, slime.GetCurHp());
            // Zero and negative amounts change nothing.
            slime.DealDamage(player, 0);
            slime.DealDamage(player, -5);
            Assert.Equal(max - 15, slime.GetCurHp());
            // a heal is applied at once, capped at max HP, and leaves nothing to deal
            Assert.Equal(0, slime.GetDamage(player, Dmg("d_heal"), 0, 1, false));
            Assert.Equal(max, slime.GetCurHp());
            // max + 1 kills: true is returned, HP stops at 0, and the role leaves Enemys for
            // DeadRoles under its RoleIndex.
            Assert.True(slime.DealDamage(player, max + 1));
            Assert.Equal(0, slime.GetCurHp());
            Assert.True(slime.IsDead);
            Assert.Empty(RoleMgr.GetMe().Enemys);
            Assert.True(RoleMgr.GetMe().DeadRoles.ContainsKey(slime.RoleIndex));
        }

        [Fact]
        public void TheBurnDealsPureDamageEachIntervalRefreshesRatherThanStacksAndEndsWithItsTime()
        {
            StartRun();
            EnterNode("common_1");
            var player = RoleMgr.GetMe().Player;
            var slime = OnlyEnemy();
            var data = JsonDataMgr.GetBuffDataByName("b_fire");
            // Dodge 1 shows that burn ticks are not dodged.
            slime.Property.Dodge = 1;
            var hp = slime.GetCurHp();
            float tick = Dmg(data.String["1"]).Damage_base * (1 - slime.GetDamage_res());
            slime.BuffControl.AddBuff("b_fire", player);
            var burn = slime.BuffControl.Buffs[data.Type].Single();
            // steps of a quarter second: a tick once more than Float["1"] has passed
            for (int i = 0; i < 5; i++)
            {
                slime.BuffControl.Update_1f(0.25f);
            }
            Assert.Equal(hp - tick, slime.GetCurHp(), 3);
            // Adding the burn again keeps the same buff object and sets its Time back to
            // data.Time.
            slime.BuffControl.AddBuff("b_fire", player);
            Assert.Same(burn, slime.BuffControl.Buffs[data.Type].Single());
            Assert.Equal(data.Time, burn.Time);
            // Twelve quarter-second steps cover 3 seconds; the assertions need the burn to run out
            // within them after two more ticks, three in all.
            for (int i = 0; i < 12; i++)
            {
                slime.BuffControl.Update_1f(0.25f);
            }
            Assert.Empty(slime.BuffControl.Buffs[data.Type]);
            Assert.Equal(hp - 3 * tick, slime.GetCurHp(), 3);
        }

        [Fact]
        public void AnAttackBuffCountsOnceWhenRecastAndWearsOffAfterItsTime()
        {
            StartRun();
            EnterNode("common_1");
            var player = RoleMgr.GetMe().Player;
            var data = JsonDataMgr.GetBuffDataByName("b_attup");
            var att = player.GetCurAtt();
            player.BuffControl.AddBuff("b_attup", player);
            // Adding it twice must raise attack by a single Float["1"].
            player.BuffControl.AddBuff("b_attup", player);
            Assert.Equal(att + data.Float["1"], player.GetCurAtt(), 3);
            // Half a second before data.Time the buff still counts; the last half second removes
            // it and empties its type's list.
            player.BuffControl.Update_1f(data.Time - 0.5f);
            Assert.Equal(att + data.Float["1"], player.GetCurAtt(), 3);
            player.BuffControl.Update_1f(0.5f);
            Assert.Equal(att, player.GetCurAtt(), 3);
            Assert.Empty(player.BuffControl.Buffs[data.Type]);
        }

        [Fact]
        public void GiftSpecialsAddAttackAndRegenerationWhichTicksATenthEachUpdate()
        {
            StartRun();
            var skills = FileMgr.GameData.BackpackData.curSkills;
            // The specials go into slots 4 and 5 before EnterNode, so the fight's player is built
            // with them.
            skills[4] = JsonDataMgr.GetSkillDataByName("g_2_1");
            skills[5] = JsonDataMgr.GetSkillDataByName("g_5_1");
            EnterNode("common_1");
            var player = RoleMgr.GetMe().Player;
            var q = JsonDataMgr.RoleConfig.quality_config;
            float Float(string special)
            {
                return JsonDataMgr.GetSpecialDataByName(special).Float["1"];
            }
            // Expected attack: base attack plus each attribute times its quality_config factor, to
            // which sp_att's Float["1"] is added.
            float att = player.GetAtt() + player.GetStrength() * q.Strength.Att + player.GetAgility() * q.Agility.Att + player.GetIntellect() * q.Intellect.Att;
            Assert.Equal(att + Float("sp_att"), player.GetCurAtt(), 3);
            float mpRegen = player.GetMana_regeneration() + player.GetStrength() * q.Strength.Mana_regeneration
                + player.GetAgility() * q.Agility.Mana_regeneration + player.GetIntellect() * q.Intellect.Mana_regeneration;
            // HP and MP are lowered by 10 so that a tenth of the regeneration is not cut off at
            // the maximum.
            player.SetCurHp(player.GetCurHp() - 10);
            player.SetCurMp(player.GetCurMp() - 10);
            float hp = player.GetCurHp(), mp = player.GetCurMp();
            player.Update_01();
            // Worked case: HP regeneration 4 and sp_regen 1 add 0.5 per Update_01; MP
            // regeneration, unlike HP here, includes the attribute shares.
            Assert.Equal(hp + 0.1f * (player.GetHealth_regeneration() + Float("sp_regen")), player.GetCurHp(), 3);
            Assert.Equal(mp + 0.1f * (mpRegen + Float("sp_mana")), player.GetCurMp(), 3);
        }

        [Fact]
        public void TheDifficultyRaisesEnemyLevelsAndGivesThemItsSpecialsAttributeShareAndResistances()
        {
            StartRun();
            // the map cards fix a node's level when first shown, so they are cleared to be shown again
            FileMgr.GameData.PlayerData.difficulty = 3;
            FileMgr.GameData.SceneData.scenes.ForEach(s => s.monsterLevel = 0);
            EnterNode("common_1");
            var player = RoleMgr.GetMe().Player;
            var slime = OnlyEnemy();
            // The test pairs difficulty 3 with row sp_nandu4, whose Float keys 1 to 4 scale
            // strength and add to the physical, magic and damage resistances.
            var nandu = JsonDataMgr.GetSpecialDataByName("sp_nandu4").Float;
            Assert.Equal(player.Config.level + 2, slime.Config.level);
            Assert.Equal(slime.Property.Strength * (1 + nandu["1"]), slime.GetStrength(), 3);
            Assert.Equal(slime.Property.Physical_res + nandu["2"], slime.GetCurPhysical_res(), 3);
            Assert.Equal(slime.Property.Magic_res + nandu["3"], slime.GetCurMagic_res(), 3);
            Assert.Equal(slime.Property.Damage_res + nandu["4"], slime.GetDamage_res(), 3);
            // HP starts full after the scaling, not at the unscaled maximum.
            Assert.Equal(slime.GetMaxHp(), slime.GetCurHp());
            // the player's side takes no difficulty special
            Assert.Equal(player.Property.Damage_res + player.RoleEquip.GetDamage_res(), player.GetDamage_res(), 3);
        }

        [Fact]
        public void TheBossAiPicksOnlyItsAttackBandAboveHalfHealthAndMayHealFromExactlyHalf()
        {
            StartRun();
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = OnlyEnemy();
            // Single throws unless the dragon has exactly one skill with Skill_ai 1.
            var heal = dragon.SkillControl.Skills.Single(s => s.SkillData.Skill_ai == 1);
            var attacks = dragon.SkillControl.Skills.Where(s => s.SkillData.Skill_ai == 0).ToList();
            player.Property.Dodge = 1;
            // Each turn resets every cooldown and fills MP, so only the AI's choice matters; a
            // cast skill goes on cooldown, so a heal that can no longer be cast was picked.
            bool Turn()
            {
                dragon.SkillControl.Skills.ForEach(s => s.ResetTimer());
                dragon.SetCurMp(dragon.GetMaxMp());
                dragon.DealAi();
                return !heal.GetCanCast();
            }
            // At full health, ten turns never pick the heal and each turn casts some attack.
            for (int i = 0; i < 10; i++)
            {
                Assert.False(Turn());
                Assert.Contains(attacks, s => !s.GetCanCast());
            }
            // Up to ten turns are allowed because no single turn at half health is asserted to
            // heal; after one heal HP is above half.
            dragon.SetCurHp(dragon.GetMaxHp() / 2);
            bool healed = false;
            for (int i = 0; i < 10 && !healed; i++)
            {
                healed = Turn();
            }
            Assert.True(healed);
            Assert.True(dragon.GetCurHp() > dragon.GetMaxHp() / 2);
        }

        [Fact]
        public void AWeightedPickPassesOverEmptyGroupsAnOpenChangeAndTheRunningLeader()
        {
            StartRun();
            var skills = FileMgr.GameData.BackpackData.curSkills;
            skills[5] = JsonDataMgr.GetSkillDataByName("z_7_1");
            skills[6] = JsonDataMgr.GetSkillDataByName("z_8_1");
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var heal = SkillOf(player, "z_3_1");
            var leader = SkillOf(player, "z_7_1");
            var change = SkillOf(player, "z_8_1");
            // Cooldowns reset, then the change is opened and the leader started, so groups 2 and 3
            // hold an open change and a running leader.
            player.SkillControl.Skills.ForEach(s => s?.ResetTimer());
            change.OnSkill();
            leader.OnSkill(OnlyEnemy());
            var map = new Dictionary<int, List<BaseSkill>>
            {
                {0, new List<BaseSkill>()}, {1, new List<BaseSkill> {heal}}, {2, new List<BaseSkill> {leader}}, {3, new List<BaseSkill> {change}},
            };
            // The first weights name only the empty group 0; the second adds groups 2 and 3 at
            // weight 5 and the heal's group 1 at weight 1.
            foreach (var weights in new[] {new Dictionary<string, float> {{"0", 1}}, new Dictionary<string, float> {{"0", 5}, {"2", 5}, {"3", 5}, {"1", 1}}})
            {
                heal.ResetTimer();
                player.SetCurMp(player.GetMaxMp());
                player.DealSkill(weights, map);
                // Nothing is cast in the first pass; in the second the heal is cast despite its
                // lowest weight, as groups 0, 2 and 3 are passed over.
                Assert.Equal(weights.ContainsKey("1"), !heal.GetCanCast());
                Assert.True(change.IsOpen);
                Assert.Same(leader, player.SkillControl.CurLeaderSkill);
            }
        }

        [Fact]
        public void ASkillIsRefusedWithoutItsCostOrOnCooldownAndPaysAndStartsItsCooldownWhenCast()
        {
            StartRun();
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var strike = SkillOf(player, "z_1_1");
            // The cost is the Mana_cur of the skill's Cost row.
            var cost = JsonDataMgr.GetCostDataByName(strike.SkillData.Cost).Mana_cur;
            strike.ResetTimer();
            player.SetCurMp(cost - 1);
            // One mana short: refused, MP unchanged, and the skill stays ready, so a refusal
            // starts no cooldown.
            Assert.False(strike.OnSkill(OnlyEnemy()));
            Assert.Equal("所需消耗不足", Message());
            Assert.Equal(cost - 1, player.GetCurMp());
            Assert.True(strike.GetCanCast());
            player.SetCurMp(cost);
            Assert.True(strike.OnSkill(OnlyEnemy()));
            // Exactly enough mana leaves 0 and sets the timer to Cd.
            Assert.Equal(0, player.GetCurMp());
            Assert.Equal(strike.SkillData.Cd, strike.GetCurTimer());
            player.SetCurMp(cost);
            // On cooldown it is refused without paying.
            Assert.False(strike.OnSkill(OnlyEnemy()));
            Assert.Equal(cost, player.GetCurMp());
            // Half a second before Cd it is not ready; the last half second makes it castable.
            strike.Update_1f(strike.SkillData.Cd - 0.5f);
            Assert.False(strike.GetCanCast());
            strike.Update_1f(0.5f);
            Assert.True(strike.OnSkill(OnlyEnemy()));
        }

        [Fact]
        public void ALeaderSkillHitsFirstAfterTimeFirstThenEachIntervalForCishuTicksAndCloses()
        {
            StartRun();
            FileMgr.GameData.BackpackData.curSkills[5] = JsonDataMgr.GetSkillDataByName("z_7_1");
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = OnlyEnemy();
            var leader = SkillOf(player, "z_7_1");
            var x = leader.SkillData.Xiaoguo1;
            player.Property.Crit_rate2 = -1;
            // With magic crits off, each tick is expected to equal this hit, computed before the
            // cast changes HP.
            float hit = dragon.GetDamage(player, Dmg(x.Damage), 0, 1, false);
            leader.ResetTimer();
            Assert.True(leader.OnSkill(dragon));
            var hp = dragon.GetCurHp();
            void Run(float seconds)
            {
                // Steps run while t < seconds: 1 second gives 4 steps, 0.3 gives 2.
                for (float t = 0; t < seconds; t += 0.25f)
                {
                    leader.Update_1f(0.25f);
                }
            }
            // One step short of Time_first: no damage yet; the next step lands the first tick.
            Run(x.Time_first - 0.25f);
            Assert.Equal(hp, dragon.GetCurHp());
            Run(0.25f);
            Assert.Equal(hp - hit, dragon.GetCurHp(), 3);
            // Cishu - 1 more intervals give Cishu ticks in all while the skill stays open.
            Run(x.Time_interval * (x.Cishu - 1));
            Assert.Equal(hp - x.Cishu * hit, dragon.GetCurHp(), 3);
            Assert.True(leader.IsOpen);
            // One more interval deals nothing and closes it, clearing CurLeaderSkill and hiding
            // yindao.
            Run(x.Time_interval);
            Assert.Equal(hp - x.Cishu * hit, dragon.GetCurHp(), 3);
            Assert.False(leader.IsOpen);
            Assert.Null(player.SkillControl.CurLeaderSkill);
            Assert.False(player.RoleUi.yindao.gameObject.activeSelf);
        }

        [Fact]
        public void AChangeSkillOpensWithoutManaChargesItsUpkeepEachIntervalAndClosesWhenItCannotPay()
        {
            StartRun();
            FileMgr.GameData.BackpackData.curSkills[6] = JsonDataMgr.GetSkillDataByName("z_8_1");
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var change = SkillOf(player, "z_8_1");
            // The upkeep comes from Cost1, separate from the opening cost.
            var upkeep = JsonDataMgr.GetCostDataByName(change.SkillData.Cost1).Mana_cur;
            var armor = player.GetCurArmor();
            // MP 0 still opens it, and armour rises while it is open.
            player.SetCurMp(0);
            Assert.True(change.OnSkill());
            Assert.True(player.GetCurArmor() > armor);
            // Worked case: with upkeep 5, MP goes 11, 6, 1; the third interval cannot take 5 from
            // 1, so it closes, charges nothing and armour returns to its first value.
            player.SetCurMp(upkeep * 2 + 1);
            change.Update_1f(change.SkillData.Cost_interval);
            Assert.Equal(upkeep + 1, player.GetCurMp());
            change.Update_1f(change.SkillData.Cost_interval);
            Assert.Equal(1, player.GetCurMp());
            Assert.True(change.IsOpen);
            change.Update_1f(change.SkillData.Cost_interval);
            Assert.False(change.IsOpen);
            Assert.Equal(1, player.GetCurMp());
            Assert.Equal(armor, player.GetCurArmor());
        }

        [Fact]
        public void AWeaponSkillTriggersByItsLuckScaledChanceOnTheRoleThatSetItOffOncePerReadiness()
        {
            StartRun();
            EnterNode("elite_1");
            var player = RoleMgr.GetMe().Player;
            var orc = RoleMgr.GetMe().GetRoleByPosAndCamp(4, Camp.enemy);
            var slime = RoleMgr.GetMe().GetRoleByPosAndCamp(6, Camp.enemy);
            // ws_1 is taken from the skills of the item in equipment slot 0.
            var edge = player.RoleEquip.Equips[0].CurSkills.Single(s => s.SkillData.Number == "ws_1");
            float chance = edge.SkillData.Chufa_gailv;
            player.Property.Lucky = 30;
            orc.Property.Lucky = 10;
            // Worked case: chance 0.2 and a luck gap of 20 give 0.2 × 1.2 = 0.24; against itself
            // only the role's own luck counts.
            Assert.Equal(chance * (1 + (player.GetLucky() - orc.GetLucky()) * 0.01f), player.GetChufaGailv(orc, chance), 4);
            Assert.Equal(chance * (1 + player.GetLucky() * 0.01f), player.GetChufaGailv(player, chance), 4);
            // No physical crit and no dodge make the triggered hit predictable.
            player.Property.Crit_rate = -1;
            slime.Property.Dodge = 0;
            float orcHp = orc.GetCurHp(), slimeHp = slime.GetCurHp();
            float hit = slime.GetDamage(player, Dmg(edge.SkillData.Xiaoguo1.Damage), 0, 1, false);
            edge.ResetTimer();
            // Luck -1000 pushes the scaled chance below zero: no trigger, and the skill stays
            // ready.
            player.Property.Lucky = -1000;
            player.OnCastAtt(player, slime, 0);
            Assert.Equal(slimeHp, slime.GetCurHp());
            Assert.True(edge.GetCanCast());
            player.Property.Lucky = 1000;
            // Luck 1000 makes it trigger: the slime being attacked takes the hit, the orc none,
            // and the skill goes on cooldown.
            player.OnCastAtt(player, slime, 0);
            Assert.Equal(slimeHp - hit, slime.GetCurHp(), 3);
            Assert.Equal(orcHp, orc.GetCurHp());
            Assert.False(edge.GetCanCast());
            // While not ready, another attack triggers nothing.
            player.OnCastAtt(player, slime, 0);
            Assert.Equal(slimeHp - hit, slime.GetCurHp(), 3);
        }

        [Fact]
        public void ARepeatedSkillHitsItsTargetEachTimeAndAnAllScopeSkillHitsEveryEnemyOnce()
        {
            StartRun();
            var skills = FileMgr.GameData.BackpackData.curSkills;
            skills[4] = JsonDataMgr.GetSkillDataByName("z_1_3");
            skills[5] = JsonDataMgr.GetSkillDataByName("z_9_1");
            EnterNode("elite_1");
            var player = RoleMgr.GetMe().Player;
            var orc = RoleMgr.GetMe().GetRoleByPosAndCamp(4, Camp.enemy);
            var slime = RoleMgr.GetMe().GetRoleByPosAndCamp(6, Camp.enemy);
            // No magic crit, no dodge and equal magic resistance on both enemies make each hit
            // fixed; both hits are computed before any cast.
            player.Property.Crit_rate2 = -1;
            foreach (var enemy in new[] {orc, slime})
            {
                enemy.Property.Dodge = 0;
                enemy.Property.Magic_res = 0.5f;
            }
            var triple = SkillOf(player, "z_1_3");
            var cloud = SkillOf(player, "z_9_1");
            var d = Dmg(triple.SkillData.Xiaoguo1.Damage);
            float orcHit = orc.GetDamage(player, d, 0, 1, false), slimeHit = slime.GetDamage(player, d, 0, 1, false);
            float orcHp = orc.GetCurHp(), slimeHp = slime.GetCurHp();
            player.SkillControl.Skills.ForEach(s => s?.ResetTimer());
            Assert.True(triple.OnSkill(orc));
            // Xiaoguo1.Time is the count of hits on the orc; the slime is untouched.
            Assert.Equal(orcHp - triple.SkillData.Xiaoguo1.Time * orcHit, orc.GetCurHp(), 3);
            Assert.Equal(slimeHp, slime.GetCurHp());
            Assert.True(cloud.OnSkill(slime));
            // The cloud cast on the slime also hits the orc, once.
            Assert.Equal(orcHp - (triple.SkillData.Xiaoguo1.Time + 1) * orcHit, orc.GetCurHp(), 3);
            Assert.Equal(slimeHp - slimeHit, slime.GetCurHp(), 3);
        }

        [Fact]
        public void ARootHoldsTheRoleStillThoughASpeedBuffComesAfterIt()
        {
            StartRun();
            EnterNode("common_1");
            var player = RoleMgr.GetMe().Player;
            foreach (var (number, type, value) in new[] {("b_root", "yaozhu1", 1f), ("b_fast", "speedup1", 0.5f)})
            {
                // Both rows are copies of b_attup with only number, type and value changed.
                var row = Copy(JsonDataMgr.GetBuffDataByName("b_attup"));
                row.Number = number;
                row.Type = type;
                row.Float["1"] = value;
                JsonDataMgr.SkillConfig.buff_config.Add(row);
            }
            Assert.True(player.GetCurSpeed() > 0);
            // The root comes from an enemy and the speed buff after it; speed must stay 0.
            player.BuffControl.AddBuff("b_root", OnlyEnemy());
            player.BuffControl.AddBuff("b_fast", player);
            Assert.Equal(0, player.GetCurSpeed());
        }

        [Fact]
        public void ALeaderSkillCastAgainWhileItRunsKeepsRunningAndClosesAfterItsTicks()
        {
            StartRun();
            FileMgr.GameData.BackpackData.curSkills[5] = JsonDataMgr.GetSkillDataByName("z_7_1");
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = OnlyEnemy();
            var leader = SkillOf(player, "z_7_1");
            var x = leader.SkillData.Xiaoguo1;
            dragon.Property.Dodge = 0;
            player.SetCurMp(player.GetMaxMp());
            leader.ResetTimer();
            Assert.True(leader.OnSkill(dragon));
            // Resetting the timer between casts passes the cooldown check, so the second cast
            // succeeds while the first still runs.
            leader.ResetTimer();
            Assert.True(leader.OnSkill(dragon));
            Assert.True(leader.IsOpen);
            Assert.Same(leader, player.SkillControl.CurLeaderSkill);
            var hp = dragon.GetCurHp();
            // The loop covers Time_first plus Cishu intervals, after which the skill must be
            // closed and its UI hidden.
            for (float t = 0; t < x.Time_first + x.Time_interval * x.Cishu; t += 0.25f)
            {
                leader.Update_1f(0.25f);
            }
            Assert.True(dragon.GetCurHp() < hp);
            Assert.False(leader.IsOpen);
            Assert.Null(player.SkillControl.CurLeaderSkill);
            Assert.False(player.RoleUi.yindao.gameObject.activeSelf);
        }

        [Fact]
        public void ABloodDrainAndALifestealEffectHurtTheTargetAndHealTheCasterByTheHit()
        {
            StartRun();
            NewEffect("e_drain", "chouxue", 0, "d_skill");
            NewEffect("e_steal", "xixue", 0, "d_skill");
            EnterNode("boss_1");
            var player = RoleMgr.GetMe().Player;
            var dragon = OnlyEnemy();
            var strike = SkillOf(player, "z_1_1");
            // Damage and buff are cleared so that the effect alone acts.
            strike.SkillData.Xiaoguo1.Damage = "none";
            strike.SkillData.Xiaoguo1.buff1 = "none";
            player.Property.Crit_rate2 = -1;
            dragon.Property.Dodge = 0;
            float hit = dragon.GetDamage(player, Dmg("d_skill"), 1, 1, false);
            foreach (var effect in new[] {"e_drain", "e_steal"})
            {
                strike.SkillData.Xiaoguo1.Effect = effect;
                // HP is set to max - hit - 1, so healing by hit ends 1 below max and is not
                // capped.
                player.SetCurHp(player.GetMaxHp() - hit - 1);
                player.SetCurMp(player.GetMaxMp());
                float playerHp = player.GetCurHp(), dragonHp = dragon.GetCurHp();
                strike.ResetTimer();
                Assert.True(strike.OnSkill(dragon));
                Assert.Equal(dragonHp - hit, dragon.GetCurHp(), 3);
                Assert.Equal(playerHp + hit, player.GetCurHp(), 3);
            }
        }

        [Fact]
        public void ACaughtMonsterIsReleasedAtTheCastersLevelPlusTheOffsetAndAJiebeiRunsTheRelease()
        {
            StartRun();
            NewEffect("e_catch", "buzhuo", 0);
            NewEffect("e_free", "shifang", 1);
            NewEffect("e_jiebei", "jiebei", 1);
            // t_catch runs e_catch then e_free, and e_free's Float 1 is the level offset checked
            // below.
            var catchData = NewSkill("t_catch", "e_catch", "e_free");
            catchData.Target.Special_target = "friend";
            var jiebeiData = NewSkill("t_jiebei", "e_jiebei");
            jiebeiData.Target.Target_type = "self";
            var skills = FileMgr.GameData.BackpackData.curSkills;
            skills[4] = catchData;
            skills[5] = jiebeiData;
            EnterNode("elite_1");
            var mgr = RoleMgr.GetMe();
            var player = mgr.Player;
            var slime = mgr.GetRoleByPosAndCamp(6, Camp.enemy);
            var net = SkillOf(player, "t_catch");
            // the shipped pos_config is empty; the player's slot gets one neighbour, 6
            SkillMgr.PosProperties[player.Pos] = new PosProperty {fanwei4 = {6}};
            // PosProperties is static, so the finally removes the added entry whatever the
            // assertions do.
            try
            {
                player.SkillControl.Skills.ForEach(s => s?.ResetTimer());
                Assert.True(net.OnSkill(slime));
                // Catching records the slime's name in CurGameRoundData.buzhuo and leaves the
                // slime dead.
                Assert.Equal(slime.Config.name, FileMgr.GameData.CurGameRoundData.buzhuo);
                Assert.True(slime.IsDead);
                net.ResetTimer();
                // The second cast, at position 4, releases a hero whose level is the player's plus
                // e_free's offset of 1.
                Assert.True(net.OnSkill(null, 4, true));
                Assert.Equal(player.Config.level + 1, mgr.GetRoleByPosAndCamp(4, Camp.hero).Config.level);
                // t_jiebei targets self and must place the caught slime at hero position 6, the
                // neighbour given in fanwei4.
                Assert.True(SkillOf(player, "t_jiebei").OnSkill());
                Assert.Equal(slime.Config.name, mgr.GetRoleByPosAndCamp(6, Camp.hero)?.Config.name);
            }
            finally
            {
                SkillMgr.PosProperties.Remove(player.Pos);
            }
        }

        [Fact]
        public void AHitWithoutAColourOrScaleEffectEndsBackInIdle()
        {
            StartRun();
            EnterNode("common_1");
            var slime = OnlyEnemy();
            // Scale 0 is the animator table's mark for no effect
            JsonDataMgr.GetAnimatorDataByName("hit").Texiao.Scale = 0;
            // The hit state starts with an empty state list and must return to idle within three
            // updates.
            slime.StateControl.ChangeState(StateType.hit, new RoleStateData(StateType.hit, new List<StateData>(), "hit"));
            for (int i = 0; i < 3; i++)
            {
                slime.StateControl.Update(Host.Dt);
            }
            Assert.Equal(StateType.idle, slime.StateControl.CurState.Type);
        }
    }
}
