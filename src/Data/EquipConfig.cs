/*
 * Declares data-only classes for equipment configuration tables: weapons, quality rolls, attack
 * skills, skill rolls and rarity colours. The single-list wrappers each hold one table under a
 * field named after it. EquipConfigAll holds five of those tables side by side. EquipData rows
 * carry their numeric stat blocks as EquipQuality objects.
 */
using System.Collections.Generic;

namespace Data
{
    public class EquipConfig
    {
        public List<EquipData> weapon_config;
    }

    public class QualityRandom
    {
        public List<QualityRandomData> quality_random;
    }

    public class AttSkill
    {
        public List<SkillData> att_skill;
    }

    public class SkillRandom
    {
        public List<SkillRandomData> skill_random;
    }

    public class WeaponRareConfig
    {
        public List<WeaponRareData> weapon_rare;
    }

    public class WeaponSkill
    {
        public List<SkillData> weapon_skill;
    }

    /// <summary>
    /// Carries the same lists, under the same field names, as five of the wrappers above.
    /// WeaponSkill's weapon_skill list has no counterpart here.
    /// </summary>
    public class EquipConfigAll
    {
        public List<EquipData> weapon_config;
        public List<QualityRandomData> quality_random;
        public List<SkillData> att_skill;
        public List<SkillRandomData> skill_random;
        public List<WeaponRareData> weapon_rare;
    }

    /// <summary>
    /// One equipment row. No field is initialized, so a row that is never filled in keeps null for
    /// strings and nested objects and 0 for numbers.
    /// </summary>
    public class EquipData
    {
        public string Number;

        public int Number2;
        public int Type2;

        public int Rare;
        public int Level;
        public float price;
        public float price_up;

        public string Des1;
        public string Des2;

        public string Pic1;
        public string Pic2;
        public string Pic3;

        public int Type;
        public int Is_lock;

        public float Gailv;

        public string att_skill;
        public string Extra_skill;

        public float Quality_per1;
        public float Quality_per2;

        public string Quality_random;

        public string skill_random;

        /// <summary>
        /// Four separate stat blocks. This class creates none of them, so each stays null unless
        /// assigned.
        /// </summary>
        public EquipQuality Quality;
        public EquipQuality Quality2;
        public EquipQuality Quality_up;
        public EquipQuality Quality_up2;
    }

    /// <summary>
    /// Its 21 stat names match the field names of Equip.Property one for one. They also match the
    /// dictionary keys that Property.Init reads.
    /// </summary>
    public class EquipQuality
    {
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

        public float Life_steal;
    }

    public class QualityRandomData
    {
        public string Number;
        public int Number2;
        public int Level;
        public string Des;
        public int Num;
        public EquipQuality Quality;
    }

    public class SkillRandomData
    {
        public string Number;
        public int Number2;
        public int Level;
        public string Des;
        public int Num;
        /// <summary>
        /// Maps string keys to float values. It is not created here, so it is null until assigned.
        /// </summary>
        public Dictionary<string, float> skill;
    }

    /// <summary>
    /// Holds colour both as two strings and as separate R, G and B floats. Nothing here keeps these
    /// forms in step.
    /// </summary>
    public class WeaponRareData
    {
        public int Rare;
        public string Color2;
        public string Color;

        public float R;
        public float G;
        public float B;
    }
}
