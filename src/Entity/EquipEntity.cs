/*
 * Defines the runtime data objects for equipment attacks and equipment items. An attack mode nests
 * a target description and a damage description, and the damage description nests its own target
 * and damage data. EquipProperty is the item record: BaseEquip turns its propertys and
 * attachpropertys into two stat blocks and builds skills from its skills list.
 */
using System.Collections.Generic;
using Equip;

namespace Entity
{
    public class EquipAttMode
    {
        public string name;
        public string des;
        public EquipTarget target;
        public EquipAttDamage damage;
        public float time;
        public int count;
    }

    public class EquipTarget
    {
        public string type;
        public bool isChoice;
        public bool isBlock;
        public string defaultTarget;
        public string Teshu;
        public string Target_scope;
        public float Damage_per;
        public int Number;
        public string Special_target;
    }

    public class EquipAttDamage
    {
        public string name;
        public string des;
        public EquipAttTarget target;
        public EquipAttDamageData damage;
    }

    public class EquipAttTarget
    {
        public string type;
        public string range;
        public float per;
        public int count;
        public int number;
        public string defaultTarget;
    }
    public class EquipAttDamageData
    {
        public string type;
        public float damage;
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add buffs or iterate right
        /// away.
        /// </summary>
        public List<string> buffs = new List<string>();
        public float attPer;
        public float strengthPer;
        public float agilityPer;
        public float intellectPer;
        public float extraPer;
        public bool isMultiply;
        public string extra;
    }

    public class EquipProperty
    {
        public string number;
        public EquipType type;
        public int level;
        public int rare;
        public string name;
        public string icon;
        public string bg;
        public int islock;
        /// <summary>
        /// Both dictionaries start empty. BaseEquip passes propertys to Property.Init and
        /// attachpropertys to PropertyEx.Init, where any missing key becomes 0.
        /// </summary>
        public Dictionary<string, float> propertys = new Dictionary<string, float>(); 
        public Dictionary<string, float> attachpropertys = new Dictionary<string, float>();
        public List<string> skills = new List<string>(); 
        public float price;
        public Data.SkillData mode;

    }
}
