/*
 * Declares data holders for a role: its stats dictionary, skills, AI rules, current hp and mp,
 * event stat bonuses and position index lists. Collections start empty, while the nested mode,
 * CurChangeValue and EventProperty objects start null.
 */
using System.Collections.Generic;
using Data;
using Equip;

namespace Entity
{
    public class RoleProperty
    {
        public string name;
        public Dictionary<string, float> propertys = new Dictionary<string, float>();
        public string Pic;
        public string Pic1;
        public List<string> skills = new List<string>();
        public List<RoleAiData> ai = new List<RoleAiData>();
        public SkillData mode;
        public string des;
        public int level;
        public float price;
        public float scale;
        /// <summary>
        /// Not created here, so it stays null until assigned, unlike the collections above.
        /// </summary>
        public CurChangeValue CurChangeValue;
        public EventProperty EventProperty;
        public string type;
        public float exp;
    }

    public class CurChangeValue
    {
        public float curHp;
        public float curMp;
    }

    public class EventProperty
    {
        public float Strength;
        public float Agility;
        public float Intellect;
        public float Luck;
        public float Mana_regeneration;
    }

    public class RoleAiData
    {
        public float hpPerMin;
        public float mpPerMin;
        public float hpPerMax;
        public float mpPerMax;
        public Dictionary<string, float> skills = new Dictionary<string, float>();

        public int skillNum;
    }

    public class SkillProperty
    {

    }

    /// <summary>
    /// Six integer lists, all created empty so they can be filled without a null check.
    /// </summary>
    public class PosProperty
    {
        public List<int> wofang = new List<int>();
        public List<int> difang = new List<int>();

        public List<int> fanwei1 = new List<int>();
        public List<int> fanwei2 = new List<int>();
        public List<int> fanwei3 = new List<int>();
        public List<int> fanwei4 = new List<int>();
    }
}
