/*
 * Draws random rewards from roll tables loaded by JsonDataMgr: skill cards, equipment and medicine
 * for fights, weapons and medicine for shops, and cards to unlock. Most draws are a weighted
 * roulette. The code sums the rarity weights, picks a value in that range, then walks the keys
 * adding up weights and takes the first key whose running sum passes the pick. In fight draws the
 * player's lucky stat moves weight from low keys to high keys, and a per-rarity pool built by a
 * map helper supplies the item. Fight and unlock loops stop after 101 attempts and can return
 * fewer items than asked; shop loops have no such cap.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game
{
    public class DropMgr
    {
        /// <summary>
        ///     战斗获取能力卡
        /// </summary>
        /// <param name="str"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static List<SkillData> GetFightDropCardList(string str, int num)
        {
            // Fight drops keep the default needLock of true, so the pool is filtered by the
            // player's card state and the roll table's tags.
            return GetCardList(str, num);
        }

        public static List<SkillData> GetUnlockCardList()
        {
            // Unlock offers always use the cr16 roll table and ask for three cards.
            return GetUnlockCardList("cr16", 3);
        }

        /// <summary>
        ///     战斗得到装备
        /// </summary>
        /// <param name="weaponRoll"></param>
        /// <param name="num"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static List<Entity.EquipProperty> GetFightDropEquipList(string weaponRoll, int num, int level)
        {
            // Thin wrapper; level is passed through to EquipMgr.GetEquipByName for each picked
            // weapon.
            return GetWeaponList(weaponRoll, num, level);
        }

        /// <summary>
        ///     获取能力卡列表
        /// </summary>
        /// <param name="str"></param>
        /// <param name="cardNum"></param>
        /// <returns></returns>
        public static List<SkillData> GetCardList(string str, int cardNum, bool needLock = true)
        {
            var list = new List<SkillData>();
            var cardRollData = JsonDataMgr.GetCardRollDataConfigByName(str);
            // An unknown roll name returns an empty list before any pool is built.
            if (cardRollData == null)
            {
                return list;
            }

            // The pool is built once per call, so every attempt below draws from the same filtered
            // cards.
            var map = GetCardMap(needLock, cardRollData);
            var weightValue = 0f; //稀有度权重
            // Luck lowers the weight of key 1 by lucky percent and raises key 3 by the same
            // percent; other keys keep their weight. Example: lucky 20 turns weights {1:60, 2:30,
            // 3:10} into {48, 30, 12}, total 90.
            foreach (var d in cardRollData.Rare)
            {
                float value = d.Value;
                if (RoleMgr.GetMe() != null)
                {
                    if (RoleMgr.GetMe().Player != null)
                    {
                        var lucky = RoleMgr.GetMe().Player.GetLucky();
                        if (d.Key.Equals("1"))
                        {
                            value *= 1 - lucky * 0.01f;
                        }
                        else if (d.Key.Equals("3"))
                        {
                            value *= 1 + lucky * 0.01f;
                        }
                    }
                }

                weightValue += value;
            }

            var count = 0;
            while (list.Count < cardNum)
            {
                // Each pass of the while is one attempt; count++ > 100 allows 101 attempts, after
                // which the list is returned short.
                if (count++ > 100) break;
                var randomValue = Random.Range(0, weightValue);
                var tempValue = 0f;
                // This loop must scale weights exactly as the sum above did, or the running total
                // would not end at weightValue and the highest keys would come up too rarely or
                // never.
                foreach (var d in cardRollData.Rare)
                {
                    float value = d.Value;
                    if (RoleMgr.GetMe() != null)
                    {
                        if (RoleMgr.GetMe().Player != null)
                        {
                            var lucky = RoleMgr.GetMe().Player.GetLucky();
                            if (d.Key.Equals("1"))
                            {
                                value *= 1 - lucky * 0.01f;
                            }
                            else if (d.Key.Equals("3"))
                            {
                                value *= 1 + lucky * 0.01f;
                            }
                        }
                    }

                    tempValue += value;
                    // Picks the first key whose running sum exceeds the roll. Continuing the
                    // example, a roll of 70 passes 48 and stops at 78, choosing rarity 2. A roll
                    // equal to the total picks nothing, and that attempt is spent.
                    if (randomValue >= tempValue)
                    {
                        continue;
                    }

                    // Keys are rarity numbers written as strings; a key outside 1 to 3 finds no
                    // pool in the map and falls through.
                    var rare = Convert.ToInt32(d.Key);

                    var cardData = GetCard(map, rare);
                    // An empty pool or a missing skill continues to the next key. That key's
                    // running sum still exceeds the roll, so the draw falls through to the next
                    // rarity in table order instead of rolling again.
                    if (cardData == null)
                    {
                        continue;
                    }

                    var skillData = JsonDataMgr.GetSkillDataByName(cardData.Skill);
                    if (skillData == null)
                    {
                        continue;
                    }

                    var skillExist = false;

                    foreach (var picked in list)
                    {
                        if (picked.Number.Equals(skillData.Number))
                        {
                            skillExist = true;
                            break;
                        }
                    }

                    // A skill already in the list ends this attempt without adding it; the outer
                    // loop rolls again, so the result never repeats a skill Number.
                    if (skillExist)
                    {
                        break;
                    }

                    list.Add(skillData);
                    break;
                }
            }


            return list;
        }

        /// <summary>
        /// Groups card_config by rarity 1 to 3 into a fresh dictionary on each call. With needLock
        /// false every card of a rarity is kept. Otherwise a card must be marked 1 in the player's
        /// Cards, carry no excluded tag and share at least one active tag with the roll table.
        /// </summary>
        private static Dictionary<int, List<CardData>> GetCardMap(bool needLock, CardRollData cardRollData)
        {
            var cards = JsonDataMgr.SkillConfig.card_config;
            var res = new Dictionary<int, List<CardData>>();

            for (var i = 1; i < 4; i++)
            {
                var list = new List<CardData>();
                res.Add(i, list);

                foreach (var d in cards)
                {
                    if (d.Rare != i)
                    {
                        continue;
                    }

                    if (!needLock)
                    {
                        list.Add(d);
                        continue;
                    }

                    var dictionary = FileMgr.GameData.PlayerData.Cards;
                    if (!dictionary.ContainsKey(d.Number) || dictionary[d.Number] != 1)
                    {
                        continue;
                    }

                    if (HasExcludedTag(d))
                    {
                        continue;
                    }

                    if (!HasRollTag(d, cardRollData))
                    {
                        continue;
                    }

                    list.Add(d);
                }
            }

            return res;
        }

        private static bool HasExcludedTag(CardData d)
        {
            // The gift8 count says how many leading entries of nocardtype are excluded. Example: a
            // count of 2 with nocardtype starting [5, 7] excludes any card whose tag 5 or 7 is set
            // to 1.
            var num = FileMgr.GameData.GameGiftData.gifts["gift8"];
            if (num > 0)
            {
                var list = FileMgr.GameData.GameGiftData.nocardtype;

                for (var i = 0; i < num; i++)
                {
                    foreach (var keyValuePair in d.Tag)
                    {
                        if (keyValuePair.Value != 1)
                        {
                            continue;
                        }

                        var tag = Convert.ToInt32(keyValuePair.Key);
                        if (tag == list[i])
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private static bool HasRollTag(CardData d, CardRollData cardRollData)
        {
            // Only tags flagged 1 on both sides count, so a roll table with no flagged tags
            // excludes every card.
            foreach (var keyValuePair in cardRollData.Tag)
            {
                if (keyValuePair.Value != 1)
                {
                    continue;
                }

                foreach (var keyValuePair2 in d.Tag)
                {
                    if (keyValuePair2.Value == 1 && keyValuePair.Key.Equals(keyValuePair2.Key))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static CardData GetCard(Dictionary<int, List<CardData>> cardMap, int rare)
        {
            if (!cardMap.ContainsKey(rare))
            {
                return null;
            }

            if (cardMap[rare].Count == 0)
            {
                return null;
            }

            // Works on a copy so the weighting below never changes the shared pool.
            var list = new List<CardData>();
            foreach (var card in cardMap[rare])
            {
                list.Add(card);
            }

            var haoyun = FileMgr.Gethaoyun();
            // With haoyun above zero, cards whose skill is already in the backpack appear haoyun
            // times in the pool and the rest appear once. Example: haoyun 3 with A in the backpack
            // and B not gives [A, A, A, B], so A is drawn 3 times in 4.
            if (haoyun > 0)
            {
                var pool = new List<CardData>();

                foreach (var card in list)
                {
                    if (FileMgr.HasCardInBackpack(card.Skill))
                    {
                        for (var i = 0; i < haoyun; i++)
                        {
                            pool.Add(card);
                        }
                    }
                    else
                    {
                        pool.Add(card);
                    }
                }

                var index = Random.Range(0, pool.Count);
                return pool[index];
            }
            else
            {
                var index = Random.Range(0, list.Count);
                return list[index];
            }
        }

        private static CardData GetCardNoRepeat(Dictionary<int, List<CardData>> cardMap, int rare)
        {
            if (!cardMap.ContainsKey(rare))
            {
                return null;
            }

            var list = cardMap[rare];

            if (list.Count == 0)
            {
                return null;
            }

            // Random.Range with ints excludes the upper bound, so index is always valid for a
            // non-empty list.
            var index = Random.Range(0, list.Count);
            var card = list[index];
            // Removing the pick from the map's own list means later calls with the same map never
            // return that card again; the map is changed in place.
            list.Remove(card);
            return card;
        }

        /// <summary>
        ///     获取装备列表
        /// </summary>
        /// <param name="str"></param>
        /// <param name="equipNum"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static List<Entity.EquipProperty> GetWeaponList(string str, int equipNum, int level = 0)
        {
            // Unlike the card pool, this pool has four rarities and no player filter; rarity keys
            // outside 1 to 4 find no pool and fall through.
            var map = GetWeaponMap();

            var list = new List<Entity.EquipProperty>();
            var weaponRollData = JsonDataMgr.GetWeaponRollDataConfigByName(str);
            if (weaponRollData == null)
            {
                return list;
            }

            var weightValue = 0f; //稀有度权重
            // Luck shifts weight in two steps: key 1 loses lucky percent, key 2 loses half that,
            // key 3 gains half and key 4 gains the full percent. Example: lucky 10 turns {1:50,
            // 2:30, 3:15, 4:5} into {45, 28.5, 15.75, 5.5}.
            foreach (var d in weaponRollData.Rare)
            {
                float value = d.Value;
                if (RoleMgr.GetMe() != null)
                {
                    if (RoleMgr.GetMe().Player != null)
                    {
                        var lucky = RoleMgr.GetMe().Player.GetLucky();
                        if (d.Key.Equals("1"))
                        {
                            value *= 1 - lucky * 0.01f;
                        }
                        else if (d.Key.Equals("2"))
                        {
                            value *= 1 - lucky * 0.005f;
                        }
                        else if (d.Key.Equals("3"))
                        {
                            value *= 1 + lucky * 0.005f;
                        }
                        else if (d.Key.Equals("4"))
                        {
                            value *= 1 + lucky * 0.01f;
                        }
                    }
                }

                weightValue += value;
            }

            var count = 0;
            while (list.Count < equipNum)
            {
                if (count++ > 100)
                {
                    break;
                }

                var randomValue = Random.Range(0, weightValue);
                var tempValue = 0f;
                foreach (var d in weaponRollData.Rare)
                {
                    float value = d.Value;
                    if (RoleMgr.GetMe() != null)
                    {
                        if (RoleMgr.GetMe().Player != null)
                        {
                            var lucky = RoleMgr.GetMe().Player.GetLucky();
                            if (d.Key.Equals("1"))
                            {
                                value *= 1 - lucky * 0.01f;
                            }
                            else if (d.Key.Equals("2"))
                            {
                                value *= 1 - lucky * 0.005f;
                            }
                            else if (d.Key.Equals("3"))
                            {
                                value *= 1 + lucky * 0.005f;
                            }
                            else if (d.Key.Equals("4"))
                            {
                                value *= 1 + lucky * 0.01f;
                            }
                        }
                    }

                    tempValue += value;
                    // Here a roll equal to a running sum stays on that key (> rather than >=),
                    // unlike GetCardList.
                    if (randomValue > tempValue)
                    {
                        continue;
                    }

                    var rare = Convert.ToInt32(d.Key);
                    var type = 1;

                    var totalValue = 0;
                    foreach (var d2 in weaponRollData.type)
                    {
                        totalValue += d2.Value;
                    }

                    // Type is drawn with integer weights, and int Random.Range keeps index below
                    // totalValue. Example: types {1:3, 2:1} give index 0 to 3, and only 3 selects
                    // type 2.
                    var index = Random.Range(0, totalValue);
                    var tempValue2 = 0;
                    foreach (var d2 in weaponRollData.type)
                    {
                        tempValue2 += d2.Value;
                        if (index >= tempValue2)
                        {
                            continue;
                        }

                        // type stays 1 when the type table is empty.
                        type = Convert.ToInt32(d2.Key);
                        break;
                    }

                    var equip = GetEquip(map, rare, type, level);

                    // When no weapon of this rarity has that Type2, the draw falls through to the
                    // next rarity key, as in GetCardList; duplicates are allowed.
                    if (equip == null)
                    {
                        continue;
                    }

                    list.Add(equip);
                    break;
                }
            }

            return list;
        }

        public static List<Entity.MedicProperty> GetMedicList(string str, int equipNum)
        {
            var list = new List<Entity.MedicProperty>();
            var rewardMedicData = JsonDataMgr.GetRewardMedicConfigByNumber(str);
            if (rewardMedicData == null)
            {
                return list;
            }

            var totalValue = 0f;
            // Seven medicine ranks: keys 3 and 7 gain lucky percent and all the others lose it.
            // Example: lucky 10 turns a weight of 20 on key 3 into 22 and on key 1 into 18.
            foreach (var d in rewardMedicData.Medic_rank)
            {
                var value = d.Value;
                if (RoleMgr.GetMe() != null)
                {
                    var lucky = RoleMgr.GetMe().Player.GetLucky();
                    if (d.Key.Equals("1"))
                    {
                        value *= 1 - lucky * 0.01f;
                    }
                    else if (d.Key.Equals("2"))
                    {
                        value *= 1 - lucky * 0.01f;
                    }
                    else if (d.Key.Equals("3"))
                    {
                        value *= 1 + lucky * 0.01f;
                    }
                    else if (d.Key.Equals("4"))
                    {
                        value *= 1 - lucky * 0.01f;
                    }
                    else if (d.Key.Equals("5"))
                    {
                        value *= 1 - lucky * 0.01f;
                    }
                    else if (d.Key.Equals("6"))
                    {
                        value *= 1 - lucky * 0.01f;
                    }
                    else if (d.Key.Equals("7"))
                    {
                        value *= 1 + lucky * 0.01f;
                    }
                }

                totalValue += value;
            }

            var count = 0;
            while (list.Count < equipNum)
            {
                if (count++ > 100)
                {
                    break;
                }

                var index = Random.Range(0, totalValue);
                var tempValue = 0f;
                foreach (var d in rewardMedicData.Medic_rank)
                {
                    var value = d.Value;
                    if (RoleMgr.GetMe() != null)
                    {
                        var lucky = RoleMgr.GetMe().Player.GetLucky();
                        if (d.Key.Equals("1"))
                        {
                            value *= 1 - lucky * 0.01f;
                        }
                        else if (d.Key.Equals("2"))
                        {
                            value *= 1 - lucky * 0.01f;
                        }
                        else if (d.Key.Equals("3"))
                        {
                            value *= 1 + lucky * 0.01f;
                        }
                        else if (d.Key.Equals("4"))
                        {
                            value *= 1 - lucky * 0.01f;
                        }
                        else if (d.Key.Equals("5"))
                        {
                            value *= 1 - lucky * 0.01f;
                        }
                        else if (d.Key.Equals("6"))
                        {
                            value *= 1 - lucky * 0.01f;
                        }
                        else if (d.Key.Equals("7"))
                        {
                            value *= 1 + lucky * 0.01f;
                        }
                    }

                    tempValue += value;
                    if (index >= tempValue)
                    {
                        continue;
                    }

                    // Medic maps each rank key to a medicine number; every attempt that reaches
                    // this line adds one entry, so the same medicine can appear more than once.
                    var medicData = JsonDataMgr.GetMedicConfigByNumber(rewardMedicData.Medic[d.Key]);

                    list.Add(new Entity.MedicProperty(medicData));
                    break;
                }
            }

            return list;
        }

        /// <summary>
        /// Shop weapons ignore luck and Type2. The first weapon_config entry with the drawn Rare
        /// and Type is taken, so one rarity and type pair always yields the same weapon.
        /// </summary>
        public static List<EquipData> GetShopWeaponList(string str, int equipNum)
        {
            var weapons = JsonDataMgr.EquipConfig.weapon_config;

            var equips = new List<EquipData>();
            var weaponRollData = JsonDataMgr.GetWeaponRollDataConfigByName(str);
            if (weaponRollData == null)
            {
                return equips;
            }

            var totalValue = 0;
            foreach (var d in weaponRollData.Rare)
            {
                totalValue += d.Value;
            }

            // The do-while makes at least one attempt even when equipNum is zero or less. It
            // repeats, with no attempt cap, until equipNum weapons are collected, and a draw with
            // no matching weapon adds nothing.
            do
            {
                var index = Random.Range(0, totalValue);
                var tempValue = 0;
                foreach (var d in weaponRollData.Rare)
                {
                    tempValue += d.Value;

                    if (index >= tempValue)
                    {
                        continue;
                    }

                    var rare = Convert.ToInt32(d.Key);
                    var type = 1;


                    var totalValue2 = 0;
                    foreach (var d2 in weaponRollData.type)
                    {
                        totalValue2 += d2.Value;
                    }

                    var index2 = Random.Range(0, totalValue2);
                    var tempValue2 = 0;
                    foreach (var d2 in weaponRollData.type)
                    {
                        tempValue2 += d2.Value;
                        if (index2 >= tempValue2)
                        {
                            continue;
                        }

                        type = Convert.ToInt32(d2.Key);
                        break;
                    }

                    foreach (var weapon in weapons)
                    {
                        if (weapon.Rare == rare && weapon.Type == type)
                        {
                            equips.Add(weapon);
                            break;
                        }
                    }
                    break;
                }
            } while (equips.ToArray().Length < equipNum);

            return equips;
        }

        public static List<MedicData> GetShopMedicList(string str, int equipNum)
        {
            var list = new List<MedicData>();
            var rewardMedicData = JsonDataMgr.GetRewardMedicConfigByNumber(str);
            if (rewardMedicData == null)
            {
                return list;
            }

            var totalValue = 0f;
            var lucky = RoleMgr.GetMe().Player.GetLucky();
            foreach (var d in rewardMedicData.Medic_rank)
            {
                totalValue += d.Value;
            }

            // Shop medicine also uses the raw weights with no luck scaling. The early return stops
            // as soon as equipNum entries exist, and the do-while still adds one entry when
            // equipNum is zero or less.
            do
            {
                var index = Random.Range(0, totalValue);
                var tempValue = 0f;
                foreach (var d in rewardMedicData.Medic_rank)
                {
                    tempValue += d.Value;
                    if (index >= tempValue)
                    {
                        continue;
                    }

                    var medicData = JsonDataMgr.GetMedicConfigByNumber(rewardMedicData.Medic[d.Key]);
                    list.Add(medicData);
                    if (list.ToArray().Length >= equipNum)
                    {
                        return list;
                    }
                    break;
                }
            } while (list.ToArray().Length < equipNum);

            return list;
        }

        /// <summary>
        /// Rebuilt on every GetWeaponList call.
        /// </summary>
        private static Dictionary<int, List<EquipData>> GetWeaponMap()
        {
            var equips = JsonDataMgr.EquipConfig.weapon_config;

            var res = new Dictionary<int, List<EquipData>>();

            for (var i = 1; i <= 4; i++)
            {
                var list = new List<EquipData>();
                res.Add(i, list);
                foreach (var d in equips)
                {
                    if (d.Rare != i)
                    {
                        continue;
                    }

                    list.Add(d);
                }
            }

            return res;
        }

        /// <summary>
        /// Puts the whole weapon_config into each of keys 1 to 3 without checking rarity.
        /// </summary>
        private static Dictionary<int, List<EquipData>> GetShopWeaponMap()
        {
            var equips = JsonDataMgr.EquipConfig.weapon_config;

            var res = new Dictionary<int, List<EquipData>>();

            for (var i = 1; i < 4; i++)
            {
                var list = new List<EquipData>();
                res.Add(i, list);
                foreach (var d in equips)
                {
                    list.Add(d);
                }
            }

            return res;
        }

        /// <summary>
        /// Narrows the rarity pool to weapons whose Type2 equals the drawn type, picks one number
        /// uniformly and builds the equipment at the given level through EquipMgr.GetEquipByName.
        /// </summary>
        private static Entity.EquipProperty GetEquip(Dictionary<int, List<EquipData>> equipMap, int rare, int type,
            int level)
        {
            if (!equipMap.ContainsKey(rare))
            {
                return null;
            }

            var equipDatas = equipMap[rare];
            var list = new List<string>();

            foreach (var equipData in equipDatas)
            {
                if (type == equipData.Type2) list.Add(equipData.Number);
            }


            if (list.Count == 0)
            {
                return null;
            }

            var index = Random.Range(0, list.Count);
            var number = list[index];

            return EquipMgr.GetEquipByName(number, level);
        }

        public static List<SkillData> GetUnlockCardList(string str, int cardNum)
        {
            // The pool holds only cards not marked 1 in the player's Cards, and GetCardNoRepeat
            // removes each pick, so one call never offers the same card twice.
            var map = GetUnlockCardMap();

            var list = new List<SkillData>();
            var cardRollData = JsonDataMgr.GetCardRollDataConfigByName(str);
            if (cardRollData == null)
            {
                return list;
            }


            // Rarity weights here are ints with no luck adjustment, and int Random.Range keeps the
            // roll below totalValue.
            var totalValue = 0; //稀有度权重
            foreach (var d in cardRollData.Rare)
            {
                totalValue += d.Value;
            }

            var count = 0;
            while (list.Count < cardNum)
            {
                if (count++ > 100)
                {
                    break;
                }

                var index = Random.Range(0, totalValue);
                var tempValue = 0;
                foreach (var d in cardRollData.Rare)
                {
                    tempValue += d.Value;
                    if (index >= tempValue)
                    {
                        continue;
                    }

                    var rare = Convert.ToInt32(d.Key);

                    // When a rarity runs dry the draw falls through to the next key. Once every
                    // pool is empty, attempts add nothing and the 101-attempt cap ends the loop
                    // with a short list.
                    var cardData = GetCardNoRepeat(map, rare);
                    if (cardData == null)
                    {
                        continue;
                    }

                    var skillData = JsonDataMgr.GetSkillDataByName(cardData.Skill);
                    if (skillData == null)
                    {
                        continue;
                    }

                    list.Add(skillData);
                    break;
                }
            }

            return list;
        }

        private static Dictionary<int, List<CardData>> GetUnlockCardMap()
        {
            var cards = new List<CardData>();
            var skillConfigs = JsonDataMgr.SkillConfig.card_config;

            foreach (var skillConfig in skillConfigs)
            {
                cards.Add(skillConfig);
            }

            var res = new Dictionary<int, List<CardData>>();

            for (var i = 1; i < 4; i++)
            {
                var list = new List<CardData>();
                res.Add(i, list);

                foreach (var d in cards)
                {
                    if (d.Rare != i)
                    {
                        continue;
                    }

                    var dictionary = FileMgr.GameData.PlayerData.Cards;
                    // Cards marked 1 are left out; a card missing from the dictionary, or with any
                    // other value, stays eligible.
                    if (dictionary.ContainsKey(d.Number) && dictionary[d.Number] == 1)
                    {
                        continue;
                    }

                    list.Add(d);
                }
            }

            return res;
        }


        /// <summary>
        ///     从值映射返回随机数
        /// </summary>
        /// <param name="floats"></param>
        /// <returns></returns>
        public static int GetRandomNumByMap(Dictionary<string, float> floats)
        {
            // Every weight is scaled by the same 1 + lucky percent, so the relative odds stay as
            // configured and luck only changes the total. Example: {1:1, 2:3} with lucky 50
            // becomes {1.5, 4.5}, and key 2 still wins three times in four.
            var totalValue = 0f;
            foreach (var keyValuePair in floats)
            {
                var value = keyValuePair.Value;
                if (RoleMgr.GetMe() != null)
                {
                    var lucky = RoleMgr.GetMe().Player.GetLucky();
                    value *= 1 + lucky * 0.01f;
                }

                totalValue += value;
            }

            var tempValue = 0f;
            var index = Random.Range(0, totalValue);
            foreach (var keyValuePair in floats)
            {
                var value = keyValuePair.Value;
                if (RoleMgr.GetMe() != null)
                {
                    var lucky = RoleMgr.GetMe().Player.GetLucky();
                    value *= 1 + lucky * 0.01f;
                }

                tempValue += value;

                // A roll landing exactly on a running sum keeps that key; an empty map reaches the
                // fallback 1 below.
                if (index > tempValue)
                {
                    continue;
                }

                return Convert.ToInt32(keyValuePair.Key);
            }

            return 1;
        }


        /// <summary>
        ///     从值映射返回随机数
        /// </summary>
        /// <param name="floats"></param>
        /// <returns></returns>
        public static string GetRandomStrByMap(Dictionary<string, float> floats)
        {
            var totalValue = 0f;
            foreach (var keyValuePair in floats)
            {
                var value = keyValuePair.Value;
                if (RoleMgr.GetMe() != null)
                {
                    var lucky = RoleMgr.GetMe().Player.GetLucky();
                    // Key 1 loses lucky percent, keys 4 and 5 gain half of it, and keys 2 and 3
                    // keep their weight. Example: lucky 20 turns {1:50, 4:10} into {40, 11}.
                    if (keyValuePair.Key.Equals("1"))
                    {
                        value *= 1 - lucky * 0.01f;
                    }
                    else if (keyValuePair.Key.Equals("2"))
                    {
                    }
                    else if (keyValuePair.Key.Equals("3"))
                    {
                    }
                    else if (keyValuePair.Key.Equals("4"))
                    {
                        value *= 1 + lucky * 0.005f;
                    }
                    else if (keyValuePair.Key.Equals("5"))
                    {
                        value *= 1 + lucky * 0.005f;
                    }
                }

                totalValue += value;
            }

            var tempValue = 0f;
            var index = Random.Range(0, totalValue);
            // Must scale weights as the first loop did, so the running sum ends at totalValue.
            foreach (var keyValuePair in floats)
            {
                var value = keyValuePair.Value;
                if (RoleMgr.GetMe() != null)
                {
                    var lucky = RoleMgr.GetMe().Player.GetLucky();
                    if (keyValuePair.Key.Equals("1"))
                    {
                        value *= 1 - lucky * 0.01f;
                    }
                    else if (keyValuePair.Key.Equals("2"))
                    {
                    }
                    else if (keyValuePair.Key.Equals("3"))
                    {
                    }
                    else if (keyValuePair.Key.Equals("4"))
                    {
                        value *= 1 + lucky * 0.005f;
                    }
                    else if (keyValuePair.Key.Equals("5"))
                    {
                        value *= 1 + lucky * 0.005f;
                    }
                }

                tempValue += value;

                if (index > tempValue) continue;

                return keyValuePair.Key;
            }

            // Returned for an empty map.
            return "1";
        }
    }
}
