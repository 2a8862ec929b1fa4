/*
 * Stores one set of 21 float stats and fills them from a string-keyed dictionary whose keys match
 * the field names. BaseEquip keeps two of these per item and adds their getters together.
 */
using System.Collections.Generic;

namespace Equip
{
    public class Property
    {
        /// <summary>
        /// The fields are public, so code can write them directly. The getters below only read
        /// them.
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
        public float Life_steal;

        /// <summary>
        /// Sets every stat to 0, the same state Init produces from an empty dictionary.
        /// </summary>
        public Property()
        {
            Strength = 0;
            Agility = 0;
            Intellect = 0;
            Lucky = 0;
            Health = 0;
            Shield = 0;
            Health_regeneration = 0;
            Mana = 0;
            Mana_regeneration = 0;
            Speed = 0;
            Att = 0;
            Armor = 0;
            Dodge = 0;
            Crit_rate = 0;
            Crit_damage = 0;
            Crit_rate2 = 0;
            Crit_damage2 = 0;
            Damage_res = 0;
            Physical_res = 0;
            Magic_res = 0;
            Life_steal = 0;
        }

        /// <summary>
        /// Replaces every stat rather than merging: keys the dictionary lacks become 0, and keys
        /// with no matching field are ignored. Example: {Att: 12, Armor: 3} gives Att 12, Armor 3
        /// and 0 for the other 19. A null dictionary throws on the first ContainsKey call.
        /// </summary>
        public void Init(Dictionary<string, float> quality)
        {
            // Keys must match the field names exactly, such as Health_regeneration or Crit_rate2.
            // With the default comparer, a key like strength would not match and would leave the
            // stat at 0.
            Strength = quality.ContainsKey("Strength") ? quality["Strength"] : 0;
            Agility = quality.ContainsKey("Agility") ? quality["Agility"] : 0;
            Intellect = quality.ContainsKey("Intellect") ? quality["Intellect"] : 0;
            Lucky = quality.ContainsKey("Lucky") ? quality["Lucky"] : 0;
            Health = quality.ContainsKey("Health") ? quality["Health"] : 0;
            Shield = quality.ContainsKey("Shield") ? quality["Shield"] : 0;
            Health_regeneration = quality.ContainsKey("Health_regeneration") ? quality["Health_regeneration"] : 0;
            Mana = quality.ContainsKey("Mana") ? quality["Mana"] : 0;
            Mana_regeneration = quality.ContainsKey("Mana_regeneration") ? quality["Mana_regeneration"] : 0;
            Speed = quality.ContainsKey("Speed") ? quality["Speed"] : 0;
            Att = quality.ContainsKey("Att") ? quality["Att"] : 0;
            Armor = quality.ContainsKey("Armor") ? quality["Armor"] : 0;
            Dodge = quality.ContainsKey("Dodge") ? quality["Dodge"] : 0;
            Crit_rate = quality.ContainsKey("Crit_rate") ? quality["Crit_rate"] : 0;
            Crit_damage = quality.ContainsKey("Crit_damage") ? quality["Crit_damage"] : 0;
            Crit_rate2 = quality.ContainsKey("Crit_rate2") ? quality["Crit_rate2"] : 0;
            Crit_damage2 = quality.ContainsKey("Crit_damage2") ? quality["Crit_damage2"] : 0;
            Damage_res = quality.ContainsKey("Damage_res") ? quality["Damage_res"] : 0;
            Physical_res = quality.ContainsKey("Physical_res") ? quality["Physical_res"] : 0;
            Magic_res = quality.ContainsKey("Magic_res") ? quality["Magic_res"] : 0;
            Life_steal = quality.ContainsKey("Life_steal") ? quality["Life_steal"] : 0;
        }

        /// <summary>
        /// Each getter returns its field as stored, with no clamping or rounding, so negative
        /// values pass straight into BaseEquip's sums.
        /// </summary>
        public float GetStrength()
        {
            return Strength;
        }

        public float GetAgility()
        {
            return Agility;
        }

        public float GetIntellect()
        {
            return Intellect;
        }

        public float GetLucky()
        {
            return Lucky;
        }

        public float GetHealth()
        {
            return Health;
        }

        public float GetShield()
        {
            return Shield;
        }

        public float GetHealth_regeneration()
        {
            return Health_regeneration;
        }

        public float GetMana()
        {
            return Mana;
        }

        public float GetMana_regeneration()
        {
            return Mana_regeneration;
        }

        public float GetSpeed()
        {
            return Speed;
        }

        /// <summary>
        /// Read by BaseEquip.GetAtt, which adds the extra block's Att to this value.
        /// </summary>
        public float GetAtt()
        {
            return Att;
        }

        public float GetArmor()
        {
            return Armor;
        }

        public float GetDodge()
        {
            return Dodge;
        }

        public float GetCrit_rate()
        {
            return Crit_rate;
        }

        public float GetCrit_damage()
        {
            return Crit_damage;
        }
        /// <summary>
        /// Crit_rate2 and Crit_damage2 are stats separate from Crit_rate and Crit_damage, each with
        /// its own key and getter.
        /// </summary>
        public float GetCrit_rate2()
        {
            return Crit_rate2;
        }

        public float GetCrit_damage2()
        {
            return Crit_damage2;
        }
        public float GetDamage_res()
        {
            return Damage_res;
        }

        public float GetPhysical_res()
        {
            return Physical_res;
        }

        public float GetMagic_res()
        {
            return Magic_res;
        }

        /// <summary>
        /// Last of the getters. BaseEquip exposes a summed getter for each of these 21 stats.
        /// </summary>
        public float GetLife_steal()
        {
            return Life_steal;
        }
    }
}
