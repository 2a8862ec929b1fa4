/*
 * Builds the equipment tooltip. UpdateUi can spawn skill description entries, then fills the body
 * text from GetEquipDes2 and the header from GetEquipDes1 with the icon and background sprites.
 * The body lists nonzero base and attached properties in different colours, the skill names that
 * resolve, the sell price and a worn marker. GetStr turns each property key and value into a
 * labelled line, with flat stats as rounded signed numbers and rate stats as percentages.
 */
using System.Collections.Generic;
using Data;
using Entity;
using Game;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;

namespace UI
{
    public class WeaponDesUI: MonoBehaviour
    {
        public Text text;
        public Transform list;
        public Transform list2;

        private EquipProperty _equipProperty;

        /// <summary>
        /// Whether the equip is worn; it only adds the marker after the price.
        /// </summary>
        private bool _isWeared;

        public void UpdateUi(EquipProperty equipProperty, bool weared, bool isSelect)
        {
            this._isWeared = weared;
            this._equipProperty = equipProperty;
            List<string> skills = equipProperty.skills;
            // Skill entries are spawned only when isSelect is true; the first two found skills go
            // to list and the rest to list2, and skills the lookup cannot find do not advance the
            // index.
            if (isSelect)
            {
                int index = 0;
                for (int i = 0; i < skills.Count; i++)
                {
                    SkillData skillData = JsonDataMgr.GetSkillDataByName(skills[i]);
                    if (skillData != null)
                    {
                        SceneMgr.SkillDesUI(index++ < 2 ? this.list : list2, skillData);
                    }
                }
            }


            this.text.text = GetEquipDes2(this._equipProperty, this._isWeared);


            Transform name = this.text.transform.parent.Find("name");
            Image image = name.Find("Image").Find("mask").Find("Image").GetComponent<Image>();
          // Sprites load from Resources under Image/; a missing texture keeps the existing image.
          Texture2D tex = Resources.Load("Image/" + equipProperty.icon) as Texture2D;
          if (tex != null)
          {
              Sprite sp = Sprite.Create(tex, new Rect(0F, 0F, tex.width, tex.height), Vector2.zero);
              image.sprite = sp;
          }

          name.Find("Text").GetComponent<Text>().text = GetEquipDes1(this._equipProperty);

          Texture2D tex2 = Resources.Load("Image/" + equipProperty.bg) as Texture2D;
          if (tex2 != null)
          {
              Sprite sp = Sprite.Create(tex2, new Rect(0F, 0F, tex2.width, tex2.height), Vector2.zero);
              name.Find("Image").Find("bg").GetComponent<Image>().sprite = sp;
          }

        }

        private static string GetEquipDes1(EquipProperty equipData)
        {
            // Header markup: the name at size 50 in the rarity's hex colour, then the level, then
            // the mode's name only when a mode is set.
            WeaponRareData weaponRareData = JsonDataMgr.GetWeaponRareDataByName(equipData.rare);
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<size=50><color=#" + weaponRareData.Color + ">" + equipData.name + "</color> </size>");
            stringBuilder.AppendLine("<color=#FFFE0B>lv" + equipData.level + "</color>");
            if (equipData.mode != null)
            {
                stringBuilder.Append("<color=#A68C00>" + equipData.mode.Des_name + "</color>");
            }
            return stringBuilder.ToString();
        }

