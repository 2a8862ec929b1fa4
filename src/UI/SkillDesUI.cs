/*
 * Formats a skill's description as rich text into a single Text. The lines are the title with its
 * rarity mark, the type, a blank line and the Des2 body, followed by optional cost and cooldown
 * entries.
 */
using System.Text;
using Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class SkillDesUI : MonoBehaviour
    {
        public Text text;

        private SkillData _cardData;

        public void UpdateUi(SkillData cardData)
        {
            _cardData = cardData;
            text.text = GetDes(_cardData);
        }

        /// <summary>
        /// If Des_cost is non-empty, it follows a blank line, and Cd comes on the next line only
        /// when it is nonzero. If the cost is empty but Cd is nonzero, Cd takes the blank-line
        /// slot. A Cd of 0 is never shown.
        /// </summary>
        private static string GetDes(SkillData data)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(CommonConfig.CardTittleFont(data.Des_name, data.Level)+CommonConfig.WeaponTittleRareFont(data.Level));
            sb.AppendLine("<size=30><color=#A68C00>" + data.Des_type + "</color></size>");
            sb.AppendLine();
            sb.Append("<color=#D69700>" + data.Des2 + "</color>");
            if (!data.Des_cost.Equals(""))
            {
                sb.Append("\n\n<color=#0B9FFF>消耗</color> <color=#FFffff>" + data.Des_cost + "</color>");
                if (data.Cd != 0)
                    sb.Append("\n<color=#FFE228>冷却时间</color> <color=#FFffff>" + data.Cd + "</color>");
            }
            else  if (data.Cd != 0)
            {
                sb.Append("\n\n<color=#FFE228>冷却时间</color> <color=#FFffff>" + data.Cd + "</color>");
            }

            return sb.ToString();
        }
    }
}
