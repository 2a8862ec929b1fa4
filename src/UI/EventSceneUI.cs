/*
 * Runs a random-event screen. UpdateUi binds the panel's widgets and listeners, then Init loads
 * the event config for the scene and shows its text, picture and up to four choices with their
 * costs. Picking a choice pays its cost in DealEvent, DealResult rolls between the reward and
 * punish outcomes, and OnReward applies the result and opens a reward popup. The popup's close
 * callback, DeadReasultUi, uses the outcome's end code to leave the level or disable the used
 * choice. _endNum and _buttonNum carry that state from the click to the callback.
 */
using Data;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Entity;
using System.Collections.Generic;
using Role;
using Scene;
using UnityEngine.EventSystems;
namespace UI
{
    public class EventSceneUI : MonoBehaviour
    {
        public Image image;
        public Text text;
        public Button btn1;
        public Button btn2;
        public Button btn3;
        public Button btn4;
        public Button exit;
        /// <summary>
        /// Held by reference from the caller. The Battle outcome rewrites its scene name before the
        /// fight starts.
        /// </summary>
        SceneGameData _data;
        EventConfigData _event;
        /// <summary>
        /// End code of the last outcome, read by DeadReasultUi. A value of 3 moves to the next
        /// level, 2 disables the chosen button, and any other value leaves the panel as it is.
        /// </summary>
        private int _endNum;
        /// <summary>
        /// Holds 1 to 4 for the last pressed choice, so DeadReasultUi knows which button to hide.
        /// </summary>
        private int _buttonNum;

