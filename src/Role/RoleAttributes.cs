/*
 * Holds two plain stat containers. Cost keeps hp, mana, the three main attributes and luck as
 * mutable totals that change only by adding deltas. Property copies a role's base stats out of the
 * config's propertys dictionary once at construction, using 0 for any missing key, and exposes
 * each field through a getter; it has no method that changes the values afterwards.
 */
using UnityEngine;
using Entity;

namespace Role
{
    /// <summary>
    /// Each Add method adds its argument to a running total, so a negative value subtracts:
    /// AddMana(-5) on a Mana of 20 leaves 15.
    /// </summary>
    public class Cost
    {
        public float Hp;
        public float Mana;

        public float Strength;
        public float Agility;
        public float Intellect;

        public float Lucky;

        /// <summary>
        /// Getters return the current total as stored, with nothing derived.
        /// </summary>
        public float GetHp()
        {
            return Hp;
        }

        public float GetMana()
        {
            return Mana;
        }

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

        /// <summary>
        /// Plain addition with no bounds, so Hp can drop below zero or grow without limit.
        /// </summary>
        public void AddHp(float v)
        {
            Hp += v;
        }

        public void AddMana(float v)
        {
            Mana += v;
        }

        public void AddStrength(float v)
        {
            Strength += v;
        }

        public void AddAgility(float v)
        {
            Agility += v;
        }

        public void AddIntellect(float v)
        {
            Intellect += v;
        }

        public void AddLucky(float v)
        {
            Lucky += v;
        }
    }

    /// <summary>
    /// Base stats of one role as read from its RoleProperty config, each a float that defaults to
    /// 0.
    /// </summary>
    public class Property
    {
        public float Strength;
        public float Agility;
        public float Intellect;

        /// <summary>
        /// The *_add values come from their own config keys and are kept apart from the base
        /// attributes; nothing in this class combines them.
        /// </summary>
        public float Strength_add;
        public float Agility_add;
        public float Intellect_add;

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
        /// <summary>
        /// Crit_rate2 and Crit_damage2 are independent values read from their own keys, not derived
        /// from Crit_rate or Crit_damage.
        /// </summary>
        public float Crit_rate;
        public float Crit_damage;
        public float Crit_rate2;
        public float Crit_damage2;
        /// <summary>
        /// The three resistances are stored as configured; Player shows them as the fraction times
        /// 100, so 0.15 appears as 15%.
        /// </summary>
        public float Damage_res;
        public float Physical_res;
        public float Magic_res;
        public float Life_steal;

