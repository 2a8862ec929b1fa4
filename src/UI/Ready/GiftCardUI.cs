/*
 * Popup for picking one owned card to store in a gift card slot. UpdateUi(index) must be called
 * after creation: it registers the singleton, resets 18 tag toggles, adds SelectUI to the slots,
 * filters the cards and wires the buttons. Candidates are card_config entries marked owned in
 * player data, narrowed by rarity according to the slot index and then by every ticked tag, and
 * shown eight per page. ChooseCard keeps at most one slot highlighted. enter writes the chosen
 * card's Number into GameGiftData.cards[_index], refreshes GiftUI and destroys the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Data;
using Game;
using UI.Result;
using UI.Backpack;

namespace UI.Ready
{
    public class GiftCardUI : MonoBehaviour
    {

        public Button btn1;
        public Button btn2;

        public Button btn3;
        public Button btn;

        public Text tip;

        public Transform cards;
        public Transform types;

        int _curPage = 1;
        int _maxPage = 0;

        int _typesNum = 18;
        int _cardsNum = 8;

        List<CardData> _cardsData;

        List<int> _cardsType;

        private int _index;
        private static GiftCardUI _instance;

        public static GiftCardUI GetMe()
        {
            return _instance;
        }

        public Transform selectCard;
        /// <summary>
        /// Picking the selected card again deselects it; picking another card first hides the
        /// previous card's "Texiao" child. The clicked card's "Texiao" child is then shown or
        /// hidden according to isChoose.
        /// </summary>
        public void ChooseCard(Transform card)
        {
            bool isChoose = true;
            if (selectCard == card)
            {
                isChoose = false;
                selectCard = null;
            }
            else
            {
                if (selectCard != null)
                {
                    Transform texiao = selectCard.Find("Texiao");
                    if (texiao != null)
                    {
                        texiao.gameObject.SetActive(false);
                    }
                }

                selectCard = card;
            }

            {
                Transform texiao = card.Find("Texiao");
                if (texiao != null)
                {
                    texiao.gameObject.SetActive(isChoose);
                }
            }
        }

        public void UpdateUi(int  index)
        {
            _instance = this;
            _index = index;
            // InitToggles must run before UpdateCardsData, because the filter reads _cardsType,
            // which InitToggles creates.
            InitToggles();
            InitCards();
            UpdateCardsData();

            // btn and btn3 are found by path and replace any inspector values, while btn1 and btn2
            // must already be assigned.
            btn = transform.Find("center").Find("bg").Find("choose").GetComponent<Button>();
            btn3 = transform.Find("center").Find("bg").Find("close").GetComponent<Button>();

            btn.onClick.AddListener(enter);
            btn1.onClick.AddListener(pre);
            btn2.onClick.AddListener(next);
            btn3.onClick.AddListener(Tuichu);
        }


        public void UpdateCardsData()
        {
            tip.gameObject.SetActive(false);
            Dictionary<string, int> cards = FileMgr.GameData.PlayerData.Cards;
            List<CardData> owned = new List<CardData>();
            foreach (CardData cardData in JsonDataMgr.SkillConfig.card_config)
            {
                // A card counts as owned only when its Number maps to exactly 1 in the player's
                // Cards.
                if (cards.ContainsKey(cardData.Number) && cards[cardData.Number] == 1)
                {
                    // Slot index 0 allows rarity 1 only, index 1 allows rarities 1 and 2, and any
                    // other index allows every rarity.
                    if (_index == 0)
                    {
                        if (cardData.Rare == 1)
                        {
                            owned.Add(cardData);
                        }
                    }
                    else if (_index == 1)
                    {
                        if (cardData.Rare == 1 || cardData.Rare == 2)
                        {
                            owned.Add(cardData);
                        }
                    }
                    else
                    {
                        owned.Add(cardData);
                    }
                }
            }

            List<CardData> list = new List<CardData>();
            List<int> chooseTags = new List<int>();
            // Collects the positions of ticked toggles; ticking Toggle3 and Toggle5 gives
            // chooseTags [2, 4].
            for (int i = 0; i < _typesNum; i++)
            {
                if (_cardsType[i] == 1)
                {
                    chooseTags.Add(i);
                }
            }

            // With no toggle ticked, every owned card is listed and the tip stays hidden, even
            // when nothing is owned.
            if (chooseTags.Count == 0)
            {
                _cardsData = owned;
            }
            else
            {
                foreach (CardData cardData in owned)
                {
                    Dictionary<string, int> skillTag = cardData.Tag;
                    // Toggle i is matched to the i-th key of the card's Tag dictionary in its
                    // enumeration order. A card is kept only if each chosen position inside its
                    // tag count has value 1. Positions past the count are ignored, so they never
                    // exclude a card.
                    List<string> keys = new List<string>(skillTag.Keys);
                    bool have = true;
                    foreach (int i in chooseTags)
                    {
                        if (i < skillTag.Count && skillTag[keys[i]] != 1)
                        {
                            have = false;
                        }
                    }

                    if (have)
                    {
                        list.Add(cardData);
                    }
                }

                _cardsData = list;
                if (list.Count == 0)
                {
                    tip.gameObject.SetActive(true);
                }
            }

            {
                // For example, 17 cards / 8 = 2.125, which rounds up to 3 pages; 0 cards gives 0
                // pages. Every refilter returns to page 1.
                float num = _cardsData.Count * 1.0f / _cardsNum;
                _maxPage = Mathf.CeilToInt(num);
                _curPage = 1;
                UpdateCards();
            }
        }


        List<SkillData> GetCardList()
        {
            List<SkillData> list = new List<SkillData>();
           
            return list;
        }

        void InitCards()
        {
           
            // Slots are named skill1 to skill8, and the loop stops at the first missing one, so
            // later slots get no SelectUI.
            for (int i = 0; i < _cardsNum; i++)
            {
                Transform card = cards.Find("skill" + (i + 1));
                if (card == null)
                {
                    return;
                }

                card.gameObject.AddComponent<SelectUI>();
            }
        }


        public void InitToggles()
        {
            _cardsType = new List<int>();
            for (int i = 0; i < _typesNum; i++)
            {
                UpdateToggle(i);
              
                // Every tag starts unticked (0), matching UpdateToggle, which also turns each
                // Toggle off.
                _cardsType.Add(0);
            }
        }

        public void UpdateCards()
        {
            // The slots are about to show other cards, so a selection is dropped.
            if (selectCard != null)
            {
                // Passing the selected card back to ChooseCard is what deselects it and hides its
                // highlight.
                ChooseCard(selectCard);
            }
            for (int i = 0; i < _cardsNum; i++)
            {
                UpdateCard(i);
            }
        }

        void UpdateCard(int num)
        {
            Transform card = cards.Find("skill" + (num + 1));
            if (card == null)
            {
                return;
            }

            card.gameObject.SetActive(true);

            // On page 2, slot num 2 maps to index (2-1)*8 + 2 = 10; slots past the end of the list
            // are hidden.
            int index = ((_curPage - 1) * _cardsNum) + num;
            if (index >= _cardsData.Count)
            {
                card.gameObject.SetActive(false);
                return;
            }

            SkillData skillData = JsonDataMgr.GetSkillDataByName(_cardsData[index].Skill);
            if (skillData == null)
            {
                // If the card's Skill has no SkillData, the slot stays visible with whatever it
                // showed before.
                return;
            }
            card.GetComponent<Card1UI>().UpdateUi(new BackCard()
            {
                SkillData = skillData
            });
        }


        public void UpdateToggle(int num)
        {
            Transform toggleTf = types.Find("Toggle" + (num + 1));
            Toggle toggle = toggleTf.GetComponent<Toggle>();
            // isOn is reset before the listener is added, so this reset does not call
            // OnToggleClick.
            toggle.isOn = false;
            toggle.onValueChanged.AddListener((value =>
            {
                OnToggleClick(toggle, value);
            }));
            
            List<CardTagData> names = JsonDataMgr.SkillConfig.card_tag;
            {
                Transform name = toggleTf.Find("Label");
                if (name != null)
                {
                    // The label comes from the card_tag entry at the same index, so card_tag needs
                    // at least 18 entries.
                    name.GetComponent<Text>().text = names[num].Des;
                }
            }
        }


        public void OnToggleClick(Toggle toggle, bool value)
        {
            Debug.Log("toggle change " + toggle.gameObject.name + (value ? "On" : "Off"));
            // The index is parsed back from the object name, so "Toggle4" gives 3; the name must
            // be "Toggle" followed by a number.
            int index = Convert.ToInt32(toggle.gameObject.name.Replace("Toggle", "")) - 1;

            if (index >= _cardsType.Count || index < 0)
            {
                return;
            }

            // The flag is stored as 1 or 0, and the whole list is then refiltered from page 1.
            _cardsType[index] = Convert.ToInt32(value);
            UpdateCardsData();
        }

        public void pre()
        {
            // Going back from page 1 wraps to the last page; with zero pages it stays on 1.
            _curPage--;
            if (_curPage < 1)
            {
                _curPage = Mathf.Max(_maxPage, 1);
            }

            UpdateCards();
        }

        public void next()
        {
            // Going past the last page wraps to 1, and with zero pages every press lands on 1.
            _curPage++;
            if (_curPage > _maxPage)
            {
                _curPage = 1;
            }

            UpdateCards();
        }



       



        public void enter()
        {
            // The choice is saved only inside ChoiceScene and only when a card is selected; the
            // popup closes in every case.
            if (ChoiceScene.GetMe())
            {
                if (selectCard != null)
                {
                    Card1UI card1Ui = selectCard.GetComponent<Card1UI>();
                    FileMgr.GameData.GameGiftData.cards[_index] = card1Ui.cardData.Number;

                }

                if (GiftUI.GetMe())
                {
                    GiftUI.GetMe().UpdateUi();

                }
              
            }
            Tuichu();


        }


        public void Tuichu()
        {
            // After destruction, _instance still refers to this component, which Unity's bool
            // check then treats as false.
            Destroy(gameObject);
        }
    }
}
