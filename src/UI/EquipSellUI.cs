/*
 * Lets the player pick backpack equipment cards and sell them for gold. InitCards rebuilds one
 * card per backpack item and numbers it with SkillIndex. ChooseCard toggles cards in selectEquips
 * by that number and refreshes the highlights and the price total. OnSell asks for confirmation,
 * then removes the chosen items, credits gold and rebuilds the cards.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using Data;
using System.Collections.Generic;
using Entity;
using Scene;
using UI.Result;

namespace UI
{
    public class EquipSellUI : MonoBehaviour
    {
        private static EquipSellUI _instance;
        /// <summary>
        /// Keyed by SkillIndex.index, which is the card's position among the cards created by
        /// InitCards, not its backpack index.
        /// </summary>
        public Dictionary<int, Transform> selectEquips;
        public static EquipSellUI GetMe()
        {
            return _instance;
        }

        void Awake()
        {
            _instance = this;
            selectEquips = new Dictionary<int, Transform>();
            var cardTrans = transform.Find("center");
            var btn1 = cardTrans.Find("Button").GetComponent<Button>();
            btn1.onClick.AddListener(() =>
            {
                Destroy(gameObject);
            });
            var btn2 = cardTrans.Find("sell").GetComponent<Button>();
            btn2.onClick.AddListener(() => 
            {
                OnSell();
            });
            InitCards();
        }
        private void OnSell()
        {
            // Each item sells for price × cost_price. Two items priced 100 and 40 with a rate of
            // 0.5 give 70.
            float gold = 0;
            var equipList = new List<EquipProperty>();
            foreach (var item in selectEquips)
            {
                var equipUi = item.Value.GetComponent<Weapon1UI>();
                if(equipUi != null)
                {
                    gold += equipUi.equipProperty.price * CommonConfig.cost_price;
                    equipList.Add(equipUi.equipProperty);
                }
            }
            // The selection is cleared only when the sale is confirmed, so cancelling keeps it
            // with its highlights and price. equipList and gold are captured for the callback.
            Game.SceneMgr.MessageBoxUi("是否出售选中的卡牌装备?", delegate
            {
                selectEquips.Clear();
                FileMgr.AddGold(ref gold);
                FileMgr.RemoveEquip(equipList);
                InitCards();
                Shop1UI.GetMe().UpdateGold();
                MainScene.GetMe().UpdateUi();
            }); 
        }
        public void ChooseCard(Transform card)
        {
            var skillIndex = card.GetComponent<SkillIndex>();
            if(skillIndex == null)
            {
                return;
            }
            // Clicking a selected card again removes it, so selection toggles.
            if (selectEquips.ContainsKey(skillIndex.index))
            {
                selectEquips.Remove(skillIndex.index);
            }
            else
            {
                selectEquips.Add(skillIndex.index, card);
            }
            float price = 0f;
            var packBg = transform.Find("center").Find("weapon pack bg");
            var page = 0;
            // One page container is visited per child of the pack background, named "Image",
            // "Image (1)", "Image (2)" and so on. On every click all highlights are switched off,
            // only selected cards are lit again, and the total is rebuilt from scratch.
            foreach (Transform p in packBg)
            {
                foreach (Transform item in (page == 0 ? packBg.Find("Image") : packBg.Find("Image (" + page +")")))
                {
                    var image = item.Find("Texiao");
                    image.gameObject.SetActive(false);
                    foreach (var info in selectEquips)
                    {
                        var skillIndex2 = item.GetComponent<SkillIndex>();
                        if (info.Value.GetComponent<SkillIndex>().index == skillIndex2.index)
                        {
                            image.gameObject.SetActive(true);
                            price += info.Value.GetComponent<Weapon1UI>().equipProperty.price * CommonConfig.cost_price;
                        }
                    }
                }
                page++;
            }
            // The shown total is floored, so 69.8 displays as 69.
            transform.Find("center").Find("Price").GetComponent<Text>().text = Mathf.Floor(price) + "";
        }
        void InitCards()
        {
            var cardTrans = transform.Find("center").Find("weapon pack bg");
            // Resetting the label keeps it in step with the selection, which is cleared before
            // this call after a sale.
            transform.Find("center").Find("Price").GetComponent<Text>().text = "0";
            int page = 0;
            foreach (Transform p in cardTrans)
            {
                foreach (Transform item in (page == 0 ? cardTrans.Find("Image") : cardTrans.Find("Image (" + page + ")")))
                {
                    Destroy(item.gameObject);
                }
                page++;
            }
            var num = 0;
            foreach (var equip in FileMgr.GameData.BackpackData.equips)
            {
                // The card number picks its container, so card n goes under "Image (n)".
                var go = SceneMgr.EquipUI(num == 0 ? cardTrans.Find("Image") : cardTrans.Find("Image (" + num + ")"), equip);
                // A null card does not advance num, so the next item takes the same container and
                // the numbers stay without gaps.
                if (go == null)
                    continue;
                go.AddComponent<SelectUI>();
                go.AddComponent<SkillIndex>();
                go.GetComponent<SkillIndex>().index = num;
                num++;
            }
        }
    }
}
