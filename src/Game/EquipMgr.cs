/*
 * Builds randomized equipment items from configuration data. GetEquipByName looks up an equipment
 * record and copies its identity fields through GetNewEquipData. It then scales every primary stat
 * by the combined level and a random spread from GetQualityRandomValue. Next it adds weighted
 * random secondary stats picked by GetQualityRandom, followed by random skills picked by
 * GetSkillRandom and GetSameTypeEquipWeaponSkill. Both weighted pickers split a total weight into
 * consecutive half-open slices tested with IsRandom, and all randomness comes from
 * UnityEngine.Random, so repeated calls give different items.
 */
using Game;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Holds no state: every member is static and reads shared configuration through
    /// Data.JsonDataMgr and the hero level through Data.FileMgr.
    /// </summary>
    public class EquipMgr
    {
        /// <summary>
        /// Returns null only when the name has no equipment record; if a later table lookup fails,
        /// a partly built item is returned instead. The level argument is an offset on top of the
        /// hero's current level, so the default 0 yields gear at the hero's level.
        /// </summary>
        public static Entity.EquipProperty GetEquipByName(string name, int level = 0)
        {
            Data.EquipData data = Data.JsonDataMgr.GetEquipDataByName(name);
            if (data == null)
            {
                Debug.Log("没有这个装备:" + name);
                return null;
            }
            Entity.EquipProperty equip = GetNewEquipData(data);
            // Example: hero level 7 with level 2 gives 9, which scales the price and every stat
            // below and is stored on the item at the end.
            level = level + Data.FileMgr.GameData.HeroData.level;
            // The price takes no random factor; e.g. price 100, price_up 10 and level 9 give 190.
            equip.price = data.price + data.price_up * level; //装备价格
            // Each stat is (base + growth × level) × its own random factor in [1 − Quality_per1, 1
            // + Quality_per1]. For example, base 10, growth 2, level 9 and Quality_per1 0.1 give
            // 28, scaled to between 25.2 and 30.8. Every line rolls separately, so stats vary
            // independently.
            float att = (data.Quality.Att + data.Quality_up.Att * level) * GetQualityRandomValue(data.Quality_per1); //0//攻击力

            float health = (data.Quality.Health + data.Quality_up.Health * level) * GetQualityRandomValue(data.Quality_per1); //1//生命
            float shield = (data.Quality.Shield + data.Quality_up.Shield * level) * GetQualityRandomValue(data.Quality_per1); //1//护盾
            float armor = (data.Quality.Armor + data.Quality_up.Armor * level) * GetQualityRandomValue(data.Quality_per1); //1//护甲

            float strength = (data.Quality.Strength + data.Quality_up.Strength * level) * GetQualityRandomValue(data.Quality_per1); //2//力量
            float agility = (data.Quality.Agility + data.Quality_up.Agility * level) * GetQualityRandomValue(data.Quality_per1); //2//敏捷
            float intellect = (data.Quality.Intellect + data.Quality_up.Intellect * level) * GetQualityRandomValue(data.Quality_per1); //2//智力
            float lucky = (data.Quality.Lucky + data.Quality_up.Lucky * level) * GetQualityRandomValue(data.Quality_per1); //2//幸运
            float health_regeneration = (data.Quality.Health_regeneration + data.Quality_up.Health_regeneration * level) * GetQualityRandomValue(data.Quality_per1); //2//生命回复
            float mana = (data.Quality.Mana + data.Quality_up.Mana * level) * GetQualityRandomValue(data.Quality_per1); //2//魔力
            float mana_regeneration = (data.Quality.Mana_regeneration + data.Quality_up.Mana_regeneration * level) * GetQualityRandomValue(data.Quality_per1); //2//魔力回复

            float speed = (data.Quality.Speed + data.Quality_up.Speed * level) * GetQualityRandomValue(data.Quality_per1); //3//速度
            float dodge = (data.Quality.Dodge + data.Quality_up.Dodge * level) * GetQualityRandomValue(data.Quality_per1); //3//闪避 
            float crit_rate = (data.Quality.Crit_rate + data.Quality_up.Crit_rate * level) * GetQualityRandomValue(data.Quality_per1); //3//暴击率 
            float crit_damage = (data.Quality.Crit_damage + data.Quality_up.Crit_damage * level) * GetQualityRandomValue(data.Quality_per1); //3//暴击伤害

            float crit_rate2 = (data.Quality.Crit_rate2 + data.Quality_up.Crit_rate2 * level) * GetQualityRandomValue(data.Quality_per1); //4//爆伤率 
            float crit_damage2 = (data.Quality.Crit_damage2 + data.Quality_up.Crit_damage2 * level) * GetQualityRandomValue(data.Quality_per1); //4//爆伤值

            float damage_res = (data.Quality.Damage_res + data.Quality_up.Damage_res * level) * GetQualityRandomValue(data.Quality_per1); //5//减伤率 
            float physical_res = (data.Quality.Physical_res + data.Quality_up.Physical_res * level) * GetQualityRandomValue(data.Quality_per1); //5//物理减伤
            float magic_res = (data.Quality.Magic_res + data.Quality_up.Magic_res * level) * GetQualityRandomValue(data.Quality_per1); //5//魔法减伤

            float life_steal = (data.Quality.Life_steal + data.Quality_up.Life_steal * level) * GetQualityRandomValue(data.Quality_per1); //6//吸血 

            // All 21 primary stats are stored, zero ones included, under the same names that
            // GetQualityRandom returns and the secondary loop below matches.
            equip.propertys.Add("Att", att);
            equip.propertys.Add("Health", health);
            equip.propertys.Add("Shield", shield);
            equip.propertys.Add("Armor", armor);
            equip.propertys.Add("Strength", strength);
            equip.propertys.Add("Agility", agility);
            equip.propertys.Add("Intellect", intellect);
            equip.propertys.Add("Lucky", lucky);
            equip.propertys.Add("Health_regeneration", health_regeneration);
            equip.propertys.Add("Mana", mana);
            equip.propertys.Add("Mana_regeneration", mana_regeneration);
            equip.propertys.Add("Speed", speed);
            equip.propertys.Add("Dodge", dodge);
            equip.propertys.Add("Crit_rate", crit_rate);
            equip.propertys.Add("Crit_damage", crit_damage);
            equip.propertys.Add("Crit_rate2", crit_rate2);
            equip.propertys.Add("Crit_damage2", crit_damage2);
            equip.propertys.Add("Damage_res", damage_res);
            equip.propertys.Add("Physical_res", physical_res);
            equip.propertys.Add("Magic_res", magic_res);
            equip.propertys.Add("Life_steal", life_steal);

            //随机二级属性
            Data.QualityRandomData randomData = Data.JsonDataMgr.GetQualityRandomDataByName(data.Quality_random);
            // Without a random-stat table the item keeps its primary stats but gets no secondary
            // stats or skills, and its level stays the one copied from the data record.
            if (randomData == null)
            {
                Debug.Log("没有这个quality_random:" + data.Quality_random);
                return equip;
            }
            // Returns Num stat names picked independently by weight, so one name may come back
            // several times; a stat with zero weight in randomData.Quality is never picked.
            string[] bonusStats = GetQualityRandom(randomData.Num, randomData.Quality);
            foreach (string str in bonusStats)
            {
                float value = 0;
                // Secondary values use Quality2, Quality_up2 and Quality_per2 in the same formula
                // as the primary stats. The names are distinct, so at most one branch fires, and a
                // name not listed leaves value at 0.
                if (str.Equals("Att")) { value = (data.Quality2.Att + data.Quality_up2.Att * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Health")) { value = (data.Quality2.Health + data.Quality_up2.Health * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Shield")) { value = (data.Quality2.Shield + data.Quality_up2.Shield * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Armor")) { value = (data.Quality2.Armor + data.Quality_up2.Armor * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Strength")) { value = (data.Quality2.Strength + data.Quality_up2.Strength * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Agility")) { value = (data.Quality2.Agility + data.Quality_up2.Agility * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Intellect")) { value = (data.Quality2.Intellect + data.Quality_up2.Intellect * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Lucky")) { value = (data.Quality2.Lucky + data.Quality_up2.Lucky * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Health_regeneration")) { value = (data.Quality2.Health_regeneration + data.Quality_up2.Health_regeneration * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Mana")) { value = (data.Quality2.Mana + data.Quality_up2.Mana * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Mana_regeneration")) { value = (data.Quality2.Mana_regeneration + data.Quality_up2.Mana_regeneration * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Speed")) { value = (data.Quality2.Speed + data.Quality_up2.Speed * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Dodge")) { value = (data.Quality2.Dodge + data.Quality_up2.Dodge * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Crit_rate")) { value = (data.Quality2.Crit_rate + data.Quality_up2.Crit_rate * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Crit_damage")) { value = (data.Quality2.Crit_damage + data.Quality_up2.Crit_damage * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Crit_rate2")) { value = (data.Quality2.Crit_rate2 + data.Quality_up2.Crit_rate2 * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Crit_damage2")) { value = (data.Quality2.Crit_damage2 + data.Quality_up2.Crit_damage2 * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Damage_res")) { value = (data.Quality2.Damage_res + data.Quality_up2.Damage_res * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Physical_res")) { value = (data.Quality2.Physical_res + data.Quality_up2.Physical_res * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Magic_res")) { value = (data.Quality2.Magic_res + data.Quality_up2.Magic_res * level) * GetQualityRandomValue(data.Quality_per2); }
                if (str.Equals("Life_steal")) { value = (data.Quality2.Life_steal + data.Quality_up2.Life_steal * level) * GetQualityRandomValue(data.Quality_per2); }
                // Zero results are not stored, so an attached stat only exists with a nonzero
                // value. Repeated picks of one stat add up; e.g. two Dodge rolls of 1.5 and 2
                // store 3.5.
                if (Math.Abs(value) > 0)
                {
                    if (equip.attachpropertys.ContainsKey(str)) equip.attachpropertys[str] += value;
                    else equip.attachpropertys.Add(str, value);
                }
            }

            //平砍技能
            Data.SkillData skillData = Data.JsonDataMgr.GetAttSkillDataByName(data.att_skill);
            // The attack skill is assigned as the lookup returns it, and Extra_skill is always the
            // first entry in skills, ahead of any random skill.
            equip.mode = skillData;
            equip.skills.Add(data.Extra_skill);

            //随机技能
            Data.SkillRandomData randomSkillData = Data.JsonDataMgr.GetSkillRandomDataByName(data.skill_random);
            // Without a random-skill table the item keeps its attack and extra skill, but its
            // level is still the one from the data record.
            if (randomSkillData == null)
            {
                Debug.Log("没有这个skill_random:" + data.skill_random);
                return equip;
            }
            // Each key is a skill group number as text; Convert.ToInt32 below throws
            // FormatException on a non-numeric key. A group can appear more than once, giving
            // several skills from it, possibly the same one twice.
            List<string> skillGroups = GetSkillRandom(randomSkillData.Num, randomSkillData.skill);

            foreach (string str in skillGroups)
            {
                List<Data.SkillData> tmp = GetSameTypeEquipWeaponSkill(Convert.ToInt32(str));
                if (tmp.Count == 0) continue;
                // The integer overload of Random.Range excludes its upper bound, so r is always a
                // valid index; e.g. 3 candidates give 0, 1 or 2.
                int r = UnityEngine.Random.Range(0, tmp.Count);
                if (tmp[r] == null) continue;
                equip.skills.Add(tmp[r].Number);
            }
            // Only this path sets the computed level; both early returns above leave the level
            // that GetNewEquipData copied from the data.
            equip.level = level;
            return equip;
        }
        /// <summary>
        /// Picks length stat names by weight: a roll in [0, total) selects the stat whose slice,
        /// from the previous stat's cumulative weight to its own, contains it. Example: Att 1,
        /// Health 3 and all else 0 give total 4; a roll of 2.5 misses [0, 1) and lands in Health's
        /// [1, 4). A slot that matches no slice keeps its default null.
        /// </summary>
        public static string[] GetQualityRandom(int length, Data.EquipQuality quality)  //随机出一二级属性类型
        {
            string[] names = new string[length];
            // The sum of all 21 weights; they need not add up to 1, because the roll is scaled to
            // this total.
            float num = quality.Att + quality.Health + quality.Shield + quality.Armor + quality.Strength + quality.Agility + quality.Intellect + quality.Lucky + quality.Health_regeneration +
                quality.Mana + quality.Mana_regeneration + quality.Speed + quality.Dodge + quality.Crit_rate + quality.Crit_damage + quality.Crit_rate2 + quality.Crit_damage2 + quality.Damage_res + quality.Physical_res + quality.Magic_res + quality.Life_steal; //总概率1
            for (int i = 0; i < length; i++)
            {
                // The roll includes num, which % num maps back to 0, so it always lands in a slice.
                float value = UnityEngine.Random.Range(0, num) % num;
                // Att's slice starts at 0, since no stat comes before it.
                string str = "Att";
                // The order of these checks must match the order of the sums in
                // GetCumulativeWeight, or the slices will not line up.
                if (IsRandom(value, 0, GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                string prev = "Att";
                str = "Health";
                // Each later check rebuilds both edges through GetCumulativeWeight, giving the
                // slice [sum through prev, sum through str); a stat with zero weight has an empty
                // slice.
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Health";
                str = "Shield";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Shield";
                str = "Armor";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Armor";
                str = "Strength";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Strength";
                str = "Agility";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Agility";
                str = "Intellect";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Intellect";
                str = "Lucky";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Lucky";
                str = "Health_regeneration";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Health_regeneration";
                str = "Mana";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Mana";
                str = "Mana_regeneration";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Mana_regeneration";
                str = "Speed";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Speed";
                str = "Dodge";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Dodge";
                str = "Crit_rate";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Crit_rate";
                str = "Crit_damage";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Crit_damage";
                str = "Crit_rate2";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Crit_rate2";
                str = "Crit_damage2";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Crit_damage2";
                str = "Damage_res";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Damage_res";
                str = "Physical_res";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Physical_res";
                str = "Magic_res";
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
                prev = "Magic_res";
                str = "Life_steal";
                // Life_steal is the last slice, and it ends at the full total.
                if (IsRandom(value, GetCumulativeWeight(quality, prev), GetCumulativeWeight(quality, str)))
                {
                    names[i] = str;
                    continue;
                }
            }
            return names;
        }
        /// <summary>
        /// Uses the same weighted scheme as GetQualityRandom, but over a map from group key to
        /// weight, with slices laid out in the dictionary's enumeration order. Example: {"1": 2,
        /// "3": 6} totals 8; a roll of 5 skips [0, 2) and lands in [2, 8), adding "3". With
        /// non-negative weights each roll adds at most one key, so the list holds up to length
        /// entries and may repeat keys.
        /// </summary>
        public static List<string> GetSkillRandom(int length, Dictionary<string, float> skills)   //随机出装备上的技能
        {
            List<string> keys = new List<string>();
            float num = 0;
            foreach (KeyValuePair<string, float> pair in skills)
                num += pair.Value;
            for (int i = 0; i < length; i++)
            {
                float begin = 0;
                // As in GetQualityRandom, a roll equal to the total wraps to 0 and falls in the
                // first nonempty slice.
                float value = UnityEngine.Random.Range(0, num) % num;
                foreach (KeyValuePair<string, float> pair in skills)
                {
                    if (IsRandom(value, begin, begin + pair.Value))
                        keys.Add(pair.Key);
                    // begin advances after every entry, matched or not, so each slice starts
                    // exactly where the previous one ended.
                    begin += pair.Value;
                }
            }
            return keys;
        }
        /// <summary>
        /// Half-open test: a value on a boundary belongs to the later slice, and a zero-width
        /// slice, with min equal to max, never matches.
        /// </summary>
        public static bool IsRandom(float value, float min, float max)
        {
            return value >= min && value < max;
        }
        /// <summary>
        /// Returns the running total of weights in fixed stat order, up to and including str. For
        /// example, Att 1, Health 3 and Shield 2 give 1 for "Att", 4 for "Health" and 6 for
        /// "Shield". Life_steal and any unlisted name both return the sum of all 21 weights.
        /// </summary>
        public static float GetCumulativeWeight(Data.EquipQuality quality, string str)
        {
            float begin = 0;
            begin += quality.Att;
            if (str.Equals("Att"))
                return begin;
            begin += quality.Health;
            if (str.Equals("Health"))
                return begin;
            begin += quality.Shield;
            if (str.Equals("Shield"))
                return begin;
            begin += quality.Armor;
            if (str.Equals("Armor"))
                return begin;
            begin += quality.Strength;
            if (str.Equals("Strength"))
                return begin;
            begin += quality.Agility;
            if (str.Equals("Agility"))
                return begin;
            begin += quality.Intellect;
            if (str.Equals("Intellect"))
                return begin;
            begin += quality.Lucky;
            if (str.Equals("Lucky"))
                return begin;
            begin += quality.Health_regeneration;
            if (str.Equals("Health_regeneration"))
                return begin;
            begin += quality.Mana;
            if (str.Equals("Mana"))
                return begin;
            begin += quality.Mana_regeneration;
            if (str.Equals("Mana_regeneration"))
                return begin;
            begin += quality.Speed;
            if (str.Equals("Speed"))
                return begin;
            begin += quality.Dodge;
            if (str.Equals("Dodge"))
                return begin;
            begin += quality.Crit_rate;
            if (str.Equals("Crit_rate"))
                return begin;
            begin += quality.Crit_damage;
            if (str.Equals("Crit_damage"))
                return begin;
            begin += quality.Crit_rate2;
            if (str.Equals("Crit_rate2"))
                return begin;
            begin += quality.Crit_damage2;
            if (str.Equals("Crit_damage2"))
                return begin;
            begin += quality.Damage_res;
            if (str.Equals("Damage_res"))
                return begin;
            begin += quality.Physical_res;
            if (str.Equals("Physical_res"))
                return begin;
            begin += quality.Magic_res;
            if (str.Equals("Magic_res"))
                return begin;
            begin += quality.Life_steal;
            return begin;
        }
        /// <summary>
        /// Gives a uniform multiplier centred on 1; Unity's float Random.Range can return either
        /// end, so v 0.2 gives 0.8 to 1.2 inclusive and v 0 always gives exactly 1.
        /// </summary>
        public static float GetQualityRandomValue(float v)
        {
            return UnityEngine.Random.Range(1f - v, 1f + v);
        }
        /// <summary>
        /// Copies only identity and display fields; GetEquipByName fills in stats, price, skills
        /// and the final level. The cast to EquipType does not check range, so any integer in the
        /// data is accepted.
        /// </summary>
        public static Entity.EquipProperty GetNewEquipData(Data.EquipData data)
        {
            Entity.EquipProperty equip = new Entity.EquipProperty();
            equip.number = data.Number;
            equip.type = (Entity.EquipType)data.Type;
            equip.level = data.Level;
            equip.rare = data.Rare;
            equip.name = data.Des1;
            equip.icon = data.Pic1;
            equip.bg = data.Pic2;
            equip.islock = data.Is_lock;
            return equip;
        }
        /// <summary>
        /// Scans every weapon skill in the loaded config and keeps those whose help equals type. It
        /// returns a new list, which is empty when nothing matches, and GetEquipByName then skips
        /// that group.
        /// </summary>
        public static List<Data.SkillData> GetSameTypeEquipWeaponSkill(int type)
        {
            List<Data.SkillData> items = new List<Data.SkillData>();
            foreach (Data.SkillData d in Data.JsonDataMgr.SkillConfig.weapon_skill)
            {
                if (d.help == type)
                    items.Add(d);
            }
            return items;
        }
        /// <summary>
        /// Maps the text digits "0" to "8" to the nine skill types in order; any other string falls
        /// back to att1, the same result as "0".
        /// </summary>
        public static Entity.EquipSkillType GetEquipSkillType(string str)
        {
            if (str.Equals("0"))
                return Entity.EquipSkillType.att1;
            else if (str.Equals("1"))
                return Entity.EquipSkillType.att2;
            else if (str.Equals("2"))
                return Entity.EquipSkillType.att3;
            else if (str.Equals("3"))
                return Entity.EquipSkillType.def1;
            else if (str.Equals("4"))
                return Entity.EquipSkillType.def2;
            else if (str.Equals("5"))
                return Entity.EquipSkillType.def3;
            else if (str.Equals("6"))
                return Entity.EquipSkillType.help1;
            else if (str.Equals("7"))
                return Entity.EquipSkillType.help2;
            else if (str.Equals("8"))
                return Entity.EquipSkillType.help3;
            else
                return Entity.EquipSkillType.att1;
        }
    }
}
