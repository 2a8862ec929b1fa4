/*
 * Declares public-field records for skills, cards, buffs, costs, damage, effects, stat blocks,
 * targeting, positions, particles, effect visuals and animation. It also declares single-list
 * wrappers and the aggregate SkillConfig. None of these types has methods; they only nest:
 * SkillData holds a Target and two Xiaoguo, DamageData holds a Damage, RingData holds a Quality,
 * and BackCard pairs a SkillData with a count. Fields such as Xiaoguo.Damage, buff1 and Effect are
 * strings, not the DamageData, BuffData or EffectData types.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    //===================================================================SkillConfig
    public class SkillConfig
    {
        /// <summary>
        /// Gathers every skill-side table, and several lists share an element type, such as the
        /// four SkillData lists and the two ParticalData lists. The wrapper classes below each hold
        /// one list, and some of them, such as RingConfig and TargetConfig, have no list in this
        /// aggregate.
        /// </summary>
        public List<SpecialData> special_config;
        public List<BuffData> buff_config;
        public List<CardData> card_config;
        public List<CostData> cost_config;
        public List<DamageData> damage_config;
        public List<EffectData> effect_config;
        public List<QualityData> quality_config;
        public List<PosData> pos_config;
        public List<SkillData> skill_config;

        public List<AnimatorEventData> event_animator;
        public List<AnimatorData> animator_config;
        public List<TexiaoData> texiao_config;
        public List<CardTagData> card_tag;

        /// <summary>
        /// skill1_config, skill2_config and weapon_skill use the same SkillData shape as
        /// skill_config, so one record type serves four tables.
        /// </summary>
        public List<SkillData> skill1_config;
        public List<SkillData> skill2_config;
        public List<SkillData> weapon_skill;
        public List<CardPic> card_pic;
        public List<ParticalData> partical_config;
        /// <summary>
        /// line_config reuses ParticalData, the element type of partical_config.
        /// </summary>
        public List<ParticalData> line_config;
        /// <summary>
        /// The two random tables share SkillRandomData, and each also has its own wrapper,
        /// Skill1RandomConfig or Skill2RandomConfig.
        /// </summary>
        public List<SkillRandomData> skill1_random;
        public List<SkillRandomData> skill2_random;
    }
    //===================================================================Skill1RandomConfig
    public class Skill1RandomConfig
    {
        public List<SkillRandomData> skill1_random;
    }
    //===================================================================Skill2RandomConfig
    public class Skill2RandomConfig
    {
        public List<SkillRandomData> skill2_random;
    }
    //===================================================================TexiaoAnimatorConfig
    public class TexiaoAnimatorConfig
    {
        public List<AnimatorEventData> texiao_animator;
    }
    //===================================================================EventAnimatorConfig
    public class EventAnimatorConfig
    {
        public List<AnimatorEventData> event_animator;
    }
    //===================================================================RoleAnimatorConfig
    public class RoleAnimatorConfig
    {
        public List<AnimatorData> role_animator;
    }
    //===================================================================BulletAnimatorConfig
    public class BulletAnimatorConfig
    {
        public List<AnimatorData> bullet_animator;
    }
    //===================================================================CardTagConfig
    public class CardTagConfig
    {
        public List<CardTagData> card_tag;
    }
    //===================================================================BuffConfig
    public class BuffConfig
    {
        public List<BuffData> buff_config;
    }
    //===================================================================SpecialConfig
    public class SpecialConfig
    {
        public List<SpecialData> special_config;
    }
    //===================================================================CardConfig
    public class CardConfig
    {
        public List<CardData> card_config;
    }
    //==============================================CostConfig
    public class CostConfig
    {
        public List<CostData> cost_config;
    }
    //==============================================CardPic
    public class CardPicConfig
    {
        public List<CardPic> card_config;
    }
    //==============================================ParticalConfig
    public class ParticalConfig
    {
        public List<ParticalData> partical_config;
    }
    //==============================================LineConfig
    public class LineConfig
    {
        public List<ParticalData> line_animator;
    }
    //==============================================DamageConfig
    public class DamageConfig
    {
        public List<DamageData> damage_config;
    }
    //===================================================================EffectConfig
    public class EffectConfig
    {
        public List<EffectData> effect_config;
    }
    //===================================================================SkillQualityConfig
    public class SkillQualityConfig
    {
        public List<QualityData> quality_config;
    }
    //===================================================================RingConfig
    public class RingConfig
    {
        public List<RingData> ring_config;
    }
    //===================================================================Skill1Config
    public class Skill1Config
    {
        public List<SkillData> skill1_config;
    }
    //===================================================================Skill2Config
    public class Skill2Config
    {
        public List<SkillData> skill2_config;
    }
    //==============================================TargetConfig
    public class TargetConfig
    {
        public List<TargetData> target_config;
    }
    //===================================================================TexiaoConfig
    public class TexiaoConfig
    {
        public List<TexiaoData> texiao_config;
    }
    //====================================================================BuffData
    public class BuffData
    {
        public string Number;
        public string Des_name;
        public string Des;
        public string Pic;
        public int Level;
        public float Time;
        public string Type;
        public string Texiao;
        public string Texiao2;
        /// <summary>
        /// Type-specific parameters sit in the Float and String maps keyed by name, so a new
        /// parameter needs no new field; EffectData and SpecialData use the same pairing.
        /// </summary>
        public Dictionary<string, float> Float;
        public Dictionary<string, string> String;
    }
    //====================================================================CardData
    public class CardData
    {
        public string Number;
        /// <summary>
        /// Skill is a plain string rather than a SkillData, and Tag is a string-to-int map like the
        /// Tag map of CardRollData.
        /// </summary>
        public string Skill;
        public string Name;
        public int price;
        public int Type;
        public int Rare;
        public int Is_lock;
        public float Gailv;
        public Dictionary<string, int> Tag;
    }
    //====================================================================CardPic
    public class CardPic
    {
        /// <summary>
        /// Has no Number field; the colour is kept both as the Color string and as separate R, G
        /// and B floats.
        /// </summary>
        public int Rare;
        public string Bg1;
        public string Bg2;
        public string Color;
        public float R;
        public float G;
        public float B;
    }
    //====================================================================CostData
    public class CostData
    {
        public string Number;
        public string Des1;
        public string Des2;
        /// <summary>
        /// Hp_cur and Mana_cur are separate from Hp and Mana. The stat fields Strength, Agility,
        /// Intellect and Lucky use the same names as the first four fields of Quality.
        /// </summary>
        public float Hp_cur;
        public float Mana_cur;
        public float Hp;
        public float Mana;
        public float Strength;
        public float Agility;
        public float Intellect;
        public float Lucky;
    }
    //====================================================================DamageData
    public class DamageData
    {
        public string Number;
        public string Desname;
        public string Des1;
        public string Des2;
        /// <summary>
        /// Each record carries exactly one Damage block, reached as Damage1.
        /// </summary>
        public Damage Damage1;
    }
    //====================================================================Target
    public class Target
    {
        /// <summary>
        /// Embedded directly in SkillData. It is a different type from TargetData, which is a table
        /// row with its own string Target field and a Target_choose flag instead of Need_choose.
        /// </summary>
        public bool Need_choose;
        public string Target_type;
        public string Target_moren;
        public string Target_initial;
        public string Target_initial2;
        public bool No_role;
        public string Teshu;
        public float TeshuNum;
        public string Target_scope;
        public float Damage_per;
        public int Number;
        public string Special_target;
    }
    //====================================================================Damage
    public class Damage
    {
        public string animator;
        public string Damage_type;
        /// <summary>
        /// Damage_base sits beside four factor fields; att_per is lowercase, unlike Strength_per,
        /// Agility_per and Intellect_per.
        /// </summary>
        public float Damage_base;
        public float att_per;
        public float Strength_per;
        public float Agility_per;
        public float Intellect_per;
        public bool Extra_type;
        public float Extra_per;
        public string Extra_quality;
    }
    //====================================================================EffectData
    public class EffectData
    {
        public string Number;
        public string Des1;
        public string Des2;
        public string Type;
        public Dictionary<string, float> Float;
        public Dictionary<string, string> String;
    }
    //====================================================================QualityData
    public class QualityData
    {
        public string Number;
        /// <summary>
        /// Carries both a string Number and an int Number2 next to Level.
        /// </summary>
        public int Number2;
        public int Level;
        public float Strength;
        public float Agility;
        public float Intellect;
    }
    //====================================================================RingData
    public class RingData
    {
        public string Number;
        public string Des1;
        public string Des2;
        public string Type;
        public string Effect;
        /// <summary>
        /// Each ring embeds a full Quality stat block, not a string key.
        /// </summary>
        public Quality Quality;
    }
    //====================================================================Quality
    public class Quality
    {
        /// <summary>
        /// Twenty stats, each paired with a field of the same name plus _per, forty floats in all.
        /// Qulity in AiData.cs uses a subset of these stat names plus its own Name and Desname.
        /// </summary>
        public float Strength;
        public float Agility;
        public float Intellect;
        public float Lucky;
        public float Health;
        public float Shield;
        public float Health_regeneration;
        public float Mana;
        public float Mana_regeneration;
        public float Speed;
        public float Att;
        public float Armor;
        public float Dodge;
        public float Crit_rate;
        public float Crit_damage;
        public float Crit_rate2;
        public float Crit_damage2;
        public float Damage_res;
        public float Physical_res;
        public float Magic_res;
        public float Strength_per;
        public float Agility_per;
        public float Intellect_per;
        public float Lucky_per;
        public float Health_per;
        public float Shield_per;
        public float Health_regeneration_per;
        public float Mana_per;
        public float Mana_regeneration_per;
        public float Speed_per;
        public float Att_per;
        public float Armor_per;
        public float Dodge_per;
        public float Crit_rate_per;
        public float Crit_damage_per;
        public float Crit_rate2_per;
        public float Crit_damage2_per;
        public float Damage_res_per;
        public float Physical_res_per;
        public float Magic_res_per;
    }
    //====================================================================BackCard
    public class BackCard
    {
        /// <summary>
        /// Pairs one SkillData object with an int Count.
        /// </summary>
        public SkillData SkillData;
        public int Count;
    }
    //====================================================================SkillData
    public class SkillData
    {
        /// <summary>
        /// Target, Xiaoguo1 and Xiaoguo2 are nested objects. Quality here is a string, not the
        /// Quality class, and Card, Cost, Cost1, Cost2 and Texiao_name are strings as well.
        /// </summary>
        public string Number;
        public int help;
        public int Level;
        public int rare;
        public string Card;
        public string Des_name;
        public string Des_type;
        public string Des;
        public string Des2;
        public string Des_cost;
        public string Pic1;
        public string Pic2;
        public string Pic3;
        public string Texiao_name;
        public string Quality;
        public string Animator;
        public string Animator2;
        public float Cd;
        public string Cost;
        public float Cost_interval;
        public string Cost1;
        public string Cost2;
        public string Chufa_type;
        public float Chufa_gailv;
        public int Skill_type;
        public int Skill_ai;
        public Target Target;
        public Xiaoguo Xiaoguo1;
        public Xiaoguo Xiaoguo2;
    }
    //====================================================================Xiaoguo
    public class Xiaoguo
    {
        /// <summary>
        /// Time and Cishu are ints, while Texiao_interval, Time_first and Time_interval are floats.
        /// Effect, Special, Damage, buff1, buff2, Texiao_name and Animator are all strings.
        /// </summary>
        public string Effect;
        public string Special;
        public string Texiao_name;
        public string Damage;
        public string buff1;
        public string buff2;
        public string Animator;
        public int Time;
        public int Cishu;
        public float Texiao_interval;
        public float Time_first;
        public float Time_interval;
    }
    //====================================================================TargetData
    public class TargetData
    {
        public string Number;
        public string Des1;
        public string Des2;
        public bool Target_choose;
        public string Target;
        public string Target_initial;
        public bool No_role;
    }
    //===================================================================PosConfig
    public class PosConfig
    {
        public List<PosData> card_config;
    }
    //====================================================================PosData
    public class PosData
    {
        /// <summary>
        /// Eight c fields, nine f fields and four round maps from string to int, all grouped under
        /// one int Number.
        /// </summary>
        public int Number;
        public int c1;
        public int c2;
        public int c3;
        public int c4;
        public int c5;
        public int c6;
        public int c7;
        public int c8;
        public int f1;
        public int f2;
        public int f3;
        public int f4;
        public int f5;
        public int f6;
        public int f7;
        public int f8;
        public int f9;
        public Dictionary<string, int> round1;
        public Dictionary<string, int> round2;
        public Dictionary<string, int> round3;
        public Dictionary<string, int> round4;
    }
    //====================================================================CardTagData
    public class CardTagData
    {
        /// <summary>
        /// Tag is a single int here, while CardData.Tag is a map from string to int.
        /// </summary>
        public int Tag;
        public string Des;
        public int Group;
    }
    //==============================================SpecialData
    public class SpecialData
    {
        /// <summary>
        /// Same shape as BuffData except for Des1 in place of Des and no Time or Texiao2 field.
        /// </summary>
        public string Number;
        public string Des_name;
        public string Des1;
        public int Level;
        public string Pic;
        public string Type;
        public string Texiao;
        public Dictionary<string, float> Float;
        public Dictionary<string, string> String;
    }
    //====================================================================TexiaoData
    public class TexiaoData
    {
        public string Number;
        /// <summary>
        /// A Path, three Scale floats and a string-to-string Pic map.
        /// </summary>
        public string Path;
        public string help1;
        public float Scale_x;
        public float Scale_y;
        public float Scale_z;
        public Dictionary<string, string> Pic;
    }
    //====================================================================AnimatorData
    public class AnimatorData
    {
        /// <summary>
        /// RoleAnimatorConfig, BulletAnimatorConfig and SkillConfig.animator_config all hold lists
        /// of this type; speed is a float and Event is a string-to-string map.
        /// </summary>
        public string Number;
        public string Des1;
        public string Move;
        public float speed;
        public Dictionary<string, string> Event;
        public AnimatorDataTexiao Texiao;
    }
}
