/*
 * Lets the player pick backpack cards, see their total sale value and sell them for gold. Awake
 * stores the instance for GetMe, wires the close and sell buttons, and builds the grid, where each
 * card gets a SkillIndex that serves as its key in selectEquips. ChooseCard toggles a card and
 * recomputes the highlights and price. OnSell asks for confirmation, then updates the save,
 * rebuilds the grid and refreshes the shop and main scene.
 */
using System.Collections.Generic;
using Data;
using Game;
using UI.Result;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class CardSellUI : MonoBehaviour
    {
        private static CardSellUI _instance;
        /// <summary>
        /// Selected card objects keyed by their SkillIndex value; each key appears at most once.
        /// </summary>
        public Dictionary<int, Transform> selectEquips;

        public static CardSellUI GetMe()
        {
            return _instance;
        }

        private void Awake()
        {
            _instance = this;
            selectEquips = new Dictionary<int, Transform>();
            var center = transform.Find("center");
            center.Find("close").GetComponent<Button>().onClick.AddListener(() => Destroy(gameObject));
            center.Find("sell").GetComponent<Button>().onClick.AddListener(OnSell);
            InitCards();
        }

        private void OnSell()
        {
            // The price is summed when the sell button is pressed and captured by the confirmation
            // callback, so the gold added matches the selection at that moment.
            float gold = 0;
            var list = new List<SkillData>();
            foreach (var t in selectEquips)
            {
                var card = t.Value.GetComponent<Card1UI>();
                if (card != null)
                {
                    var data = JsonDataMgr.GetCardDataBySkillName(card.cardData.Number);
                    gold += data.price * CommonConfig.cost_price;
                    list.Add(card.cardData);
                }
            }
            // The selection is cleared only when the sale is confirmed, so cancelling keeps it
            // with its highlights and total.
            SceneMgr.MessageBoxUi("是否出售选中的卡牌?", () =>
            {
                selectEquips.Clear();
                FileMgr.AddGold(ref gold);
                FileMgr.RemoveCard(list);
                // Rebuilding after the removal drops the destroyed selection, and the price label
                // resets to 0 there.
                InitCards();
                Shop1UI.GetMe().UpdateGold();
                Scene.MainScene.GetMe().UpdateUi();
            });

        }

        public void ChooseCard(Transform card)
        {
            var index = card.GetComponent<SkillIndex>();
            if (index == null)
            {
                return;
            }
            // Choosing a selected card again deselects it.
            if (selectEquips.ContainsKey(index.index))
            {
                selectEquips.Remove(index.index);
            }
            else
            {
                selectEquips.Add(index.index, card);
            }
            // Every slot is rescanned: each card's highlight is turned off, then lit again, and
            // its price is added once per matching selected entry. Example: two selected cards
            // priced 10 with cost_price 0.5 show 10.
            float price = 0;
            var center = transform.Find("center").Find("card bg");
            var n = 1;
            // One slot named Image (n), with n counting from 1, is visited per child of card bg.
            foreach (Transform p in center)
            {
                foreach (Transform t in center.Find("Image (" + (n++) + ")"))
                {
                    var tex = t.Find("Texiao");
                    tex.gameObject.SetActive(false);
                    foreach (var txt in selectEquips)
                    {
                        var index1 = t.GetComponent<SkillIndex>();
                        if (txt.Value.GetComponent<SkillIndex>().index == index1.index)
                        {
                            tex.gameObject.SetActive(true);
                            price += JsonDataMgr.GetCardDataBySkillName(txt.Value.GetComponent<Card1UI>().cardData.Number)
                                         .price * CommonConfig.cost_price;
                        }
                    }
                }
            }
            transform.Find("center").Find("Price").GetComponent<Text>().text = Mathf.Floor(price) + "";
        }

        private void InitCards()
        {
            var center = transform.Find("center").Find("card bg");
            transform.Find("center").Find("Price").GetComponent<Text>().text = "0";
            var n = 1;
            foreach (Transform p in center)
            {
                foreach (Transform t in center.Find("Image (" + (n++) + ")"))
                {
                    Destroy(t.gameObject);
                }
            }
            var i = 1;
            // Cards fill the slots in backpack order. A null result from SceneMgr.CardUI skips
            // that card but still uses up its slot number.
            foreach (var(_, value) in FileMgr.GameData.BackpackData.cards)
            {
                var obj = SceneMgr.CardUI(center.Find("Image (" + (i++) + ")"), value);
                if (obj == null)
                {
                    continue;
                }
                obj.AddComponent<SelectUI>();
                obj.AddComponent<SkillIndex>();
                obj.GetComponent<SkillIndex>().index = i;
            }
        }
    }
}
