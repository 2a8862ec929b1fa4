/*
 * Holds global tuning values as mutable static fields and builds Unity rich-text strings for card
 * and weapon titles. Each field keeps its initializer until other code assigns it. The three
 * formatting methods depend only on their arguments.
 */
using UnityEngine;

namespace Data
{
    public class CommonConfig
    {
        /// <summary>
        /// This is a plain static field, not a constant, so any code may overwrite it at runtime
        /// and every later reader sees the new value.
        /// </summary>
        public static int version = 4;
        
        public static int longPressTime = 10;
        public static string secretHero = "h_5";
        public static string nandu0 = "b_3000_1";
        public static string nandu1 = "b_3000_2";
        public static string nandu2 = "b_3000_3";
        public static string nandu3 = "b_3000_4";
        public static int common_exp = 10;
        public static int elite_exp = 20;
        public static int boss_exp = 30;
        public static int player_exp = 10;
        public static float cost_price = 0.4f;
        public static float pray_recoverPer = 1f;
        public static float levelUp_recoverPer = 0.3f;
        public static int playerLevelLimit = 50;
        public static int cardLevel2Need = 2;
        public static int cardLevel3Need = 3;
        public static float bloodLowChange = 0.05f;
        public static float roleAnimaAttSpeed = 15;
        public static float roleAnimaDodgeSpeed = 10;
        public static float roleAnimaHitSpeed = 10;
        public static float roleAnimaMoveSpeed = 15;

        public static float lineWaveSpeed = 5;

        public static string[] testSkill = new string[]
        {
            "z_711_1", "z_711_1", "z_3_1", "z_4_1", "z_5_1", "z_6_1", "z_7_1"
        };

        /// <summary>
        /// Wraps name in a size 40 tag plus a colour tag chosen by rare for 1, 2 and 3. Any other
        /// rare, including 0 or a negative, gets size 50 and no colour. Example:
        /// CardTittleFont("Axe", 2) returns
        /// "&lt;size=40&gt;&lt;color=#00C5FF&gt;Axe&lt;/color&gt;&lt;/size&gt;". A null name
        /// concatenates as an empty string.
        /// </summary>
        public static string CardTittleFont(string name, int rare)
        {
            string pingjiaTitle;
            switch (rare)
            {
                case 1:
                    pingjiaTitle = "<size=40><color=#FFFFFF>" + name + "</color></size>";
                    break;
                case 2:
                    pingjiaTitle = "<size=40><color=#00C5FF>" + name + "</color></size>";
                    break;
                case 3:
                    pingjiaTitle = "<size=40><color=#FFAF00>" + name + "</color></size>";
                    break;
                default:
                    pingjiaTitle = "<size=50>" + name + "</size>";
                    break;
            }

            return pingjiaTitle;
        }

        /// <summary>
        /// Size and colour are the same in every branch. Only rare 3 changes the text, to Max.
        /// Every other value, inside or outside 1 to 3, shows lv followed by the number, so rare 5
        /// gives lv5 inside the tags.
        /// </summary>
        public static string CardTittleRareFont(int rare)
        {
            string pingjiaTitle;
            switch (rare)
            {
                case 1:
                    pingjiaTitle = "<size=40><color=#A2FF00>" + "lv" + rare + "</color></size>";
                    break;
                case 2:
                    pingjiaTitle = "<size=40><color=#A2FF00>" + "lv" + rare + "</color></size>";
                    break;
                case 3:
                    pingjiaTitle = "<size=40><color=#A2FF00>" + "Max" + "</color></size>";
                    break;
                default:
                    pingjiaTitle = "<size=40><color=#A2FF00>" + "lv" + rare + "</color></size>";
                    break;
            }

            return pingjiaTitle;
        }

        /// <summary>
        /// Every branch builds identical markup, so the result is lv plus the number for any rare.
        /// This includes 3, where CardTittleRareFont shows Max instead.
        /// </summary>
        public static string WeaponTittleRareFont(int rare)
        {
            string pingjiaTitle;
            switch (rare)
            {
                case 1:
                    pingjiaTitle = "<size=40><color=#A2FF00>" + "lv" + rare + "</color></size>";
                    break;
                case 2:
                    pingjiaTitle = "<size=40><color=#A2FF00>" + "lv" + rare + "</color></size>";
                    break;
                case 3:
                    pingjiaTitle = "<size=40><color=#A2FF00>" + "lv" + rare + "</color></size>";
                    break;
                default:
                    pingjiaTitle = "<size=40><color=#A2FF00>" + "lv" + rare + "</color></size>";
                    break;
            }

            return pingjiaTitle;
        }
    }
}