        /// <summary>
        /// Each stat is checked with ContainsKey before indexing, so a config that lacks "Dodge"
        /// gets Dodge = 0 instead of an exception. Key strings must match the names used here
        /// exactly.
        /// </summary>
        public Property(RoleProperty config)
        {
            // config and its propertys dictionary must be non-null; float values are copied, so
            // later edits to the dictionary do not reach this object.
            this.Strength = config.propertys.ContainsKey("Strength") ? config.propertys["Strength"] : 0;
            this.Agility = config.propertys.ContainsKey("Agility") ? config.propertys["Agility"] : 0;
            this.Intellect = config.propertys.ContainsKey("Intellect") ? config.propertys["Intellect"] : 0;
            this.Strength_add = config.propertys.ContainsKey("Strength_add") ? config.propertys["Strength_add"] : 0;
            this.Agility_add = config.propertys.ContainsKey("Agility_add") ? config.propertys["Agility_add"] : 0;
            this.Intellect_add = config.propertys.ContainsKey("Intellect_add") ? config.propertys["Intellect_add"] : 0;
            this.Lucky = config.propertys.ContainsKey("Lucky") ? config.propertys["Lucky"] : 0;
            this.Health = config.propertys.ContainsKey("Health") ? config.propertys["Health"] : 0;
            this.Shield = config.propertys.ContainsKey("Shield") ? config.propertys["Shield"] : 0;
            this.Health_regeneration = config.propertys.ContainsKey("Health_regeneration") ? config.propertys["Health_regeneration"] : 0;
            this.Mana = config.propertys.ContainsKey("Mana") ? config.propertys["Mana"] : 0;
            this.Mana_regeneration = config.propertys.ContainsKey("Mana_regeneration") ? config.propertys["Mana_regeneration"] : 0;
            this.Speed = config.propertys.ContainsKey("Speed") ? config.propertys["Speed"] : 0;
            this.Att = config.propertys.ContainsKey("Att") ? config.propertys["Att"] : 0;
            this.Armor = config.propertys.ContainsKey("Armor") ? config.propertys["Armor"] : 0;
            this.Dodge = config.propertys.ContainsKey("Dodge") ? config.propertys["Dodge"] : 0;
            this.Crit_rate = config.propertys.ContainsKey("Crit_rate") ? config.propertys["Crit_rate"] : 0;
            this.Crit_damage = config.propertys.ContainsKey("Crit_damage") ? config.propertys["Crit_damage"] : 0;
            this.Crit_rate2 = config.propertys.ContainsKey("Crit_rate2") ? config.propertys["Crit_rate2"] : 0;
            this.Crit_damage2 = config.propertys.ContainsKey("Crit_damage2") ? config.propertys["Crit_damage2"] : 0;
            this.Damage_res = config.propertys.ContainsKey("Damage_res") ? config.propertys["Damage_res"] : 0;
            this.Physical_res = config.propertys.ContainsKey("Physical_res") ? config.propertys["Physical_res"] : 0;
            this.Magic_res = config.propertys.ContainsKey("Magic_res") ? config.propertys["Magic_res"] : 0;
            this.Life_steal = config.propertys.ContainsKey("Life_steal") ? config.propertys["Life_steal"] : 0;
        }

        /// <summary>
        /// Each getter returns the raw configured value, with no equipment or bonuses added.
        /// </summary>
        public float GetStrength()
        {
            return this.Strength;
        }

        public float GetAgility()
        {
            return this.Agility;
        }

        public float GetIntellect()
        {
            return this.Intellect;
        }

        public float GetStrength_add()
        {
            return this.Strength_add;
        }

        public float GetAgility_add()
        {
            return this.Agility_add;
        }

        public float GetIntellect_add()
        {
            return this.Intellect_add;
        }

        public float GetLucky()
        {
            return this.Lucky;
        }

        /// <summary>
        /// Health is the configured base value; nothing here tracks current health.
        /// </summary>
        public float GetHealth()
        {
            return this.Health;
        }

        public float GetShield()
        {
            return this.Shield;
        }

        public float GetHealth_regeneration()
        {
            return this.Health_regeneration;
        }

        public float GetMana()
        {
            return this.Mana;
        }

        public float GetMana_regeneration()
        {
            return this.Mana_regeneration;
        }

        public float GetSpeed()
        {
            return this.Speed;
        }

        public float GetAtt()
        {
            return this.Att;
        }

        public float GetArmor()
        {
            return this.Armor;
        }

        public float GetDodge()
        {
            return this.Dodge;
        }

        public float GetCrit_rate()
        {
            return this.Crit_rate;
        }

        public float GetCrit_damage()
        {
            return this.Crit_damage;
        }

        public float GetCrit_rate2()
        {
            return this.Crit_rate2;
        }

        public float GetCrit_damage2()
        {
            return this.Crit_damage2;
        }

        public float GetDamage_res()
        {
            return this.Damage_res;
        }

        public float GetPhysical_res()
        {
            return this.Physical_res;
        }

        public float GetMagic_res()
        {
            return this.Magic_res;
        }

        /// <summary>
        /// Life_steal is returned as configured, with no clamping.
        /// </summary>
        public float GetLife_steal()
        {
            return this.Life_steal;
        }
    }
}
