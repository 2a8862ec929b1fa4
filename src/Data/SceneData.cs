/*
 * Declares public-field records for scene, enemy, event, monster-group, roll, shop and other
 * tables, a single-list wrapper for each, and SceneConfig holding them all. SceneGameData turns a
 * type string into one scene entry. Its constructor picks a branch by substring, fetches the
 * matching record through JsonDataMgr, and copies cost, target name, description, icon, button
 * text, close tip and a close flag into its fields. Combat branches draw a random monster group.
 * The event branch calls GetEventName, which reads and appends to the current round's eventNames,
 * so repeats within a round are avoided while possible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    //===================================================================SceneConfig
    public class SceneConfig
    {
        /// <summary>
        /// Each list element type here also has a single-field wrapper class below, so a table can
        /// be carried alone or inside this aggregate; music_config is the only member that is a
        /// wrapper object rather than a list.
        /// </summary>
        public List<SceneData> scene_config;
        public List<EnemyListData> enemylist_config;
        public List<EventListData> eventlist_config;
        public List<MonsterGroupData> monstergroup_config;
        public List<CardRollData> card_roll;
        public List<WeaponRollData> weapon_roll;
        public List<EventConfigData> event_config;
        public List<ShopData> shop_config;
        public List<FishRollData> fish_roll;
        public List<TrainData> Train_config;
        public List<RestData> rest_config;
        public List<PrayData> Pray_config;
        public List<PostData> post_config;
        public List<GraveData> Grave_config;
        public List<GiftData> gift_config;
        public List<GiftLevelData> gift_level;
        public List<RewardMedicData> reward_medic;
        public List<MedicData> medic_config;
        public List<RewardGoldData> reward_gold;
        public List<NextData> Next_config;
        public List<WinData> win_config;
        public MusicDataConfig music_config;
    }
    //==============================================GiftLevelConfig
    public class GiftLevelConfig
    {
        public List<GiftLevelData> gift_level;
    }
    //==============================================GiftConfig
    public class GiftConfig
    {
        public List<GiftData> gift_config;
    }
    //==============================================EnemyListConfig
    public class EnemyListDataConfig
    {
        public List<EnemyListData> enemylist_config;
    }
    //==============================================EventListDataConfig
    public class EventListDataConfig
    {
        public List<EventListData> eventlist_config;
    }
    //==============================================EventConfig
    public class EventConfig
    {
        public List<EventConfigData> rest_config;
    }
    //==============================================TrainConfig
    public class TrainConfig
    {
        public List<TrainData> Train_config;
    }
    //==============================================ShopConfig
    public class ShopConfig
    {
        public List<ShopData> shop_config;
    }
    //==============================================PostConfig
    public class PostConfig
    {
        public List<PostData> Train_config;
    }

    //==============================================GraveConfig
    public class GraveConfig
    {
        public List<GraveData> Grave_config;
    }
    //==============================================SceneDataConfig
    public class SceneDataConfig
    {
        public List<SceneData> scene_config;
    }
    //==============================================MonsterGroupConfig
    public class MonsterGroupConfig
    {
        public List<MonsterGroupData> enemylist_config;
    }
    //==============================================CardRollConfig
    public class CardRollConfig
    {
        public List<CardRollData> card_roll;
    }
    //==============================================WeaponRollConfig
    public class WeaponRollConfig
    {
        public List<WeaponRollData> weapon_roll;
    }
    //==============================================RewardMedicConfig
    public class RewardMedicConfig
    {
        public List<RewardMedicData> reward_medic;
    }
    //==============================================MedicConfig
    public class MedicConfig
    {
        public List<MedicData> medic_config;
    }
    //==============================================RewardGoldConfig
    public class RewardGoldConfig
    {
        public List<RewardGoldData> reward_gold;
    }
    //==============================================FishRollConfig
    public class FishRollConfig
    {
        public List<FishRollData> fish_roll;
    }
    //==============================================RestConfig
    public class RestConfig
    {
        public List<RestData> rest_config;
    }
    //==============================================PrayConfig
    public class PrayConfig
    {
        public List<PrayData> Pray_config;
    }
    //==============================================NextDataConfig
    public class NextDataConfig
    {
        public List<NextData> Next_config;
    }
    //==============================================WinDataConfig
    public class WinDataConfig
    {
        public List<WinData> Win_config;
    }
    //==============================================MusicDataConfig
    public class MusicDataConfig
    {
        /// <summary>
        /// SceneConfig stores this wrapper, not the map itself, so the map is reached as
        /// music_config.music_config.
        /// </summary>
        public Dictionary<string, string> music_config;
    }
    //====================================================================MonsterGroupData
    public class MonsterGroupData
    {
        public string Name;//名称
        /// <summary>
        /// des and pic become SceneGameData.des and icon when this group is the one drawn for a
        /// common_, elite_, boss_ or special_ entry; if the group lookup returns null, both stay
        /// null while cost and scene are still set.
        /// </summary>
        public string des;
        public string pic;
        public string Weapon_roll;
        public int weapon_level;
        public int Card_num;
        public float Weapon_per;
        public string Card_roll;//掉落卡池
        public float Card_per;
        public Dictionary<string, float> Weapon_num;
        public Dictionary<string, string> Enemy; //敌人列表
    }
    //====================================================================EnemyListData
    public class EnemyListData
    {
        public string Name;//名称
        /// <summary>
        /// Copied into SceneGameData.cost for every combat branch; the drawn monster group's record
        /// adds no cost of its own.
        /// </summary>
        public int Tili_cost;
        public string Button_text;
        public string Close_tip;
        /// <summary>
        /// Only the values are read: each value other than the literal "none" is a candidate group
        /// name, and one is drawn uniformly, while keys only keep entries apart. At least one
        /// non-"none" value is needed for a draw.
        /// </summary>
        public Dictionary<string, string> Enemy_group; //敌人列表
    }
    //====================================================================EventListData
    public class EventListData
    {
        public string Name;//名称
        /// <summary>
        /// Same rule as Enemy_group: values other than "none" become event-name candidates, keys
        /// are ignored, and an all-"none" map makes SceneGameData stop before cost, scene and the
        /// text fields are copied.
        /// </summary>
        public Dictionary<string, string> Event;
    }
    //====================================================================SceneData
    public class SceneData
    {
        public string Name;//名称
        public string DesName;
        public int Tili;
        public string Bg;
        public Dictionary<string, SceneData2> Event;//事件列表
    }
    //====================================================================SceneData2
    public class SceneData2
    {
        public string Roll;//名称
        public int min;
        public int max;
        public int rank;
    }
    //====================================================================CardRollData
    public class CardRollData
    {
        public string Number;//名称
        public string des;
        public Dictionary<string, int> Rare;
        public Dictionary<string, int> Tag;
    }
    //====================================================================WeaponRollData
    public class WeaponRollData
    {
        public string Number;//名称
        public string des;
        public Dictionary<string, int> Rare;
        public Dictionary<string, int> type;
    }
    //====================================================================RewardMedicData
    public class RewardMedicData
    {
        public string Number;//名称
        public string des;
        public Dictionary<string, float> Medic_rank;
        public Dictionary<string, string> Medic;
    }
    //====================================================================RewardGoldData
    public class RewardGoldData
    {
        public string Number;//名称
        public string des;
        public Dictionary<string, int> Num;
    }
    //====================================================================MedicData
    public class MedicData
    {
        public string Number;//名称
        public string des;
        public string pic;
        public int Price;
        public Dictionary<string, string> Effect;
        public Dictionary<string, int> Num1;
        public Dictionary<string, int> Num2;
        public Dictionary<string, int> Num3;
    }
    //====================================================================FishRollData
    public class FishRollData
    {
        public string Number;//名称
        public string des;
        public string Pic;//背景图片
        public string Des;
        /// <summary>
        /// Tili_cost, Button_text, Close_tip, the capitalised Des and Pic are what SceneGameData
        /// copies when its type contains "fr"; the lowercase des is not read there.
        /// </summary>
        public int Tili_cost;
        public string Button_text;
        public string Close_tip;
        public Dictionary<string, float> Reward_rank;//等级范围
        public Dictionary<string, string> Reward_roll;//奖励
    }
    //====================================================================EventConfigData
    public class EventConfigData
    {
        public string Name;//名称
        /// <summary>
        /// SceneGameData reads Tili_cost, Button_text, Close_tip, Des and Pic from the event that
        /// GetEventName drew; Des2, Pic2, Choose_num and the Choose slots are not read there.
        /// </summary>
        public int Tili_cost;
        public string Button_text;
        public string Close_tip;
        public int Choose_num;
        public string Des;
        public string Des2;
        public string Pic;
        public string Pic2;
        public ChooseData Choose1;
        public ChooseData Choose2;
        public ChooseData Choose3;
        public ChooseData Choose4;
    }
    //====================================================================TrainData
    public class TrainData
    {
        public string Name;//名称
        public int Tili_cost;
        public string Button_text;
        public string Pic;//背景图片
        public string Des;
        public string Des2;
        public string Close_tip;
        public TrainChooseData Choose1;
        public TrainChooseData Choose2;
        public TrainChooseData Choose3;
        public TrainChooseData Choose4;
    }
    //====================================================================TrainChooseData
    public class TrainChooseData
    {
        public string Des;
        public string Tip;
        public int Cost;
        public int Cost_up;
        public int Strength;
        public int Agility;
        public int Intellect;
        public string Enemy_roll;
        public float Exp_per;
    }
    //====================================================================ChooseData
    public class ChooseData
    {
        public string Cost_type;
        public string Cost;
        public float Cost_num;
        public float Gailv;
        public float Reward_num;
        public int Reward_end;
        public float Punish_num;
        public int Punish_end;
        public string extra_cost;
        public string Des;
        public string reward;
        public string Tip;
        public string Reward_type;
        public string Reward_tip;
        public string Punish_type;
        public string Punish;
        public string Punish_tip;
    }
    //====================================================================ShopData
    public class ShopData
    {
        /// <summary>
        /// For a shop_ type, the type string itself becomes SceneGameData.scene, and cost, close
        /// tip, button text, Des and Pic come from this record.
        /// </summary>
        public string Name;//イベント名称
        public int Tili_cost;//体力消費
        public string Pic;//背景图片
        public string Des;
        public string Button_text;
        public string Close_tip;
        public string Weapon_roll;//売る武器ロール
        public string Card_roll;//売る卡片
        public string Medic_roll;//売る药水
        public int Renew_cost;
    }
    //====================================================================RestData
    public class RestData
    {
        public string Name;//名称
        /// <summary>
        /// Only Tili_cost, Button_text, Close_tip, Des and Pic reach SceneGameData; Pic2, Des2 and
        /// the three Choose slots are not read there.
        /// </summary>
        public int Tili_cost;
        public string Pic;
        public string Pic2;
        public string Des;
        public string Des2;
        public string Button_text;
        public string Close_tip;
        public RestChooseData Choose1;
        public RestChooseData Choose2;
        public RestChooseData Choose3;

    }
    //====================================================================RestChooseData
    public class RestChooseData
    {
        public string Des;
        public string Tip;
        public int Cost;
        public int Costup;
        public float Hp_rec;
        public float Mp_rec;
    }
    //====================================================================PrayData
    public class PrayData
    {
        public string Name;//名称
        /// <summary>
        /// As with RestData, SceneGameData reads Tili_cost, Button_text, Close_tip, Des and Pic
        /// here and leaves Des2 and both Choose slots alone.
        /// </summary>
        public int Tili_cost;
        public string Pic;
        public string Des;
        public string Des2;
        public string Button_text;
        public string Close_tip;
        public PrayChooseData Choose1;
        public PrayChooseData Choose2;

    }
    //====================================================================PrayChooseData
    public class PrayChooseData
    {
        public string Des;
        public string Tip;
        public string Tip2;
        public int Gold;
        public int Gold_up;
        public int Luck;
        public float Hp_rec;
        public float Mp_rec;
    }
    //====================================================================PostData
    public class PostData
    {
        public string Name;//イベント名称
        public int Tili_cost;//体力消費
        public string Pic;//背景图片
        public string Des;
        public string Button_text;
        public string Close_tip;
        public string Tip;
    }
    //====================================================================GraveData
    public class GraveData
    {
        public string Name;//イベント名称
        public int Tili_cost;//体力消費
        public string Pic;//背景图片
        public string Des;
        public string Button_text;
        public string Close_tip;
        public string Tip;
        public int Weapon_num;
        public int Card_num;
        public string Medic_roll;
    }
    //====================================================================GiftData
    public class GiftData
    {
        public string Number;
        public int Maxlevel;
        public int Cost;
        public GiftRewardData Reward;
    }
    //====================================================================GiftLevelData
    public class GiftLevelData
    {
        public int level;
        public int Exp;
    }

    //====================================================================GiftRewardData
    public class GiftRewardData
    {
        public string Type;
        public int Num;
        public string Other;
    }
    //====================================================================NextData
    public class NextData
    {
        /// <summary>
        /// An entry built from a next_ type gets canClose 0; this record supplies cost and texts
        /// the same way post_ and grave_ records do.
        /// </summary>
        public string Name;//イベント名称
        public int Tili_cost;//体力消費
        public string Pic;//背景图片
        public string Des;
        public string Button_text;
        public string Close_tip;
        public string Tip;
    }
    //====================================================================WinData
    public class WinData
    {
        public string Name;//名称
        /// <summary>
        /// An entry built from a win_ type also gets canClose 0, with cost and texts taken from
        /// this record.
        /// </summary>
        public int Tili_cost;
        public string Pic;
        public string Des;
        public string Button_text;
        public string Close_tip;
        public string Tip;

    }
    //====================================================================SceneGameData
    public class SceneGameData
    {
        /// <summary>
        /// Holds 1 for most kinds and 0 for next_, boss_, special_ and win_ entries. It also stays
        /// at the field default 0 when the constructor returns early, because the local flag is
        /// copied only at the end.
        /// </summary>
        public int canClose;
        /// <summary>
        /// The raw string passed to the constructor; it is kept even when no branch matches or a
        /// lookup fails.
        /// </summary>
        public string type;
        /// <summary>
        /// Holds the name of what the entry opens. That is the drawn monster group for combat
        /// kinds, the drawn event for eventlist_, and the type string itself for every other
        /// matched kind. It is null when nothing matched or the constructor returned early.
        /// </summary>
        public string scene;
        /// <summary>
        /// Tili_cost of the list or record matched by the type; 0 when no branch matched or a
        /// lookup failed.
        /// </summary>
        public int cost;
        public string icon;
        public string des;
        public string closeTip;
        public string Button_text;
        /// <summary>
        /// The constructor fills this with four zeros before any lookup, so it has four entries
        /// even after an early return; nothing in this class changes them afterwards.
        /// </summary>
        public List<int> trainDatas;
        /// <summary>
        /// Comes from the optional constructor argument, 1 unless given, and is set before any
        /// lookup can fail.
        /// </summary>
        public float ExpPer;

        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        public int monsterLevel;

        /// <summary>
        /// Chooses one branch by testing type for substrings in a fixed order, then copies the
        /// collected values into fields at the end. Every failed lookup returns before that copy,
        /// leaving cost 0, canClose 0 and the text fields null. A type matching no branch does
        /// reach the copy with every local at its default, so canClose becomes 1 while scene and
        /// the texts are null and cost is 0.
        /// </summary>
        public SceneGameData(string type, float expPer = 1)
        {
            ExpPer = expPer;
            trainDatas = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                trainDatas.Add(0);
            }
            this.type = type;
            int close = 1;
            int tili = 0;
            string targetName = null;
            string icon = null;
            string desc = null;
            string closeTip = null;
            string btnText = null;
            // IndexOf > -1 finds the substring anywhere, not only as a prefix, so the first
            // matching test wins. For example, "elite_common_x" goes to the common_ branch. A type
            // containing "fr" that passes the earlier tests is treated as a fish roll even if it
            // also contains "train_".
            if (type.IndexOf("common_", StringComparison.Ordinal) > -1)
            {
                EnemyListData enemyListData = JsonDataMgr.GetEnemyListDataConfigByName(type);
                if (enemyListData == null)
                {
                    return;
                }
                //随机获取一个怪物组
                List<string> monsterList = new List<string>();
                // Drops "none" placeholders so they can never be drawn; dictionary order only
                // decides which index maps to which group.
                foreach (var numberKey in enemyListData.Enemy_group)
                {
                    if (!numberKey.Value.Equals("none"))
                    {
                        monsterList.Add(numberKey.Value);
                    }
                }

                // Unity's integer Random.Range excludes the upper bound, so with three candidates
                // the index is 0, 1 or 2, each equally likely. This needs at least one candidate;
                // with none, Range(0, 0) gives 0 and the index is out of range.
                int index = UnityEngine.Random.Range(0, monsterList.Count);//从0-个数 随机
                targetName = monsterList[index];
                tili = enemyListData.Tili_cost;
                closeTip = enemyListData.Close_tip;
                btnText = enemyListData.Button_text;
                //怪物组
                MonsterGroupData monsterGroupData = JsonDataMgr.GetMonsterGroupConfigByName(targetName);
                // A missing group still leaves a usable entry, with cost, scene, button text and
                // close tip from the enemy list; only des and icon stay null.
                if (monsterGroupData != null)
                {
                    desc = monsterGroupData.des;
                    icon = monsterGroupData.pic;
                }
            }
            else if (type.IndexOf("elite_", StringComparison.Ordinal) > -1)
            {
                // Same steps as the common_ branch, and canClose stays 1 here as well.
                EnemyListData enemyListData = JsonDataMgr.GetEnemyListDataConfigByName(type);
                if (enemyListData == null)
                {
                    return;
                }
                List<string> monsterList = new List<string>();
                foreach (var numberKey in enemyListData.Enemy_group)
                {
                    if (!numberKey.Value.Equals("none"))
                    {
                        monsterList.Add(numberKey.Value);
                    }
                }

                int index = UnityEngine.Random.Range(0, monsterList.Count);//从0-个数 随机
                targetName = monsterList[index];
                tili = enemyListData.Tili_cost;
                closeTip = enemyListData.Close_tip;
                btnText = enemyListData.Button_text;
                //怪物组
                MonsterGroupData monsterGroupData = JsonDataMgr.GetMonsterGroupConfigByName(targetName);
                if (monsterGroupData != null)
                {
                    desc = monsterGroupData.des;
                    icon = monsterGroupData.pic;
                }

            }
            else if (type.IndexOf("eventlist_", StringComparison.Ordinal) > -1)
            {
                EventListData eventListData = JsonDataMgr.GetEventListDataConfigByName(type);
                if (eventListData == null)
                {
                    return;
                }
                List<string> eventList = new List<string>();
                foreach (var numberKey in eventListData.Event)
                {
                    if (!numberKey.Value.Equals("none"))
                    {
                        eventList.Add(numberKey.Value);
                    }
                }
                // Returning here keeps GetEventName from drawing from an empty list; the entry
                // keeps cost 0, canClose 0 and null texts.
                if (eventList.Count == 0)
                {
                    return;
                }

                // Starts the retry counter at 0; the drawn name is also added to the round's
                // eventNames unless it came back at the retry limit.
                targetName = GetEventName(eventList, 0);

                // If GetEventName returned an empty string because there is no game data, that
                // string is looked up as is; a null result ends the constructor here.
                EventConfigData eventConfigData = JsonDataMgr.GetEventDataConfigByName(targetName);
                if (eventConfigData == null)
                {
                    return;
                }
                tili = eventConfigData.Tili_cost;
                closeTip = eventConfigData.Close_tip;
                btnText = eventConfigData.Button_text;
                desc = eventConfigData.Des;
                icon = eventConfigData.Pic;
            }
            else if (type.IndexOf("shop_", StringComparison.Ordinal) > -1)
            {
                ShopData shopData = JsonDataMgr.GetShopConfigByName(type);
                if (shopData == null)
                {
                    return;
                }
                targetName = type;
                tili = shopData.Tili_cost;
                closeTip = shopData.Close_tip;
                btnText = shopData.Button_text;
                desc = shopData.Des;
                icon = shopData.Pic;
            }
            else if (type.IndexOf("fr", StringComparison.Ordinal) > -1)
            {
                // Reached only by types containing "fr" that matched none of the earlier
                // substrings.
                FishRollData fishRollData = JsonDataMgr.GetFishRollDataByName(type);
                if (fishRollData == null)
                {
                    return;
                }
                targetName = type;
                tili = fishRollData.Tili_cost;
                closeTip = fishRollData.Close_tip;
                btnText = fishRollData.Button_text;
                desc = fishRollData.Des;
                icon = fishRollData.Pic;
            }
            else if (type.IndexOf("train_", StringComparison.Ordinal) > -1)
            {
                TrainData trainData = JsonDataMgr.GetTrainDataByName(type);
                if (trainData == null)
                {
                    return;
                }
                targetName = type;
                tili = trainData.Tili_cost;
                closeTip = trainData.Close_tip;
                btnText = trainData.Button_text;
                desc = trainData.Des;
                icon = trainData.Pic;
            }
            else if (type.IndexOf("rest_", StringComparison.Ordinal) > -1)
            {
                RestData restData = JsonDataMgr.GetRestDataByName(type);
                if (restData == null)
                {
                    return;
                }
                targetName = type;
                tili = restData.Tili_cost;
                closeTip = restData.Close_tip;
                btnText = restData.Button_text;
                desc = restData.Des;
                icon = restData.Pic;
            }
            else if (type.IndexOf("pray_", StringComparison.Ordinal) > -1)
            {
                PrayData prayData = JsonDataMgr.GetPrayDataByName(type);
                if (prayData == null)
                {
                    return;
                }
                targetName = type;
                tili = prayData.Tili_cost;
                closeTip = prayData.Close_tip;
                btnText = prayData.Button_text;
                desc = prayData.Des;
                icon = prayData.Pic;
            }
            else if (type.IndexOf("post_", StringComparison.Ordinal) > -1)
            {
                PostData postData = JsonDataMgr.GetPostDataByName(type);
                if (postData == null)
                {
                    return;
                }
                targetName = type;
                tili = postData.Tili_cost;
                closeTip = postData.Close_tip;
                btnText = postData.Button_text;
                desc = postData.Des;
                icon = postData.Pic;
            }
            else if (type.IndexOf("grave_", StringComparison.Ordinal) > -1)
            {
                GraveData graveData = JsonDataMgr.GetGraveDataByName(type);
                if (graveData == null)
                {
                    return;
                }
                targetName = type;
                tili = graveData.Tili_cost;
                closeTip = graveData.Close_tip;
                btnText = graveData.Button_text;
                desc = graveData.Des;
                icon = graveData.Pic;
            }
            else if (type.IndexOf("next_", StringComparison.Ordinal) > -1)
            {
                // Set before the lookup, yet a failed lookup returns before the final copy;
                // canClose then stays at its field default 0, so the result is 0 either way.
                close = 0;
                NextData nextData = JsonDataMgr.GetNextDataByNumber(type);
                if (nextData == null)
                {
                    return;
                }
                targetName = type;
                tili = nextData.Tili_cost;
                closeTip = nextData.Close_tip;
                btnText = nextData.Button_text;
                desc = nextData.Des;
                icon = nextData.Pic;
            }
            else if (type.IndexOf("boss_", StringComparison.Ordinal) > -1)
            {
                close = 0;
                EnemyListData enemyListData = JsonDataMgr.GetEnemyListDataConfigByName(type);
                if (enemyListData == null)
                {
                    return;
                }
                //随机获取一个怪物组
                List<string> monsterList = new List<string>();
                foreach (var numberKey in enemyListData.Enemy_group)
                {
                    if (!numberKey.Value.Equals("none"))
                    {
                        monsterList.Add(numberKey.Value);
                    }
                }
                // Same uniform draw as the common_ branch, with the same need for at least one
                // non-"none" group.
                int index = UnityEngine.Random.Range(0, monsterList.Count);//从0-个数 随机
                targetName = monsterList[index];
                tili = enemyListData.Tili_cost;
                closeTip = enemyListData.Close_tip;
                btnText = enemyListData.Button_text;
                //怪物组
                MonsterGroupData monsterGroupData = JsonDataMgr.GetMonsterGroupConfigByName(targetName);
                if (monsterGroupData != null)
                {
                    desc = monsterGroupData.des;
                    icon = monsterGroupData.pic;
                }
            }
            else if (type.IndexOf("special_", StringComparison.Ordinal) > -1)
            {
                close = 0;
                // Handled exactly like boss_, including canClose 0 and the random group draw.
                EnemyListData enemyListData = JsonDataMgr.GetEnemyListDataConfigByName(type);
                if (enemyListData == null)
                {
                    return;
                }
                //随机获取一个怪物组
                List<string> monsterList = new List<string>();
                foreach (var numberKey in enemyListData.Enemy_group)
                {
                    if (!numberKey.Value.Equals("none"))
                    {
                        monsterList.Add(numberKey.Value);
                    }
                }
                int index = UnityEngine.Random.Range(0, monsterList.Count);//从0-个数 随机
                targetName = monsterList[index];
                tili = enemyListData.Tili_cost;
                closeTip = enemyListData.Close_tip;
                btnText = enemyListData.Button_text;
                //怪物组
                MonsterGroupData monsterGroupData = JsonDataMgr.GetMonsterGroupConfigByName(targetName);
                if (monsterGroupData != null)
                {
                    desc = monsterGroupData.des;
                    icon = monsterGroupData.pic;
                }
            }
            else if (type.IndexOf("win_", StringComparison.Ordinal) > -1)
            {
                close = 0;
                // Looked up by the full type string, as in the next_ branch; canClose ends at 0
                // whether or not the record exists.
                WinData winData = JsonDataMgr.GetWinDataByNumber(type);
                if (winData == null)
                {
                    return;
                }
                targetName = type;
                tili = winData.Tili_cost;
                closeTip = winData.Close_tip;
                btnText = winData.Button_text;
                desc = winData.Des;
                icon = winData.Pic;
            }
            // Reached only when a branch finished or no branch matched. This is the only place
            // that writes the instance fields other than type, ExpPer, trainDatas and the
            // never-set monsterLevel.
            this.cost = tili;
            this.scene = targetName;
            this.des = desc;
            this.icon = icon;

            this.Button_text = btnText;
            this.closeTip = closeTip;
            this.canClose = close;
        }
        /// <summary>
        /// Draws a random name and draws again while it is already in the current round's
        /// eventNames, then records and returns it. count limits the redraws: each call compares
        /// the value it received with 50 and passes count + 1 on. So calls receiving 0 through 50
        /// check for repeats, and the call receiving 51 returns its draw unchecked and unrecorded,
        /// for at most 52 draws. With no game data, it returns an empty string without drawing.
        /// </summary>
        private string GetEventName(List<string> list, int count)
        {
            if (FileMgr.GameData == null)
            {
                return "";
            }
            // The draw comes before the limit test, so the call that hits the limit still has a
            // name to return.
            int index = UnityEngine.Random.Range(0, list.Count);//从0-个数 随机
            string targetName = list[index];
            if (count++ > 50)
            {
                return targetName;

            }

            // This list object belongs to the round data, so the Add below is seen by every later
            // SceneGameData built in the same round, and names recorded earlier steer this draw.
            List<string> eventNames = FileMgr.GameData.CurGameRoundData.eventNames;
            foreach (string name in eventNames)
            {
                // A hit recurses and returns at once instead of continuing the loop, so the outer
                // enumeration never resumes after a nested call has added to the list.
                if (targetName.Equals(name))
                {
                    return GetEventName(list, count);
                }
            }
            // Recording happens only after a name passes the repeat check; a name returned at the
            // retry limit skips this line and is not recorded, even if it was fresh.
            eventNames.Add(targetName);
            return targetName;
        }
    }
}
