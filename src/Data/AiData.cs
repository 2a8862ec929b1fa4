/*
 * Plain public-field records: Qulity holds a flat set of float stats, and AiData holds a Number, a
 * Des text and an ordered list of AiCeng entries. Each AiCeng carries max/min pairs for health and
 * mana, a Skillnum_max count and a string-to-float Skill_gailv map.
 */
using System.Collections.Generic;

namespace Data
{
    //====================================================================Qulity
    public class Qulity
    {
        public float Name;
        public string Desname;
        public float Health;
        public float Health_regeneration;
        public float Mana;
        public float Mana_regeneration;
        public float Speed;
        public float Att;
        public float Armor;
        public float Dodge;
        public float Physical_res;
        public float Magic_res;
    }
    //====================================================================AiData
    public class AiData
    {
        public string Number;
        public string Des;
        public List<AiCeng> ceng;
    }
    //====================================================================AiCeng
    public class AiCeng
    {
        public float Hp_perMax;
        public float Hp_perMin;
        public float Mana_perMax;
        public float Mana_perMin;
        public int Skillnum_max;
        public Dictionary<string, float> Skill_gailv;
    }
}
