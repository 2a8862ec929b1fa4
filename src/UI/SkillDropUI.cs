/*
 * Shows a dialog listing up to seven of the backpack's current skills as cards, so the player can
 * pick one to discard. Awake registers the instance and wires the confirm and close buttons, and
 * UpdateUi builds the cards. ChooseCard keeps a single highlighted selection. Confirming clears
 * that skill's slot, calls PraySceneUI's Cost and destroys the dialog. Update keeps the close
 * button pinned to the card panel's corner.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class SkillDropUI : MonoBehaviour
    {
        private Data.SceneGameData _sceneGameData;

        /// <summary>
        /// Set in Awake, so GetMe returns the most recently awakened dialog, or null before any has
        /// awoken.
        /// </summary>
        private static SkillDropUI _instance;

        public Transform selectCard;

        public Button btn2;
        public Transform panel;

        public static SkillDropUI GetMe()
        {
            return _instance;
        }

        void Awake()
        {
            _instance = this;
            Button btn = transform.Find("center").Find("Button").GetComponent<Button>();
            btn2 = transform.Find("center").Find("close").GetComponent<Button>();
            btn.onClick.AddListener(OnEnter);
            btn2.onClick.AddListener(onClose);
            panel = transform.Find("center").Find("Card");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="data"></param>
        public void UpdateUi(Data.SceneGameData data)
        {
            _sceneGameData = data;
            
            //放卡片技能
            Transform parentNode=transform.Find("center").Find("Card").Find("Image");
            var skills = Data.FileMgr.GameData.BackpackData.curSkills;
            var index = 0;
            foreach (var skill in skills)
            {
                // The comparison uses the value before the increment. The first skill compares 0
                // and the eighth compares 7 and returns, so at most seven are shown. The stored
                // index is the incremented value, which makes it 1-based.
                if (index++ == 7)
                {
                    return;
                }
                // Null slots still use up an index, so each card's index stays equal to its list
                // position plus one.
                if (skill != null)
                {
                    // CardUI can return null, and then that skill gets no selection or index
                    // components.
                    GameObject node=SceneMgr.CardUI(parentNode,new Data.BackCard(){SkillData=skill});
                    if (node != null)
                    {
                        node.AddComponent<UI.Result.SelectUI>();
                        node.AddComponent<UI.Result.SkillIndex>();
                        node.GetComponent<UI.Result.SkillIndex>().index=index;
                    }
                }
                
            }
        }
        /// <summary>
        /// 选中卡片技能
        /// </summary>
        /// <param name="card"></param>
        public void ChooseCard(Transform card)
        {
            // Clicking the selected card again clears the selection. Clicking a different card
            // hides the previous card's Texiao and selects the new one.
            var isSelect = true;
            //如果再次点同样的，发光消失
            if (selectCard == card)
            {
                isSelect = false;
                selectCard = null;
            }
            else
            {
                //处理上一张
                if (selectCard != null)
                {
                    var effect = selectCard.Find("Texiao");
                    if (effect != null)
                    {
                        effect.gameObject.SetActive(false);
                    }
                }
                //设置当前的
                selectCard = card;
            }
            var effect2 = card.Find("Texiao");
            if (effect2 != null)
            {
                effect2.gameObject.SetActive(isSelect);
            }
        }


        /// <summary>
        /// 按下确定按钮,移除选中的卡片技能并关闭
        /// </summary>
        private void OnEnter()
        {
            if (selectCard != null)
            {
                // Converts the 1-based index back to the list position. RemoveAt followed by
                // Insert of null empties that slot without shifting the others. An index of 3
                // nulls position 2.
                var index =selectCard.GetComponent<UI.Result.SkillIndex>().index-1;
                Data.FileMgr.GameData.BackpackData.curSkills.RemoveAt(index);
                Data.FileMgr.GameData.BackpackData.curSkills.Insert(index,null);
                // Cost runs only when a card was actually removed. The dialog closes in both
                // cases.
                PraySceneUI.GetMe().Cost();
            }

            onClose();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        void onClose()
        {
            Destroy(gameObject);
        }

        // Update is called once per frame
        void Update()
        {
            // Each frame, places the close button 15 units in from the top-right of the panel's
            // rect. A 600×400 rect gives (285, 185, 0).
            Rect rt = panel.GetComponent<RectTransform>().rect;
            btn2.transform.localPosition = new Vector3(rt.width / 2-15, rt.height / 2-15, 0);
        }
    }
}
