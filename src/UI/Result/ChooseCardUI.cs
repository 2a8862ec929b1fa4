/*
 * Runs a pick-one card reward panel. Init rolls drop cards for a monster group and builds them
 * under the panel, each with a SelectUI that routes clicks back to ChooseCard. ChooseCard keeps at
 * most one card selected and toggles its Texiao highlight. Confirming adds the selected card
 * through FileMgr; confirming or closing destroys the panel and calls FightScene.OnWeaponUI.
 */
using System.Collections.Generic;
using Data;
using Game;
using Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.Result
{
    public class ChooseCardUI: MonoBehaviour
    {
        public Button btn1;
        public Button btn2;
        public Transform panel;
        public Transform selectCard;
        private static ChooseCardUI _instance;

        public static ChooseCardUI GetMe()
        {
            return _instance;
        }
        
        
        void Awake()
        {
            _instance = this;
            Transform center = this.transform.Find("center").Find("Image");
            this.btn1 = center.Find("queding").GetComponent<Button>();
            this.btn2 = center.Find("close").GetComponent<Button>();
            this.panel =  center.Find("skill card").Find("bg");

            this.btn1.onClick.AddListener(Click_OK);
            this.btn2.onClick.AddListener(Click_No);
        }

        /// <summary>
        /// Single-select toggle: clicking card A selects it, clicking B turns off A's highlight and
        /// selects B, and clicking B again clears the selection and hides B's highlight.
        /// </summary>
        public void ChooseCard(Transform card)
        {
            bool flag = true;
            if (this.selectCard == card)
            {
                flag = false;
                this.selectCard = null;
            }
            else
            {
                if (this.selectCard != null)
                {
                    Transform tra = this.selectCard.Find("Texiao");
                    if (tra != null)
                    {
                        tra.gameObject.SetActive(false);
                    }
                }
                this.selectCard = card;
                
            }
            
            Transform tra2 = card.Find("Texiao");
            if (tra2 != null)
            {
                tra2.gameObject.SetActive(flag);
            }
        }

        public void Init(MonsterGroupData monsterGroupData)
        {
            // The drop count is the group's Card_num plus the bonus from GetCardCountEx, so 3 plus
            // 1 gives four cards.
            int add = FileMgr.GetCardCountEx();
            List<SkillData> list =  DropMgr.GetFightDropCardList(monsterGroupData.Card_roll, monsterGroupData.Card_num+add);
            InitCards(list);
        }
        
        private void InitCards(List<SkillData> list)
        {
            foreach (var v in list)
            {
                GameObject go = SceneMgr.CardUI(panel, new BackCard()
                {
                    SkillData = v
                });
                if (go == null)
                    continue;
                go.AddComponent<SelectUI>();
            }
        }

        /// <summary>
        /// Pins the close button near the top-right of the panel's parent every frame at half the
        /// scaled size minus 15, so a width of 800 at scale 0.5 gives x = 185.
        /// </summary>
        private void Update()
        {
            Transform tr = this.panel.parent;
            Rect rect = tr.GetComponent<RectTransform>().rect;
            Vector3 vector = tr.localScale;
            btn2.transform.localPosition = new Vector3(rect.width * vector.x / 2 - 15, rect.height * vector.y / 2 - 15, 0);
        }
        
        public void Click_OK()
        {
            // Confirming with nothing selected does nothing and leaves the panel open.
            if (this.selectCard == null)
            {
                return;
            }
            
            Card1UI card1UI = this.selectCard.GetComponent<Card1UI>();
            if (card1UI != null)
            {
                FileMgr.AddCard(card1UI.cardData);
            }
            
            OnBack();
        }

        public void Click_No()
        {
            OnBack();
        }

        void OnBack()
        {
            // Destroy takes effect at the end of the frame, so the FightScene call below still
            // runs.
            Destroy(this.gameObject);
            FightScene.GetMe().OnWeaponUI();
        }
    }
}