        private static string GetEquipDes2(EquipProperty equipData, bool weared)
        {
            StringBuilder sb = new StringBuilder();
            
            // The absolute-value test skips zero values, so the sign formatters never get 0 from
            // here; base properties are white and attached ones purple.
            foreach (KeyValuePair<string, float> i in equipData.propertys)
            {
                if (Math.Abs(i.Value) > 0)
                {
                    sb.AppendLine("<color=#ffffff>" + GetStr(i.Key, i.Value) + "</color>");
                }
            }

            foreach (KeyValuePair<string, float> i in equipData.attachpropertys)
            {
                if (Math.Abs(i.Value) > 0)
                {
                    sb.AppendLine("<color=#BC4CFF>" + GetStr(i.Key, i.Value) + "</color>");
                }
            }
            
            if (equipData.skills.Count > 0)
            {
                // f only makes sure one blank line comes before the first skill that resolves;
                // unknown skill names add nothing.
                int f = 0;
                foreach (string skill in equipData.skills)
                {
                    SkillData skillData = JsonDataMgr.GetSkillDataByName(skill);
                    if (skillData != null)
                    {
                        if (f == 0)
                        {
                            sb.AppendLine();
                        }
                        f ++;
                        sb.AppendLine("<color=#D69700>" + skillData.Des_name + "</color>");
                    }
                    
                }
            }
            
            // The sell price is the floor of price times cost_price, so 125 × 0.4 gives 50.
            sb.Append("\n<color=#FFD600>售价</color> <color=#FFffff>" + (Mathf.Floor(equipData.price * CommonConfig.cost_price)) +"</color>");
            if (weared)
            {
                sb.Append("<color=#F402FF>(已装备)</color>");
            }
            
            return sb.ToString();
        }

        public static string GetValueStr1(float v)
        {
            // Rounds the size of v with Math.Round's default round-to-even rule, so 2.5 shows as
            // +2 and 3.5 as +4.
            double a = Math.Round(Math.Abs(v));
            if(v > 0)
            {
                return "+" + a;
            }
            else
            {
                return "-" + a;
            }
        }

        public static string GetValueStr2(float v)
        {
            // Treats v as a fraction and rounds halves away from zero, so 0.125 becomes +13% and
            // -0.05 becomes -5%.
            double a = Math.Round(Math.Abs(v) * 100, MidpointRounding.AwayFromZero);
            if (v > 0)
            {
                return "+" + a + "%";
            }
            else
            {
                return "-" + a + "%";
            }
        }

        /// <summary>
        /// Keys must match exactly, case included; Dodge and the keys after it are ratio stats
        /// shown as percentages, and an unknown key returns a fixed fallback label without the
        /// value.
        /// </summary>
        public static string GetStr(string k, float v)
        {
            if (k.Equals("Att"))
                return "攻击" + GetValueStr1(v);
            if (k.Equals("Health"))
                return "生命值" + GetValueStr1(v);
            if (k.Equals("Shield"))
                return "护盾" + GetValueStr1(v);
            if(k.Equals("Armor"))
                return "护甲值" + GetValueStr1(v);
            if (k.Equals("Strength"))
                return "力量" + GetValueStr1(v);
            if (k.Equals("Agility"))
                return "敏捷" + GetValueStr1(v);
            if (k.Equals("Intellect"))
                return "智力" + GetValueStr1(v);
            if (k.Equals("Lucky"))
                return "幸运" + GetValueStr1(v);
            if (k.Equals("Health_regeneration"))
                return "生命恢复" + GetValueStr1(v);
            if (k.Equals("Mana"))
                return "魔法值" + GetValueStr1(v);
            if (k.Equals("Mana_regeneration"))
                return "魔法恢复" + GetValueStr1(v);
            if (k.Equals("Speed"))
                return "速度" + GetValueStr1(v);
            if (k.Equals("Dodge"))
                return "闪避率" + GetValueStr2(v);
            if (k.Equals("Crit_rate"))
                return "暴击率" + GetValueStr2(v);
            if (k.Equals("Crit_damage"))
                return "暴击倍率" + GetValueStr2(v);
            if (k.Equals("Crit_rate2"))
                return "魔法暴击率" + GetValueStr2(v);
            if (k.Equals("Crit_damage2"))
                return "魔法暴击倍率" + GetValueStr2(v);
            if (k.Equals("Damage_res"))
                return "伤害减免" + GetValueStr2(v);
            if (k.Equals("Physical_res"))
                return "物理抗性" + GetValueStr2(v);
            if (k.Equals("Magic_res"))
                return "魔法抗性" + GetValueStr2(v);
            if (k.Equals("Life_steal"))
                return "吸血" + GetValueStr2(v);
            return "无";
        }
        
    }
}