        /// <summary>
        /// Finds the widgets by name under center/Image and then fills them through Init. The scene
        /// name in data selects which event config is shown.
        /// </summary>
        public void UpdateUi(SceneGameData data)
        {
            _data = data;
            var content = transform.Find("center").Find("Image");
            exit = content.Find("close").GetComponent<Button>();
            image = content.Find("Pic").GetComponent<Image>();
            text = content.Find("Text").GetComponent<Text>();
            btn1 = content.Find("choose1").GetComponent<Button>();
            btn2 = content.Find("choose2").GetComponent<Button>();
            btn3 = content.Find("choose3").GetComponent<Button>();
            btn4 = content.Find("choose4").GetComponent<Button>();


            exit.onClick.AddListener(Tuichu);
            btn1.onClick.AddListener(OnButton1);
            btn2.onClick.AddListener(OnButton2);
            btn3.onClick.AddListener(OnButton3);
            btn4.onClick.AddListener(OnButton4);
            Init();
        }
        public void Init()
        {
            _endNum = 0;
            _buttonNum = 0;
            // When no config exists, Init returns before any text, button or picture is set.
            var eventData = JsonDataMgr.GetEventDataConfigByName(_data.scene);
            if (eventData == null)
            {
                return;
            }
            _event = eventData;
            text.text = _event.Des2;
            btn1.transform.Find("Text").GetComponent<Text>().text = _event.Choose1.Des;
            btn2.transform.Find("Text").GetComponent<Text>().text = _event.Choose2.Des;
            btn3.transform.Find("Text").GetComponent<Text>().text = _event.Choose3.Des;
            btn4.transform.Find("Text").GetComponent<Text>().text = _event.Choose4.Des;

            // All four choices are hidden first, then Choose_num of 1 to 4 reveals that many from
            // the top. Any other value leaves every choice hidden, although their text is still
            // filled.
            btn1.gameObject.SetActive(false);
            btn2.gameObject.SetActive(false);
            btn3.gameObject.SetActive(false);
            btn4.gameObject.SetActive(false);

            if (_event.Choose_num == 1)
            {
                btn1.gameObject.SetActive(true);
            }
            else if (_event.Choose_num == 2)
            {
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
            }
            else if (_event.Choose_num == 3)
            {
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn3.gameObject.SetActive(true);
            }
            else if (_event.Choose_num == 4)
            {
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn3.gameObject.SetActive(true);
                btn4.gameObject.SetActive(true);
            }
            // Unused choices still get their labels, and a zero cost yields an empty label.
            btn1.transform.Find("cost").GetComponent<Text>().text = GetCostStr(_event.Choose1.Cost_type, _event.Choose1.Cost_num);
            btn2.transform.Find("cost").GetComponent<Text>().text = GetCostStr(_event.Choose2.Cost_type, _event.Choose2.Cost_num);
            btn3.transform.Find("cost").GetComponent<Text>().text = GetCostStr(_event.Choose3.Cost_type, _event.Choose3.Cost_num);
            btn4.transform.Find("cost").GetComponent<Text>().text = GetCostStr(_event.Choose4.Cost_type, _event.Choose4.Cost_num);

            // The picture is loaded from Resources/Image. When the texture is missing, the
            // previous sprite stays on screen.
            var tex = Resources.Load("Image/" + eventData.Pic2) as Texture2D;
            if (tex != null)
            {
                Sprite tempSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                image.sprite = tempSprite;
            }
        }
        /// <summary>
        /// Builds the cost label as "(label:amount)" by filling the XXX and YYY placeholders.
        /// Amounts are truncated toward zero, so 12.7 shows as 12 and -3.9 as -3.
        /// </summary>
        public static string GetCostStr(string type, float num)
        {
            if (num == 0)
            {
                return "";
            }
            var n = (int)num + "";
            var updateNotice = "(XXX:YYY)";

            switch (type)
            {
                case "Hp":
                    updateNotice = updateNotice.Replace("XXX", "生命值消耗");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
                case "Gold":
                    updateNotice = updateNotice.Replace("XXX", "金币消耗");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
                case "Agility":
                    updateNotice = updateNotice.Replace("XXX", "敏捷损失");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
                case "Intellect":
                    updateNotice = updateNotice.Replace("XXX", "智力损失");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
                case "Strength":
                    updateNotice = updateNotice.Replace("XXX", "力量损失");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
                case "Luck":
                    updateNotice = updateNotice.Replace("XXX", "幸运损失");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
                case "Weapon_lose":
                    updateNotice = updateNotice.Replace("XXX", "装备丢失");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
                
                // Goldper is a fraction of current gold: with 350 gold and num 0.2 the label shows
                // 70.
                case "Goldper":
                    n = (int)(FileMgr.GetGold() * num) + "";
                    updateNotice = updateNotice.Replace("XXX", "金币消耗");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
                // Any type without a case, including an empty one, gets the default label.
                default:
                    updateNotice = updateNotice.Replace("XXX", "体力消耗");
                    updateNotice = updateNotice.Replace("YYY", n + "");
                    break;
            }

            return updateNotice;
        }
        /// <summary>
        /// Runs as the reward popup's close callback, and is called directly for Battle.
        /// </summary>
        private void DeadReasultUi()
        {
            if (_endNum == 3)
            {
                SceneMgr.NextLevelScene();
            }
            else if (_endNum == 2)
            {
                if(_buttonNum == 1)
                {
                    btn1.gameObject.SetActive(false);
                }
                else if (_buttonNum == 2)
                {
                    btn2.gameObject.SetActive(false);
                }
                else if (_buttonNum == 3)
                {
                    btn3.gameObject.SetActive(false);
                }
                else if (_buttonNum == 4)
                {
                    btn4.gameObject.SetActive(false);
                }
                MainScene.GetMe().UpdateUi();
            }
        }

