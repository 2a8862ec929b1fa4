/*
 * Shows a paged grid of every card in the skill config, 12 per page, filtered by 18 tag toggles.
 * Start builds the toggles and then the card data. Each toggle change rewrites one flag in
 * _cardsType and refilters, which resets the view to page 1. A card passes when every selected tag
 * position it has is set to 1. A slot shows a lock unless the player's Cards map holds that card
 * with value 1, and paging wraps at both ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Data;
using Game;

namespace UI
{
    public class BookScene : MonoBehaviour 
    {
        public Button btn1;

        public Button btn2;

        public Button btn3;

        public Text tip;
        
        public Transform cards;
        
        public Transform types;


        /// <summary>
        /// One-based; UpdateCardsData resets it to 1 and pre/next wrap it within 1.._maxPage.
        /// </summary>
        private int _curPage = 1;
        
        private int _maxPage;

        /// <summary>
        /// Must not exceed the number of ToggleN children or card_tag entries, because UpdateToggle
        /// indexes both without a check.
        /// </summary>
        private readonly int _typesNum = 18;
        /// <summary>
        /// Matches the skill1 to skill12 slot children; any slot missing under cards is skipped.
        /// </summary>
        private readonly int _cardsNum = 12;
        
        private List<CardData> _cardsData;

        /// <summary>
        /// Index i holds 1 while the toggle named Toggle(i+1) is on.
        /// </summary>
        private List<int> _cardsType;

        void Awake()
        {
            _cardsData = new List<CardData>();
            
            // types and btn3 are found here, while btn1, btn2, tip and cards must already be
            // assigned in the Inspector.
            types = transform.Find("center").Find("card type");
            btn3 = transform.Find("center").Find("bg").Find("close").GetComponent<Button>();
            btn1.onClick.AddListener(pre);
            btn2.onClick.AddListener(next);
            btn3.onClick.AddListener(Tuichu);
            MusicMgr.GetMe().PlayMusicByName("scene",true);
        }

        private void Start()
        {
            // Order matters: InitToggles creates _cardsType, which UpdateCardsData reads.
            InitToggles();
            UpdateCardsData();
        }

        /// <summary>
        /// 更新卡牌数据
        /// </summary>
        public void UpdateCardsData()
        {
            tip.gameObject.SetActive(false);
            List<CardData> all = JsonDataMgr.SkillConfig.card_config;
            List<CardData> matched = new List<CardData>();
            List<int> selectTypes = new List<int>();
            for (int i = 0; i < _typesNum; i++)
            {
                if (_cardsType[i] == 1)
                {
                    selectTypes.Add(i);
                }
            }

            if (selectTypes.Count == 0)
            {
                // With no toggle on, the config list itself is used, with no copy or filter.
                _cardsData = all;
            }
            else
            {
                // A card matches when, for each selected index below its tag count, the tag at
                // that position is 1; higher indexes are ignored, so a card with 3 tags passes a
                // filter on index 5.
                foreach (var cardData in all)
                {
                    var dic = cardData.Tag;
                    List<string> keyList = new List<string>(dic.Keys);
                    bool valid = true;
                    foreach (int num in selectTypes)
                    {
                        if (num < dic.Count)
                        {
                            if (dic[keyList[num]] != 1)
                            {
                                valid = false;
                            }
                        }
                    }

                    if (valid)
                    {
                        matched.Add(cardData);
                    }
                }
                _cardsData = matched;
                if (matched.Count == 0)
                {
                    tip.gameObject.SetActive(true);
                }
            }
            // Pages round up with a minimum of 1: 25 cards give about 2.08, so 3 pages, and 0
            // cards still give 1 page.
            var per = (float)_cardsData.Count / _cardsNum;
            _maxPage = Mathf.Max(1, Mathf.CeilToInt(per));
            _curPage = 1;
            UpdateCards();
        }

        public void InitToggles()
        {
            _cardsType = new List<int>();
            for (int i = 0; i < _typesNum; i++)
            {
                UpdateToggle(i);
                _cardsType.Add(0);
            }
        }
        
        public void UpdateCards()
        {
            for (int i = 0; i < _cardsNum; i++)
            {
                UpdateCard(i);
            }
        }

        private void UpdateCard(int num)
        {
            Transform skill = this.cards.Find("skill" + (num+1));
            if (skill == null)
            {
                return;
            }
            skill.gameObject.SetActive(true);
            // Slot num on page p shows card (p-1)*12+num, so slot 0 on page 3 is card 24; slots
            // past the end are hidden.
            int index = (_curPage - 1) * _cardsNum + num;
            if (index >= _cardsData.Count)
            {
                skill.gameObject.SetActive(false);
                return;
            }

            SkillData skillData = JsonDataMgr.GetSkillDataByName(_cardsData[index].Skill);
            // When the skill is not found, the slot stays visible with its previous contents.
            if (skillData == null)
            {
                return;
            }
            skill.GetComponent<Card1UI>().UpdateUi(new BackCard
            {
                SkillData = skillData
            });
            var cards = FileMgr.GameData.PlayerData.Cards;
            // The card is unlocked only when it is in the Cards map with value 1; otherwise both
            // cd and lock are shown.
            if (cards.ContainsKey(skillData.Card) && cards[skillData.Card] == 1)
            {
                skill.Find("Button").Find("cd").gameObject.SetActive(false);
                skill.Find("Button").Find("lock").gameObject.SetActive(false);
            }
            else
            {
                skill.Find("Button").Find("cd").gameObject.SetActive(true);
                skill.Find("Button").Find("lock").gameObject.SetActive(true);
            }
            
        }
        
        public void UpdateToggle(int num)
        {
            var toggle1 = types.Find("Toggle" + (num + 1));
            var toggle1Component = toggle1.GetComponent<Toggle>();
            // isOn is reset before the listener is added, so the reset does not trigger
            // OnToggleClick.
            toggle1Component.isOn = false;
            // The closure captures this toggle, and OnToggleClick recovers the index from its
            // object name.
            toggle1Component.onValueChanged.AddListener((value) => { OnToggleClick(toggle1Component, value); });
            var tags = JsonDataMgr.SkillConfig.card_tag;
            Transform label = toggle1.Find("Label");
            if (label != null)
            {
                // Tag entry num labels toggle num+1.
                var tagData = tags[num];
                label.GetComponent<Text>().text = tagData.Des;
            }
        }
        
        public void OnToggleClick(Toggle toggle,bool value)
        {
            Debug.Log("toggle change " + toggle.gameObject.name + (value ? "On" : "Off"));
            // The index is parsed from the name, so Toggle7 gives 6; indexes outside _cardsType
            // are ignored.
            var num = Convert.ToInt32(toggle.gameObject.name.Replace("Toggle","")) - 1;
            if (num >= _cardsType.Count || num < 0)
            {
                return;
            }
            // true is stored as 1 and false as 0.
            _cardsType[num] = Convert.ToInt32(value);
            UpdateCardsData();
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void pre()
        {
            // Going back from page 1 wraps to the last page.
            _curPage -= 1;
            if (_curPage < 1)
            {
                _curPage = _maxPage;
            }
            UpdateCards();
        }
        
        /// <summary>
        /// 下一页
        /// </summary>
        public void next()
        {
            _curPage += 1;
            if (_curPage > _maxPage)
            {
                _curPage = 1;
            }
            UpdateCards();
        }

        public void Tuichu()
        {
            // Closes the view by destroying its own object rather than loading another scene.
            Destroy(gameObject);
        }

        void Update()
        {
            // On Android the back key, reported as Escape, closes the view.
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
