/*
 * Loads game configuration from JSON files under Unity's StreamingAssets folder into four static
 * aggregate objects, then answers lookups by key. Init must run first: it records the instance
 * returned by GetMe and calls four initializers. Each initializer reads its files synchronously
 * through LoadJson, deserializes them with Newtonsoft.Json into wrapper classes, and copies the
 * wrapped lists into one config object. The lookup methods then scan those static lists in file
 * order and return the first matching entry, or a value from it, or null when nothing matches.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Data
{
    public class JsonDataMgr
    {
        /// <summary>
        /// Set only by Init. GetMe returns null until Init has run on some instance, and a later
        /// Init replaces the stored instance.
        /// </summary>
        private static JsonDataMgr _instance;

        /// <summary>
        /// Init fills these four statics and the lookups read them. Before Init they are null, so
        /// lookups that dereference them throw NullReferenceException.
        /// </summary>
        public static RoleConfig RoleConfig;
        public static EquipConfigAll EquipConfig;
        public static SkillConfig SkillConfig;
        public static SceneConfig SceneConfig;

        public static JsonDataMgr GetMe()
        {
            return _instance;
        }
        
        /// <summary>
        /// Records this object as the shared instance first, then builds each config in turn. None
        /// of the four loads reads another's result, so their order only decides which files are
        /// read first. The whole call blocks until every file has been read and parsed.
        /// </summary>
        public void Init()
        {
            _instance = this;
            // If an initializer throws, the statics assigned after it stay at their old values,
            // which are null on the first run.
            RoleConfig = RoleConfig_initialization();
            EquipConfig = EquipConfig_initialization();
            SkillConfig = SkillConfig_initialization();
            SceneConfig = SceneConfig_initialization();
        }
        
        public static string LoadJson(string filePath)
        {
            // 读取json文件
            WWW www = new WWW(filePath);
            // Spins without yielding until the request finishes. LoadJson is therefore
            // synchronous, holds the calling thread for the whole read, and has no timeout.
            while (!www.isDone)
            {
                // 等待加载完成
            }

            return Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(www.text));
        }
        
        //初始化 角色世界配置
        private static RoleConfig RoleConfig_initialization()
        {
            // Reads four files. The hero, level and AI lists are unwrapped from their wrapper
            // objects, while the quality file is stored whole as a QualityConfig. If a file's
            // top-level object lacks the expected member, that list stays null and later lookups
            // on it throw.
            RoleConfig config = new RoleConfig();
            HeroConfig heroConfig =
                JsonConvert.DeserializeObject<HeroConfig>(
                    LoadJson(Application.streamingAssetsPath+"/role_config/hero_config.json"));
            LvConfig lvConfig =
                JsonConvert.DeserializeObject<LvConfig>(LoadJson(Application.streamingAssetsPath+"/role_config/lv_config.json"));
            QualityConfig qualityConfig =
                JsonConvert.DeserializeObject<QualityConfig>(
                    LoadJson(Application.streamingAssetsPath+"/quality_config/quality_config.json"));
            AiConfig aiConfig =
                JsonConvert.DeserializeObject<AiConfig>(LoadJson(Application.streamingAssetsPath+"/ai_config/ai_config.json"));
            // Once these copies are made the wrappers are dropped, so only the unwrapped lists and
            // the quality object stay reachable through RoleConfig.
            config.hero_config = heroConfig.hero_config;
            config.lv_config = lvConfig.lv_config;
            config.quality_config = qualityConfig;
            config.ai_config = aiConfig.ai_config;
            return config;
        }

        public static RoleData GetRoleDataByName(string name)
        {
            // Where plus FirstOrDefault returns the first hero whose Name equals the argument, or
            // null. A null argument matches nothing, but an entry with a null Name throws.
            var result = RoleConfig.hero_config.Where(enemy => enemy.Name.Equals(name)).FirstOrDefault();
            return result;
        }
        
        public static AiData GetAiDataByName(string name)
        {
            // AI entries are matched by their Number field. For example, passing "a1" returns the
            // first entry whose Number is "a1".
            var result = RoleConfig.ai_config.Where(ai => ai.Number.Equals(name)).FirstOrDefault();
            return result;
        }

        public static LvData GetLvDataByLevel(int level)
        {
            // Compares level as an integer. If two entries share a level, the earlier one in the
            // file wins; a level missing from the file gives null.
            var result = RoleConfig.lv_config.Where(lv => lv.level==(level) ).FirstOrDefault();
            return result;
        }

        //初始化 武器-》属性 技能配置
        private static EquipConfigAll EquipConfig_initialization()
        {
            // Follows the same read-then-unwrap pattern for the five weapon files. The lookups
            // below scan these lists in file order.
            EquipConfigAll config = new EquipConfigAll();
            EquipConfig equipConfig =
                JsonConvert.DeserializeObject<EquipConfig>(LoadJson(Application.streamingAssetsPath+ "/weapon_config/weapon_config.json"));
            AttSkill attSkill = 
                JsonConvert.DeserializeObject<AttSkill>(LoadJson(Application.streamingAssetsPath+ "/weapon_config/att_skill.json"));
            QualityRandom qualityRandom=
                JsonConvert.DeserializeObject<QualityRandom>(LoadJson(Application.streamingAssetsPath+ "/weapon_config/quality_random.json"));
            SkillRandom skillRandom = JsonConvert.DeserializeObject<SkillRandom>(LoadJson(Application.streamingAssetsPath+ "/weapon_config/skill_random.json"));
            WeaponRareConfig weaponRare =
                JsonConvert.DeserializeObject<WeaponRareConfig>(LoadJson(Application.streamingAssetsPath+ "/weapon_config/weapon_rare.json"));
            config.weapon_config = equipConfig.weapon_config;
            config.att_skill = attSkill.att_skill;
            config.quality_random = qualityRandom.quality_random;
            config.skill_random = skillRandom.skill_random;
            config.weapon_rare = weaponRare.weapon_rare;
            return config;
        }

        public static EquipData GetEquipDataByName(string name)
        {
            // Equipment, attack skills, quality rolls and skill rolls are all keyed by Number.
            // Rarity data is keyed by the int Rare instead.
            var result = EquipConfig.weapon_config.Where(equip => equip.Number.Equals(name)).FirstOrDefault();
            return result;
        }
        
        public static SkillData GetAttSkillDataByName(string name)
        {
            // Attack skills are held only in EquipConfig.att_skill. GetSkillDataByName searches
            // SkillConfig.skill_config, which is built without this list, so it does not find
            // them.
            var result = EquipConfig.att_skill.Where(equip => equip.Number.Equals(name)).FirstOrDefault();
            return result;
        }
        
        public static QualityRandomData GetQualityRandomDataByName(string name)
        {
            var result = EquipConfig.quality_random.Where(equip => equip.Number.Equals(name)).FirstOrDefault();
            return result;
        }
        
        public static SkillRandomData GetSkillRandomDataByName(string name)
        {
            var result = EquipConfig.skill_random.Where(equip => equip.Number.Equals(name)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Compares the int rarity with ==. For rarity 2, this returns the first weapon_rare entry
        /// whose Rare is 2.
        /// </summary>
        public static WeaponRareData GetWeaponRareDataByName(int rare)
        {
            var result = EquipConfig.weapon_rare.Where(equip => equip.Rare==rare).FirstOrDefault();
            return result;
        }

        //初始化 技能相关配置
        private static SkillConfig SkillConfig_initialization()
        {
            // Reads twenty-two files before assigning anything. If one read or parse throws, the
            // method exits and no partly built SkillConfig is published.
            SkillConfig config = new SkillConfig();
            BuffConfig buffConfig =
                JsonConvert.DeserializeObject<BuffConfig>(LoadJson(Application.streamingAssetsPath+ "/skill_config/buff_config.json"));
            CardConfig cardConfig =
                JsonConvert.DeserializeObject<CardConfig>(LoadJson(Application.streamingAssetsPath+ "/card_config/card_config.json"));
            CostConfig costConfig =
                JsonConvert.DeserializeObject<CostConfig>(LoadJson(Application.streamingAssetsPath+ "/skill_config/cost_config.json"));
            DamageConfig damageConfig =
                JsonConvert.DeserializeObject<DamageConfig>(LoadJson(Application.streamingAssetsPath+ "/skill_config/damage_config.json"));
            EffectConfig effectConfig =
                JsonConvert.DeserializeObject<EffectConfig>(LoadJson(Application.streamingAssetsPath+ "/skill_config/effect_config.json"));
            SkillQualityConfig qualityConfig =
                JsonConvert.DeserializeObject<SkillQualityConfig>(
                    LoadJson(Application.streamingAssetsPath+ "/skill_config/quality_config.json"));
            PosConfig posConfig =
                JsonConvert.DeserializeObject<PosConfig>(LoadJson(Application.streamingAssetsPath+ "/skill_config/pos_config.json"));
            Skill1Config skill1Config =
                JsonConvert.DeserializeObject<Skill1Config>(LoadJson(Application.streamingAssetsPath+ "/skill_config/skill1_config.json"));
            Skill2Config skill2Config =
                JsonConvert.DeserializeObject<Skill2Config>(LoadJson(Application.streamingAssetsPath+ "/skill_config/skill2_config.json"));
            RoleAnimatorConfig roleAnimatorConfig =
                JsonConvert.DeserializeObject<RoleAnimatorConfig>(LoadJson(Application.streamingAssetsPath+ "/animator/role_animator.json"));
            TexiaoConfig texiaoConfig =
                JsonConvert.DeserializeObject<TexiaoConfig>(LoadJson(Application.streamingAssetsPath+ "/animator/texiao_config.json"));
            WeaponSkill weaponSkill =
                JsonConvert.DeserializeObject<WeaponSkill>(LoadJson(Application.streamingAssetsPath+ "/weapon_config/weapon_skill.json"));
            CardTagConfig cardTagConfig =
                JsonConvert.DeserializeObject<CardTagConfig>(LoadJson(Application.streamingAssetsPath+ "/card_config/card_tag.json"));
            SpecialConfig specialConfig =
                JsonConvert.DeserializeObject<SpecialConfig>(LoadJson(Application.streamingAssetsPath+ "/skill_config/special_config.json"));
            BulletAnimatorConfig bulletAnimatorConfig=
                JsonConvert.DeserializeObject<BulletAnimatorConfig>(LoadJson(Application.streamingAssetsPath+ "/animator/bullet_animator.json"));
            EventAnimatorConfig eventAnimatorConfig =
                JsonConvert.DeserializeObject<EventAnimatorConfig>(LoadJson(Application.streamingAssetsPath+ "/animator/event_animator.json"));
            TexiaoAnimatorConfig texiaoAnimatorConfig =
                JsonConvert.DeserializeObject<TexiaoAnimatorConfig>(LoadJson(Application.streamingAssetsPath+ "/animator/texiao_animator.json"));
            CardPicConfig cardPicConfig =
                JsonConvert.DeserializeObject<CardPicConfig>(LoadJson(Application.streamingAssetsPath+ "/card_config/card_pic.json"));
            ParticalConfig particalConfig =
                JsonConvert.DeserializeObject<ParticalConfig>(LoadJson(Application.streamingAssetsPath+ "/animator/partical_config.json"));
            LineConfig lineConfig =
                JsonConvert.DeserializeObject<LineConfig>(LoadJson(Application.streamingAssetsPath+ "/animator/line_config.json"));
            Skill1RandomConfig skill1RandomConfig =
                JsonConvert.DeserializeObject<Skill1RandomConfig>(LoadJson(Application.streamingAssetsPath+ "/skill_config/skill1_random.json"));
            Skill2RandomConfig skill2RandomConfig=
                JsonConvert.DeserializeObject<Skill2RandomConfig>(LoadJson(Application.streamingAssetsPath+ "/skill_config/skill2_random.json"));
          
            
            config.buff_config = buffConfig.buff_config;
            config.card_config = cardConfig.card_config;
            config.cost_config = costConfig.cost_config;
            config.damage_config = damageConfig.damage_config;
            config.effect_config = effectConfig.effect_config;
            config.quality_config = qualityConfig.quality_config;
            // pos_config and card_pic are both taken from the card_config member of their own
            // wrapper types. Their JSON files must therefore use card_config as the top-level key.
            config.pos_config = posConfig.card_config;
            // skill_config is the union of skill1, skill2 and weapon skills, in that order.
            // GetSkillDataByName returns the first match, so if a Number appears in several files
            // the skill1 entry wins, then skill2. Concat throws ArgumentNullException if either
            // list is null.
            config.skill_config = skill1Config.skill1_config;
            config.skill_config = config.skill_config.Concat(skill2Config.skill2_config).ToList();
            config.skill_config = config.skill_config.Concat(weaponSkill.weapon_skill).ToList();
            // The three source lists are also kept as separate fields. The merged list is a new
            // List created by ToList, so adding to or removing from one list does not change the
            // others.
            config.skill1_config = skill1Config.skill1_config;
            config.skill2_config =skill2Config.skill2_config;
            config.weapon_skill = weaponSkill.weapon_skill;
            config.animator_config = roleAnimatorConfig.role_animator;
            // Bullet animators are appended after role animators, so GetAnimatorDataByName returns
            // the role entry when both use the same Number.
            config.animator_config=  config.animator_config.Concat(bulletAnimatorConfig.bullet_animator).ToList();
            config.texiao_config = texiaoConfig.texiao_config;
            config.card_tag = cardTagConfig.card_tag;
            config.special_config = specialConfig.special_config;
            config.event_animator = eventAnimatorConfig.event_animator;
            // Likewise, texiao animator entries follow the event animator entries in
            // event_animator and lose to them on a shared Number.
            config.event_animator = config.event_animator.Concat(texiaoAnimatorConfig.texiao_animator).ToList();
            config.card_pic =cardPicConfig.card_config;
            config.partical_config = particalConfig.partical_config;
            // line_config is read from the wrapper's line_animator member, so the JSON file must
            // use that key.
            config.line_config = lineConfig.line_animator;
            config.skill1_random =  skill1RandomConfig.skill1_random;
            config.skill2_random = skill2RandomConfig.skill2_random;
            return config;
        }

        public static CardTagData GetCardTagDataByName(int name)
        {
            // Matches the int Tag with == in an explicit loop that returns early. The result is
            // the same first-match-or-null as the LINQ lookups above.
            foreach (var carddata in SkillConfig.card_tag)
            {
                if (carddata.Tag==(name))
                {
                    return carddata;
                }
            }
            return null;
        }

        /// <summary>
        /// Buffs, specials, costs, damage, effects and qualities are all keyed by Number and
        /// scanned this way. Every scanned entry needs a non-null Number, or Equals throws.
        /// </summary>
        public static BuffData GetBuffDataByName(string name)
        {
            foreach (var buffdata in SkillConfig.buff_config)
            {
                if (buffdata.Number.Equals(name))
                {
                    return buffdata;
                }
            }
            return null;
        }
        public static SpecialData GetSpecialDataByName(string name)
        {
            foreach (var specialdata in SkillConfig.special_config)
            {
                if (specialdata.Number.Equals(name))
                {
                    return specialdata;
                }
            }
            return null;
        }
        
        public static CardData GetCardDataByName(string name)
        {
            // Matches on Skill, the same test that GetCardDataBySkillName uses below. Both methods
            // therefore return the same card for the same argument.
            foreach (var carddata in SkillConfig.card_config)
            {
                if (carddata.Skill.Equals(name))
                {
                    return carddata;
                }
            }
            return null;
        }
        public static CardData GetCardDataBySkillName(string name)
        {
            foreach (var carddata in SkillConfig.card_config)
            {
                if (carddata.Skill.Equals(name))
                {
                    return carddata;
                }
            }
            return null;
        }
        
        public static CostData GetCostDataByName(string name)
        {
            foreach (var cost in SkillConfig.cost_config)
            {
                if (cost.Number.Equals(name))
                {
                    return cost;
                }
            }
            return null;
        }

        public static DamageData GetDamageDataByName(string name)
        {
            foreach (var dam in SkillConfig.damage_config)
            {
                if (dam.Number.Equals(name))
                {
                    return dam;
                }
            }
            return null;
        }
        
        public static EffectData GetEffectDataByName(string name)
        {
            // "none" means no effect and returns null without scanning. A null name throws here
            // because Equals is called on it.
            if (name.Equals("none"))
            {
                return null;
            }
            foreach (var effect in SkillConfig.effect_config)
            {
                if (effect.Number.Equals(name))
                {
                    return effect;
                }
            }
            return null;
        }

        public static QualityData GetQualityDataByName(string name)
        {
            foreach (var quality in SkillConfig.quality_config)
            {
                if (quality.Number.Equals(name))
                {
                    return quality;
                }
            }
            return null;
        }

        public static SkillData GetSkillDataByName(string name)
        {
            // A null name returns null at once. Other names are compared with skill.Number.Equals,
            // which throws if a scanned entry has a null Number.
            if (name == null)
            {
                return null;
            }
            foreach (var skill in SkillConfig.skill_config)
            {
                if (skill.Number.Equals(name))
                {
                    return skill;
                }
            }
            return null;
        }
        /// <summary>
        /// Scans the merged list built in SkillConfig_initialization, with role animators first and
        /// bullet animators after them.
        /// </summary>
        public static AnimatorData GetAnimatorDataByName(string name)
        {
            foreach (var animator in SkillConfig.animator_config)
            {
                if (animator.Number.Equals(name))
                {
                    return animator;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Scans the merged list with event animators first and texiao animators after them.
        /// </summary>
        public static AnimatorEventData GetAnimatorEventDataByName(string name)
        {
            foreach (var animatorEvent in SkillConfig.event_animator)
            {
                if (animatorEvent.Number.Equals(name))
                {
                    return animatorEvent;
                }
            }
            return null;
        }

        /// <summary>
        /// texiao_config comes from texiao_config.json alone. It does not include the texiao
        /// animator file that was merged into event_animator.
        /// </summary>
        public static TexiaoData GetTexiaoDataByName(string name)
        {
            foreach (var texiao in SkillConfig.texiao_config)
            {
                if (texiao.Number.Equals(name))
                {
                    return texiao;
                }
            }
            return null;
        }
        
        
        
        public static SkillRandomData GetSkillRandomData1()
        {
            foreach (var skill in SkillConfig.skill1_random)
            {
                // Takes no argument and returns the entry whose Number is the literal text
                // "Number". No other entry in skill1_random can be returned.
                if (skill.Number.Equals("Number"))
                {
                    return skill;
                }
            }
            return null;
        }
        
        public static SkillRandomData GetSkillRandomData2()
        {
            foreach (var skill in SkillConfig.skill2_random)
            {
                // Runs the same fixed-key search over skill2_random.
                if (skill.Number.Equals("Number"))
                {
                    return skill;
                }
            }
            return null;
        }

        //初始化场景配置
        private static SceneConfig SceneConfig_initialization()
        {
            // Reads the scene, event, shop, reward, gift and music files, assigning each field
            // right after its parse. If a read or parse throws, the method exits and SceneConfig
            // keeps its previous value.
            SceneConfig config = new SceneConfig();
            SceneDataConfig sceneConfig =
                JsonConvert.DeserializeObject<SceneDataConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/scene_config.json"));
            config.scene_config = sceneConfig.scene_config;
         
            EnemyListDataConfig enemyListdataConfig =
                JsonConvert.DeserializeObject<EnemyListDataConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/enemylist_config.json"));
            config.enemylist_config = enemyListdataConfig.enemylist_config;
            MonsterGroupConfig monsterGroupConfig = 
                JsonConvert.DeserializeObject<MonsterGroupConfig>(LoadJson(Application.streamingAssetsPath+ "/role_config/monstergroup_config.json"));
            // Several wrappers expose their list under a member name that differs from the target
            // field. Monster groups come from enemylist_config, events from rest_config and posts
            // from Train_config, so those JSON files must use those keys.
            config.monstergroup_config = monsterGroupConfig.enemylist_config;
            CardRollConfig cardRollConfig =
                JsonConvert.DeserializeObject<CardRollConfig>(LoadJson(Application.streamingAssetsPath+ "/card_config/card_roll.json"));
            config.card_roll = cardRollConfig.card_roll;
            WeaponRollConfig weaponRollConfig =
                JsonConvert.DeserializeObject<WeaponRollConfig>(LoadJson(Application.streamingAssetsPath+ "/weapon_config/weapon_roll.json"));
            config.weapon_roll = weaponRollConfig.weapon_roll;
            EventListDataConfig eventListdataConfig =
                JsonConvert.DeserializeObject<EventListDataConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/eventlist_config.json"));
            config.eventlist_config = eventListdataConfig.eventlist_config;
            EventConfig eventdataConfig =
                JsonConvert.DeserializeObject<EventConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/event_config.json"));
            config.event_config = eventdataConfig.rest_config;
            ShopConfig shopdataConfig =
                JsonConvert.DeserializeObject<ShopConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/shop_config.json"));
            config.shop_config = shopdataConfig.shop_config;
            FishRollConfig fishRollConfig =
                JsonConvert.DeserializeObject<FishRollConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/fish_roll.json"));
            config.fish_roll = fishRollConfig.fish_roll;
            TrainConfig trainConfig =
                JsonConvert.DeserializeObject<TrainConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/Train_config.json"));
            config.Train_config = trainConfig.Train_config;
            RestConfig restConfig =
                JsonConvert.DeserializeObject<RestConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/rest_config.json"));
            config.rest_config = restConfig.rest_config;
            PrayConfig prayConfig =
                JsonConvert.DeserializeObject<PrayConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/Pray_config.json"));
            config.Pray_config = prayConfig.Pray_config;
            PostConfig postConfig =
                JsonConvert.DeserializeObject<PostConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/Post_config.json"));
            config.post_config = postConfig.Train_config;
            GraveConfig graveConfig =
                JsonConvert.DeserializeObject<GraveConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/Grave_config.json"));
            config.Grave_config = graveConfig.Grave_config;
            GiftConfig giftConfig =
                JsonConvert.DeserializeObject<GiftConfig>(LoadJson(Application.streamingAssetsPath+ "/gift_config/gift_config.json"));
            config.gift_config = giftConfig.gift_config;
            GiftLevelConfig giftLevelConfig =
                JsonConvert.DeserializeObject<GiftLevelConfig>(LoadJson(Application.streamingAssetsPath+ "/gift_config/gift_level.json"));
            config.gift_level = giftLevelConfig.gift_level;
            RewardMedicConfig rewardMedicConfig =
                JsonConvert.DeserializeObject<RewardMedicConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/reward_medic.json"));
            config.reward_medic = rewardMedicConfig.reward_medic;
            MedicConfig medicConfig =
                JsonConvert.DeserializeObject<MedicConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/medic_config.json"));
            config.medic_config = medicConfig.medic_config;
            RewardGoldConfig rewardGoldConfig =
                JsonConvert.DeserializeObject<RewardGoldConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/reward_gold.json"));
            config.reward_gold = rewardGoldConfig.reward_gold;
            NextDataConfig nextConfig =
                JsonConvert.DeserializeObject<NextDataConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/Next_config.json"));
            config.Next_config = nextConfig.Next_config;
            WinDataConfig winConfig =
                JsonConvert.DeserializeObject<WinDataConfig>(LoadJson(Application.streamingAssetsPath+ "/scene_config/Win_config.json"));
            config.win_config = winConfig.Win_config;
            MusicDataConfig musicConfig =
                JsonConvert.DeserializeObject<MusicDataConfig>(LoadJson(Application.streamingAssetsPath+ "/music_config/music_config.json"));
            // The music wrapper is stored whole. GetMusicDataByNumber walks its inner music_config
            // pairs.
            config.music_config = musicConfig;
            return config;
        }

        public static SceneData GetSceneConfigByName(string name)
        {
            // Scenes, enemy lists, event lists and events are matched on Name. Each returns the
            // first match in file order, or null.
            foreach (var scene in SceneConfig.scene_config)
            {
                if (scene.Name.Equals(name))
                {
                    return scene;
                }
            }
            return null;
        }
        public static EnemyListData GetEnemyListDataConfigByName(string name)
        {
            foreach (var enemyListdata in SceneConfig.enemylist_config)
            {
                if (enemyListdata.Name.Equals(name))
                {
                    return enemyListdata;
                }
            }
            return null;
        }
        public static EventListData GetEventListDataConfigByName(string name)
        {
            foreach (var eventListdata in SceneConfig.eventlist_config)
            {
                if (eventListdata.Name.Equals(name))
                {
                    return eventListdata;
                }
            }
            return null;
        }
        public static EventConfigData GetEventDataConfigByName(string name)
        {
            foreach (var eventdata in SceneConfig.event_config)
            {
                if (eventdata.Name.Equals(name))
                {
                    return eventdata;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Monster groups are matched by Name in monstergroup_config.
        /// </summary>
        public static MonsterGroupData GetMonsterGroupConfigByName(string name)
        {
            foreach (var monsterGroupdata in SceneConfig.monstergroup_config)
            {
                if (monsterGroupdata.Name.Equals(name))
                {
                    return monsterGroupdata;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Card and weapon roll tables are matched by Number rather than Name.
        /// </summary>
        public static CardRollData GetCardRollDataConfigByName(string name)
        {
            foreach (var cardRolldata in SceneConfig.card_roll)
            {
                if (cardRolldata.Number.Equals(name))
                {
                    return cardRolldata;
                }
            }
            return null;
        }
        public static WeaponRollData GetWeaponRollDataConfigByName(string name)
        {
            foreach (var weaponRolldata in SceneConfig.weapon_roll)
            {
                if (weaponRolldata.Number.Equals(name))
                {
                    return weaponRolldata;
                }
            }
            return null;
        }
        
        public static ShopData GetShopConfigByName(string name)
        {
            foreach (var shopdata in SceneConfig.shop_config)
            {
                if (shopdata.Name.Equals(name))
                {
                    return shopdata;
                }
            }
            return null;
        }
        
        public static FishRollData GetFishRollDataByName(string name)
        {
            foreach (var fishdata in SceneConfig.fish_roll)
            {
                if (fishdata.Number.Equals(name))
                {
                    return fishdata;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Train, rest, pray, post and grave tables are all matched by Name.
        /// </summary>
        public static TrainData GetTrainDataByName(string name)
        {
            foreach (var traindata in SceneConfig.Train_config)
            {
                if (traindata.Name.Equals(name))
                {
                    return traindata;
                }
            }
            return null;
        }
        
        public static RestData GetRestDataByName(string name)
        {
            foreach (var restdata in SceneConfig.rest_config)
            {
                if (restdata.Name.Equals(name))
                {
                    return restdata;
                }
            }
            return null;
        }
        
        public static PrayData GetPrayDataByName(string name)
        {
            foreach (var praydata in SceneConfig.Pray_config)
            {
                if (praydata.Name.Equals(name))
                {
                    return praydata;
                }
            }
            return null;
        }
        
        public static PostData GetPostDataByName(string name)
        {
            foreach (var postdata in SceneConfig.post_config)
            {
                if (postdata.Name.Equals(name))
                {
                    return postdata;
                }
            }
            return null;
        }
        public static GraveData GetGraveDataByName(string name)
        {
            foreach (var gravedata in SceneConfig.Grave_config)
            {
                if (gravedata.Name.Equals(name))
                {
                    return gravedata;
                }
            }
            return null;
        }

        /// <summary>
        /// Gifts are matched by Number in gift_config, which is separate from the level table
        /// below.
        /// </summary>
        public static GiftData GetGiftDataByName(string name)
        {
            foreach (var gifts in SceneConfig.gift_config)
            {
                if (gifts.Number.Equals(name))
                {
                    return gifts;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Gift levels are matched by int level. For example, passing 3 returns the first entry
        /// whose level is 3.
        /// </summary>
        public static GiftLevelData GetGiftLevelDataByName(int name)
        {
            foreach (var gifts in SceneConfig.gift_level)
            {
                if (gifts.level==name)
                {
                    return gifts;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Reward medic, medic and reward gold tables are all matched by Number.
        /// </summary>
        public static RewardMedicData GetRewardMedicConfigByNumber(string number)
        {
            foreach (var rewardMedicdata in SceneConfig.reward_medic)
            {
                if (rewardMedicdata.Number.Equals(number))
                {
                    return rewardMedicdata;
                }
            }
            return null;
        }
        public static MedicData GetMedicConfigByNumber(string number)
        {
            foreach (var medicdata in SceneConfig.medic_config)
            {
                if (medicdata.Number.Equals(number))
                {
                    return medicdata;
                }
            }
            return null;
        }
        
        public static RewardGoldData GetRewardGoldDataByNumber(string number)
        {
            foreach (var rewardGolddata in SceneConfig.reward_gold)
            {
                if (rewardGolddata.Number.Equals(number))
                {
                    return rewardGolddata;
                }
            }
            return null;
        }
        
        public static NextData GetNextDataByNumber(string number)
        {
            // The argument is compared against Name, as it also is in GetWinDataByNumber below.
            foreach (var nextdata in SceneConfig.Next_config)
            {
                if (nextdata.Name.Equals(number))
                {
                    return nextdata;
                }
            }
            return null;
        }
        
        
        public static WinData GetWinDataByNumber(string number)
        {
            foreach (var windata in SceneConfig.win_config)
            {
                if (windata.Name.Equals(number))
                {
                    return windata;
                }
            }
            return null;
        }
        
        public static string GetMusicDataByNumber(string number)
        {
            // Iterates the key/value pairs of music_config and returns the value of the first pair
            // whose Key equals number. Returns null when no key matches.
            foreach (var musicdata  in SceneConfig.music_config.music_config)
            {
                if (musicdata.Key.Equals(number))
                {
                    return musicdata.Value;
                }
            }
            return null;
        }

        public static CardPic GetCardPicData(int type)
        {
            // Matches the int Rare field, so one card picture entry is chosen per rarity.
            foreach (var cardPicdata in SkillConfig.card_pic)
            {
                if (cardPicdata.Rare==type)
                {
                    return cardPicdata;
                }
            }
            return null;
        }
        
        public static ParticalData GetParticalData(string number)
        {
            foreach (var particaldata  in SkillConfig.partical_config)
            {
                if (particaldata.Number.Equals(number))
                {
                    return particaldata;
                }
            }
            return null;
        }
        
        
        public static ParticalData GetLineData(string number)
        {
            // line_config holds ParticalData entries. This lookup and GetParticalData return the
            // same type but search different lists.
            foreach (var linedata in SkillConfig.line_config)
            {
                if (linedata.Number.Equals(number))
                {
                    return linedata;
                }
            }
            return null;
        }
        
    }

    /// <summary>
    /// Aggregate built by RoleConfig_initialization. It holds three unwrapped lists plus the
    /// quality object stored whole.
    /// </summary>
    public class RoleConfig
    {
        public System.Collections.Generic.List<RoleData> hero_config;
        public System.Collections.Generic.List<LvData> lv_config;
        public QualityConfig quality_config;
        public System.Collections.Generic.List<AiData> ai_config;
    }
    
    /// <summary>
    /// Newtonsoft.Json matches each wrapper's member name to the JSON property name, falling back
    /// to a case-insensitive match. The file's top-level key must therefore be hero_config.
    /// </summary>
    public class HeroConfig
    {
        public System.Collections.Generic.List<RoleData> hero_config;
    }

    public class EnemyConfig
    {
        public System.Collections.Generic.List<RoleData> enemy_config;
    }

    //等级配置数据
    public class LvConfig
    {
        public System.Collections.Generic.List<LvData> lv_config;
    }

    //品相配置
    public class QualityConfig
    {
        /// <summary>
        /// Each stat holds a Qulity value deserialized from the object of the same name in
        /// quality_config.json.
        /// </summary>
        public Qulity Strength;
        public Qulity Agility;
        public Qulity Intellect;
    }

    public class AiConfig
    {
        public System.Collections.Generic.List<AiData> ai_config;
    }
    
    /// <summary>
    /// One hero entry as read from hero_config.json. GetRoleDataByName finds it by Name.
    /// </summary>
    public class RoleData
    {
        public string Name;
        public string att_type;
        public string Desname;
        public int Level;
        public float Scale;
        public int unlock;
        public string Pic;
        public string Pic1;
        public int MIn_level;
        public string Type;
        public string Ai_type;
        public float Price_win;
        public float Price_add;
        public float Exp;
        public float Exp_add;

        public System.Collections.Generic.Dictionary<string, float> Quality;
        public System.Collections.Generic.Dictionary<string, string> Skill;
        public System.Collections.Generic.Dictionary<string, string> Equip;
        public System.Collections.Generic.Dictionary<string, string> Gift;
    }

    /// <summary>
    /// GetLvDataByLevel matches on level; Exp is the float value read from lv_config.json for that
    /// level.
    /// </summary>
    public class LvData
    {
        public int level;
        public float Exp;
    }
}
