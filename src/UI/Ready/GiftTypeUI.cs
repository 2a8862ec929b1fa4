/*
 * Popup for choosing a card tag to store in one excluded-tag slot of the gift data.
 * UpdateUi(index) registers the singleton, builds the available tag entries and wires the choose
 * and close buttons, both to enter. A tag is offered only if it shares neither Tag nor Group with
 * any tag already stored in nocardtype. ChooseTag keeps at most one entry highlighted through its
 * "texiao" child. enter writes the selected entry's Tag into nocardtype[_index], refreshes GiftUI
 * and destroys the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;
using Game;
using UI.Result;

namespace UI.Ready
{
    public class GiftTypeUI : MonoBehaviour
    {
        public Transform types;

 
        private int _index;
        private static GiftTypeUI _instance;

        public static GiftTypeUI GetMe()
        {
            return _instance;
        }

        public Transform selectCard;
        public void ChooseTag(Transform card)
        {
            // Picking the selected entry again deselects it; picking another entry first hides the
            // previous entry's "texiao" child.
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
                    Transform texiao = selectCard.Find("texiao");
                    if (texiao != null)
                    {
                        texiao.gameObject.SetActive(false);
                    }
                }

                selectCard = card;
            }

            {
                Transform texiao = card.Find("texiao");
                if (texiao != null)
                {
                    texiao.gameObject.SetActive(isChoose);
                }
            }
        }

        public void UpdateUi(int index)
        {
            _instance = this;
            _index = index;
            InitToggles();

            Button btn = transform.Find("center").Find("bg").Find("choose").GetComponent<Button>();
            Button btn3 = transform.Find("center").Find("bg").Find("close").GetComponent<Button>();

            btn.onClick.AddListener(enter);
            // Close is wired to enter as well, so closing still saves any selection already made.
            btn3.onClick.AddListener(enter);
        }


        public void InitToggles()
        {
            if (ChoiceScene.GetMe())
            {
                List<int> nocardtype = FileMgr.GameData.GameGiftData.nocardtype;
                List<CardTagData> tags = new List<CardTagData>();
                foreach (CardTagData tagData in JsonDataMgr.SkillConfig.card_tag)
                {

                    bool flag = true;
                    // Stored values are looked up as tag ids, and ids without CardTagData are
                    // skipped. A tag matching any stored one by Tag or by Group is left out,
                    // including the tag currently in this same slot.
                    foreach (int i in nocardtype)
                    {
                        CardTagData cardData = JsonDataMgr.GetCardTagDataByName(i);
                        if (cardData == null)
                        {
                            continue;
                        }
                        if (tagData.Tag == cardData.Tag || tagData.Group == cardData.Group)
                        {
                            flag = false;
                            break;
                        }
                    }

                    if (flag)
                    {
                        tags.Add(tagData);
                    }
                }

                foreach (CardTagData tagData in tags)
                {
                    // Each remaining tag gets an entry built under `types`; this happens only
                    // while ChoiceScene exists.
                    SceneMgr.CardTagUi(types, tagData);
                }
            }
        }

   

        public void enter()
        {
            if (ChoiceScene.GetMe())
            {
                if (selectCard != null)
                {
                    CardTagUI card1Ui = selectCard.GetComponent<CardTagUI>();
                    FileMgr.GameData.GameGiftData.nocardtype[_index] = card1Ui.cardTagData.Tag;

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
            Destroy(gameObject);
        }
    }
}
