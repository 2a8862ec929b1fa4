/*
 * Runs a pick-one card unlock panel built from a card list the caller supplies. It works like
 * ChooseCardUI: SelectUI clicks reach ChooseCard, which keeps at most one card selected and
 * toggles its Texiao highlight. Confirming unlocks the selected card through FileMgr; confirming
 * or closing destroys the panel and then invokes the callback given to InitCards.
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
    public class ChooseCardUnlockUI: MonoBehaviour
    {
        public Button btn1;
        public Button btn2;
        public Transform panel;
        private static ChooseCardUnlockUI _instance;
        public Transform selectCard;
        /// <summary>
        /// Callback set by InitCards and run when the panel closes by either button; if InitCards
        /// was never called it stays null, and the ?. call then does nothing.
        /// </summary>
        private System.Action _action;
        public static ChooseCardUnlockUI GetMe()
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
            
            // Sets the shared title label to this panel's own caption when it loads.
            center.Find("title").Find("Text").GetComponent<Text>().text = "解锁卡牌";
        }

        /// <summary>
        /// Single-select toggle: selecting a new card hides the previous card's highlight, and
        /// clicking the selected card again clears the selection.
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
        
        public void InitCards(List<SkillData> list, System.Action func)
        {
            this._action = func;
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
        
        private void Update()
        {
            Transform tr = this.panel.parent;
            Rect rect = tr.GetComponent<RectTransform>().rect;
            Vector3 vector = tr.localScale;
            btn2.transform.localPosition = new Vector3(rect.width * vector.x / 2 - 15, rect.height * vector.y / 2 - 15, 0);
        }
        
        public void Click_OK()
        {
            // Unlike ChooseCardUI, confirming without a selection still closes the panel and runs
            // the callback.
            if (this.selectCard != null)
            {
                FileMgr.UnlockCard(this.selectCard.GetComponent<Card1UI>().cardData);
            }

            OnBack();
        }

        public void Click_No()
        {
            OnBack();
        }

        void OnBack()
        {
            Destroy(this.gameObject);
            _action?.Invoke();
        }
    }
}