        private void OnButton1()
        {
            DealEvent(_event.Choose1, 1);
        }
        private void OnButton2()
        {
            DealEvent(_event.Choose2, 2);
        }
        private void OnButton3()
        {
            DealEvent(_event.Choose3, 3);
        }
        private void OnButton4()
        {
            DealEvent(_event.Choose4, 4);
        }
        /// <summary>
        /// Hp and Gold costs must be affordable. Otherwise the method logs and returns without
        /// rolling an outcome, so the choice stays available. An Hp cost equal to current HP passes
        /// the check.
        /// </summary>
        private void DealEvent(ChooseData data,int buttonNum)
        {
            _buttonNum = buttonNum;
            switch (data.Cost_type)
            {
                case "Hp":
                    if (Data.FileMgr.GameData.HeroData.CurChangeValue.curHp < data.Cost_num)
                    {
                        Debug.Log("生命值不足!无法触发事件");
                        return;
                    }
                    Data.FileMgr.AddCurHp(-data.Cost_num);
                    break;
                case "Gold":
                    if (Data.FileMgr.GetGold() < data.Cost_num)
                    {
                        Debug.Log("金币不足!无法触发事件");
                        return;
                    }
                    var gold1 = -data.Cost_num;
                    Data.FileMgr.AddGold(ref gold1);
                    break;
                case "Strength":
                    // Stat costs are added as configured, so the sign in the config decides
                    // whether the stat rises or falls.
                    Data.FileMgr.GameData.HeroData.EventProperty.Strength += data.Cost_num;
                    break;
                case "Agility":
                    Data.FileMgr.GameData.HeroData.EventProperty.Agility += data.Cost_num;
                    break;
                case "Intellect":
                    Data.FileMgr.GameData.HeroData.EventProperty.Intellect += data.Cost_num;
                    break;
                case "Luck":
                    Data.FileMgr.GameData.HeroData.EventProperty.Luck += data.Cost_num;
                    break;
                
                case "Goldper":
                    // Removes Cost_num as a fraction of current gold, so 0.25 of 400 takes 100.
                    var gold2 = -(Data.FileMgr.GetGold() * data.Cost_num);
                    Data.FileMgr.AddGold(ref gold2);
                    break;
                case "Weapon_lose":
                    var equips = Data.FileMgr.GameData.BackpackData.equips;
                    // The integer Random.Range excludes its upper bound, so Cost_num 3 removes 0,
                    // 1 or 2 random items. Removal stops early once the backpack is empty.
                    var randNum = Random.Range(0, (int)data.Cost_num);
                    for (int i = 0; i < randNum; i++)
                    {
                        if (equips.Count > 0)
                        {
                            var randIndex = Random.Range(0, equips.Count);
                            equips.Remove(equips[randIndex]);
                        }
                    }
                    break;
                default:
                    break;

            }
            // Types without a case above cost nothing and go straight to the roll.
            DealResult(data);
        }
        /// <summary>
        /// The amount is floored first, so 2.9 becomes 2 and -1.5 becomes -2, except for the
        /// Hpper fraction. The sign prefix then comes from the floored value.
        /// </summary>
        private void OnReward(string type, float num, string tip,string str)
        {
            num = "Hpper".Equals(type) ? num : Mathf.Floor(num);
            var tempStr = (num > 0 ? "+" + num : "" + num);
            switch (type)
            {
                case "Hp":
                    Data.FileMgr.AddCurHp(num);
                    // Each branch that opens a reward popup passes DeadReasultUi, so the end code
                    // set in DealResult takes effect when the popup closes.
                    Game.SceneMgr.GetRewardUi("quality", "生命值" + tempStr, DeadReasultUi);
                    break;
                case "Gold":
                    // num is passed by reference, so AddGold receives the floored value, and the
                    // label was already built from that value.
                    Data.FileMgr.AddGold(ref num);
                    Game.SceneMgr.GetRewardUi("gold", "金币" + tempStr, DeadReasultUi);
                    break;
                case "Strength":
                    Data.FileMgr.GameData.HeroData.EventProperty.Strength += num;
                    Game.SceneMgr.GetRewardUi("quality", "力量" + tempStr, DeadReasultUi);
                    break;
                case "Agility":
                    Data.FileMgr.GameData.HeroData.EventProperty.Agility += num;
                    Game.SceneMgr.GetRewardUi("quality", "敏捷" + tempStr, DeadReasultUi);
                    break;
                case "Intellect":
                    Data.FileMgr.GameData.HeroData.EventProperty.Intellect += num;
                    Game.SceneMgr.GetRewardUi("quality", "智力" + tempStr, DeadReasultUi);
                    break;
                case "Luck":
                    Data.FileMgr.GameData.HeroData.EventProperty.Luck += num;
                    Game.SceneMgr.GetRewardUi("quality", "幸运" + tempStr, DeadReasultUi);
                    break;
                
                // All raises strength, agility and intellect by the same amount. Luck is not
                // included.
                case "All":
                    Data.FileMgr.GameData.HeroData.EventProperty.Strength += num;
                    Data.FileMgr.GameData.HeroData.EventProperty.Agility += num;
                    Data.FileMgr.GameData.HeroData.EventProperty.Intellect += num;
                    var tempStr2 = "力量" + tempStr + " 敏捷" + tempStr + " 智力" + tempStr;
                    Game.SceneMgr.GetRewardUi("quality", tempStr2, DeadReasultUi);
                    break;

                case "Mana_regeneration":
                    Data.FileMgr.GameData.HeroData.EventProperty.Mana_regeneration += num;
                    Game.SceneMgr.GetRewardUi("quality", "魔法回复速度" + tempStr, DeadReasultUi);
                    break;
                
                // Hpper adds num times max HP without flooring, so 0.3 with 200 max HP adds 60.
                // Without a player nothing is applied and no popup opens, so DeadReasultUi does
                // not run.
                case "Hpper":
                    var player = Game.RoleMgr.GetMe().Player;
                    if (player == null)
                        break;
                        var hp = player.GetMaxHp() * num;
                    Data.FileMgr.AddCurHp(hp);
                    Game.SceneMgr.GetRewardUi("quality", "生命值" + hp, DeadReasultUi);
                    break;
                
                // Adds (int)num copies of the equipment named by str. Names that resolve to null
                // are skipped, but the popup still opens with whatever was found.
                case "Weapon":
                    var weaponList = new List<EquipProperty>();
                    for (int i = 0; i < (int)num; i++)
                    {
                        var equip = Game.EquipMgr.GetEquipByName(str);
                        if(equip != null)
                        {
                            weaponList.Add(equip);
                            FileMgr.AddEquip(equip);
                        }
                    }
                    Game.SceneMgr.GetRewardUi("weapon",null, DeadReasultUi, null, null, weaponList);
                    break;
                case "Weapon_roll":
                    var rolledWeapons = DropMgr.GetWeaponList(str, (int)num);
                    // An empty roll opens no popup, so the end code is not acted on.
                    if (rolledWeapons.Count == 0)
                        break;
                    foreach (var weapon in rolledWeapons)
                    {
                        FileMgr.AddEquip(weapon);
                    }
                    Game.SceneMgr.GetRewardUi("weapon",null, DeadReasultUi, null, null, rolledWeapons);
                    break;
                
                case "Card":
                    var nowCardlist = new List<SkillData>();
                    for (int i = 0; i < (int)num; i++)
                    {
                        var cardData = JsonDataMgr.GetCardDataByName(str);
                        if (cardData != null)
                        {
                            var skillData = JsonDataMgr.GetSkillDataByName(cardData.Skill);
                            if (skillData != null)
                            {
                                nowCardlist.Add(skillData);
                                FileMgr.AddCard(skillData);
                            }
                        }
                    }
                    Game.SceneMgr.GetRewardUi("card",null, DeadReasultUi, null, nowCardlist);
                    break;
                case "Card_roll":
                    // Unlike Weapon_roll, this case opens the popup even when the roll is empty.
                    var rolledCards = DropMgr.GetCardList(str, (int)num,true);
                    foreach (var card in rolledCards)
                    {
                        FileMgr.AddCard(card);
                    }
                    Game.SceneMgr.GetRewardUi("card",null, DeadReasultUi, null, rolledCards);
                    break;
                
                // Picks a random group from the enemy list config, skipping "none" entries, and
                // writes it into _data.scene. It handles the end code at once, since no popup
                // opens, then starts the fight with the updated data. A missing config ends the
                // case with nothing applied.
                case "Battle":
                    var enemyListData = JsonDataMgr.GetEnemyListDataConfigByName(str);
                    if (enemyListData == null)
                        break;
                    var enemyList = new List<string>();
                    foreach (var item in enemyListData.Enemy_group)
                    {
                        if(!item.Value.Equals("none"))
                            enemyList.Add(item.Value);
                    }
                    var n = UnityEngine.Random.Range(0, enemyList.Count);
                    _data.scene = enemyList[n];
                    DeadReasultUi();
                    Game.SceneMgr.FightScene(_data,true);
                    break;
            }
        }
        private void DealResult(ChooseData data)
        {
            // The float Random.Range includes both ends, and the reward branch needs a roll below
            // Gailv. Gailv 0.3 gives a reward about 30% of the time, and Gailv 0 always punishes.
            var gailv = Random.Range(0f, 1f);
            if (gailv < data.Gailv)
            {
                // _endNum is set before OnReward because the popup's callback reads it.
                _endNum = data.Reward_end;
                OnReward(data.Reward_type, data.Reward_num, data.Reward_tip,data.reward);
            }
            else
            {
                _endNum = data.Punish_end;
                OnReward(data.Punish_type, data.Punish_num, data.Punish_tip,data.Punish);
            }
        }

        /// <summary>
        /// The close button leaves for the next level without applying any choice.
        /// </summary>
        private void Tuichu()
        {
            Game.SceneMgr.NextLevelScene();
        }
    }

}
