/*
 * Screen for spending gift points. Available points equal the player's Level minus the total cost
 * of the levels bought across gift1 to gift8. The add and remove buttons trade points for levels
 * in GameGiftData.gifts, and UpdateUi redraws the remaining points and each gift's reward, cost
 * and level. Gifts 7 and 8 show up to three slots, one per level bought, whose setting buttons
 * call SceneMgr with the slot index; the card and tag popups call UpdateUi back. Closing, by
 * button or the Android back key, updates ChoiceScene and destroys the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using Game;
using UnityEngine.UI;

namespace UI.Ready
{
    public class GiftUI : MonoBehaviour
    {
        public Transform panel;  //gift
        public Button exit;

        int _giftNum = 0;
        private static GiftUI _instance;

        public static GiftUI GetMe()
        {
            return _instance;
        }

        void InitGiftNum()
        {
            // For example, Level 10 with gift1 costing 2 at level 3, and every other gift at 0,
            // leaves 10 - 6 = 4 points. Each of gift1 to gift8 must exist in both the gift config
            // and the gifts dictionary.
            int have = FileMgr.GameData.PlayerData.Level;
            for (int i = 1; i <= 8; i++)
            {
                string giftNum = "gift" + i;
                GiftData giftData = JsonDataMgr.GetGiftDataByName(giftNum);
                int num = FileMgr.GameData.GameGiftData.gifts[giftNum];
                have -= giftData.Cost * num;
            }
            _giftNum = have;
        }


        void Awake()
        {
            // The close button is found by path, while `panel` must already be assigned in the
            // inspector.
            exit = transform.Find("center").Find("close").GetComponent<Button>();
            _instance = this;
            InitGiftNum();
            exit.onClick.AddListener(Tuichu);
            for (int i = 1; i <= 8; i++)
            {
                Transform trans;
                Transform btn_add;
                Transform btn_red;
                string giftNum = "gift" + i;
                Transform gift = panel.Find(giftNum);
                if (gift == null)
                {
                    continue;
                }

                btn_add = gift.Find("jia");
                if (btn_add != null)
                {
                    // Each lambda captures btn_add, which is declared inside the loop, so every
                    // button passes its own transform. click_add then reads the gift name from
                    // that button's parent.
                    btn_add.GetComponent<Button>().onClick.AddListener((() => { click_add(btn_add); }));
                }

                btn_red = gift.Find("jian");
                if (btn_red != null)
                {
                    btn_red.GetComponent<Button>().onClick.AddListener((() => { click_red(btn_red); }));
                }


                if (i == 7)
                {
                    for (int j = 1; j <= 3; j++)
                    {
                        string cardNum = "card" + j;
                        Transform card = gift.Find(cardNum);
                        if (card == null)
                        {
                            continue;
                        }

                        trans = card.Find("setting");
                        if (trans != null)
                        {
                            // mj is copied on each pass, so each slot's closure keeps its own
                            // index from 0 to 2.
                            int mj = j - 1;
                            trans.GetComponent<Button>().onClick.AddListener((() => { click_card(mj); }));
                        }
                    }
                }

                if (i == 8)
                {
                    for (int j = 1; j <= 3; j++)
                    {
                        string cardNum = "card" + j;
                        Transform card = gift.Find(cardNum);
                        if (card == null)
                        {
                            continue;
                        }

                        trans = card.Find("setting");
                        if (trans != null)
                        {
                            int mj = j - 1;
                            trans.GetComponent<Button>().onClick.AddListener((() => { click_type(mj); }));
                        }
                    }
                }


            }

            UpdateUi();

        }



        /// <summary>
        /// 更新显示信息
        /// </summary>
        public void UpdateUi()
        {
            {
                Transform left = panel.Find("left");
                if (left != null)
                {
                    left.GetComponent<Text>().text = "剩余点数：" + _giftNum;
                }
            }

            for (int i = 1; i <= 8; i++)
            {
                string giftNum = "gift" + i;
                Transform gift = panel.Find(giftNum);
                if (gift == null)
                {
                    continue;
                }
                GiftData giftData = JsonDataMgr.GetGiftDataByName(giftNum);
                int num = FileMgr.GameData.GameGiftData.gifts[giftNum];

                {
                    Transform title = gift.Find("num");
                    if (title != null)
                    {
                        // Shows the per-level Num times the levels bought, so Num 5 at level 3
                        // shows "+15".
                        title.GetComponent<Text>().text = "+"  + (giftData.Reward.Num * num);
                    }
                }


                {
                    Transform desc = gift.Find("cost");
                    if (desc != null)
                    {
                        desc.GetComponent<Text>().text = "消耗点数：" + giftData.Cost;
                    }
                }
                {
                    Transform level = gift.Find("level");
                    if (level != null)
                    {
                        level.GetComponent<Text>().text = "" + num + "/" + giftData.Maxlevel;
                    }
                }


                if (i == 7)
                {
                    for (int j = 1; j <= 3; j++)
                    {
                        string cardNum = "card" + j;
                        Transform card = gift.Find(cardNum);
                        if (card == null)
                        {
                            continue;
                        }
                        // Slot j is visible only when gift7 has at least j levels, so level 2
                        // shows card1 and card2.
                        bool flag = FileMgr.GameData.GameGiftData.gifts["gift7"] >= j;
                        card.gameObject.SetActive(flag);
                        Transform name = card.Find("card name");
                        if (name != null)
                        {
                            string str = "";
                            List<string> cards = FileMgr.GameData.GameGiftData.cards;
                            // A null entry shows as empty; otherwise the stored string is looked
                            // up as a skill name and replaced by its Des_name when found.
                            if (cards[j-1] != null)
                            {
                                str = cards[j - 1];
                            }

                            if (!str.Equals(""))
                            {
                                SkillData skillDataByName = JsonDataMgr.GetSkillDataByName(str);
                                if (skillDataByName != null)
                                {
                                    str = skillDataByName.Des_name;
                                }
                            }
                            name.GetComponent<Text>().text = str;
                        }


                    }
                }
                if (i == 8)
                {
                    for (int j = 1; j <= 3; j++)
                    {
                        string cardNum = "card" + j;
                        Transform card = gift.Find(cardNum);
                        if (card == null)
                        {
                            continue;
                        }
                        bool flag = FileMgr.GameData.GameGiftData.gifts["gift8"] >= j;
                        card.gameObject.SetActive(flag);
                        Transform name = card.Find("card name");
                        if (name != null)
                        {
                            string str = "";
                            // The tag id stored for slot j is shown as its description, and an
                            // unknown id shows as empty.
                            CardTagData cardData = JsonDataMgr.GetCardTagDataByName(FileMgr.GameData.GameGiftData.nocardtype[j - 1]);
                            if (cardData != null)
                            {
                                str = cardData.Des;
                            }
                            name.GetComponent<Text>().text = str;
                        }
                    }
                }
            }
        }


        void click_add(Transform btn)
        {
            // A level is added only when at least one point is left, the gift is below Maxlevel
            // and the points cover Cost; otherwise nothing changes.
            if (_giftNum < 1)
            {
                return;
            }
            string str = btn.parent.name;
            GiftData giftData = JsonDataMgr.GetGiftDataByName(str);
            if (FileMgr.GameData.GameGiftData.gifts[str] < giftData.Maxlevel)
            {
                if (_giftNum >= giftData.Cost)
                {
                    _giftNum -= giftData.Cost;
                    FileMgr.GameData.GameGiftData.gifts[str]++;
                    UpdateUi();

                }
            }
        }

        void click_red(Transform btn)
        {
            string str = btn.parent.name;
            GiftData giftData = JsonDataMgr.GetGiftDataByName(str);
            // Removing a level refunds its full cost, and a gift at level 0 is left unchanged.
            if (FileMgr.GameData.GameGiftData.gifts[str] > 0)
            {
            
                    _giftNum += giftData.Cost;
                    FileMgr.GameData.GameGiftData.gifts[str]--;
                    UpdateUi();

             
            }
        }

        void click_card(int index)
        {
            Game.SceneMgr.GiftCardUi(index);
        }


        void click_type(int index)
        {
            Game.SceneMgr.GiftTypeUi(index);
        }



        void Tuichu()
        {

            // ChoiceScene is updated before the object is destroyed.
            if (ChoiceScene.GetMe())
            {
                ChoiceScene.GetMe().UpdateGift();

            }

            Destroy(gameObject);
        }


        void Update()
        {
            // Escape is read only on Android, so other platforms ignore the key.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    Tuichu();
                }
            }

        }
    }
}
