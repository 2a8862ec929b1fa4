/*
 * Exercises the shop node: buying, refusals, selling, restocking, long-press detail popups and
 * leaving. Each test starts with OpenShop, and each buy or sell goes through a message1
 * confirmation whose queding button must be clicked before gold or the backpack changes. Expected
 * amounts come from JsonDataMgr prices and CommonConfig.cost_price, not fixed numbers, so retuned
 * data does not break the tests. Refusals are checked through Toasts, which collects every
 * message3 popup still open on the Canvas.
 */
using System;
using System.Linq;
using Data;
using Entity;
using Game;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        private const string Shop = "shop(Clone)/center/";
        private const string Ok = "message1 scene(Clone)/center/Image/queding";

        /// <summary>
        /// Starts a run with the given gold, moves the shop to the first map node and enters it.
        /// </summary>
        private void OpenShop(float gold = 50)
        {
            StartRun();
            // CurGameRoundData is null until a run starts (the setup tests assert this), so the
            // gold can only be set after StartRun.
            FileMgr.GameData.CurGameRoundData.Gold = gold;
            EnterNode("shop_1");
        }

        private static string Toasts()
        {
            // Reads every message3 clone under Canvas in child order and joins their texts with
            // "|", so a test can assert the whole sequence of toasts shown so far.
            return string.Join("|", Find("Canvas").transform.Cast<Transform>().Where(t => t.name == "message3 scene(Clone)")
                .Select(t => t.Find("center/Text").GetComponent<Text>().text));
        }

        [Fact]
        public void BuyingACardEquipmentAndAPotionTakesThePriceAndFillsTheBackpack()
        {
            OpenShop(500);
            var card = Find(Shop + "card/1/skill").GetComponent<Card1UI>().cardData;
            // The price comes from the card table looked up by Number, not from the shop label,
            // and is used to work out the gold expected after buying.
            float price = JsonDataMgr.GetCardDataBySkillName(card.Number).price;
            Click(Shop + "card/1/skill");
            Click(Shop + "card/buy");
            Assert.Equal("购买卡牌:" + card.Des_name, Find("message1 scene(Clone)/center/Image/Text").GetComponent<Text>().text);
            Click(Ok);
            Assert.Equal(500 - price, FileMgr.GetGold());
            Assert.Equal(card.Number, FileMgr.GameData.BackpackData.cards[card.Number].SkillData.Number);
            // A bought card's slot is removed from the shop.
            Assert.Null(Find(Shop + "card/1"));

            var equip = Find(Shop + "weapon/2/weapon").GetComponent<Weapon1UI>().equipProperty;
            Click(Shop + "weapon/2/weapon");
            Click(Shop + "weapon/buy");
            Click(Ok);
            Assert.Equal(500 - price - equip.price, FileMgr.GetGold());
            Assert.Contains(equip, FileMgr.GameData.BackpackData.equips);

            // Scans potion slots 1 to 4 for the first one with a Health effect; First throws if
            // none has it.
            var medic = Enumerable.Range(1, 4).Select(i => Find(Shop + "medic/" + i + "/medic button").GetComponent<MedicUI>())
                .First(m => m.data.Effect.ContainsKey("Health"));
            // Setting curHp to 1 lets the heal show; the expected value 1 + Floor(Health) means
            // the effect is rounded down before it is added.
            FileMgr.GameData.HeroData.CurChangeValue.curHp = 1;
            Click(Shop + "medic/" + medic.transform.parent.name + "/medic button");
            Click(Shop + "medic/buy");
            Click(Ok);
            Assert.Equal(500 - price - equip.price - medic.data.Price, FileMgr.GetGold());
            Assert.Equal(1 + Mathf.Floor(medic.data.Effect["Health"]), FileMgr.GameData.HeroData.CurChangeValue.curHp);
            // The shop's gold label must match GetGoldStr after every purchase.
            Assert.Equal(FileMgr.GetGoldStr(), Find(Shop + "price/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void TooLittleGoldAndAFullEquipmentBackpackAreRefused()
        {
            // With 0 gold no confirmation dialog opens; only a toast appears.
            OpenShop(0);
            Click(Shop + "card/1/skill");
            Click(Shop + "card/buy");
            Assert.Null(Find("message1 scene(Clone)"));
            Assert.Equal("金币不足!", Toasts());

            FileMgr.GameData.CurGameRoundData.Gold = 500;
            // Fills the equipment list to 16 with copies of a worn item. The weapon purchase then
            // passes confirmation but is refused with a second toast, leaving the gold at 500 and
            // the item in the shop.
            while (FileMgr.GameData.BackpackData.equips.Count < 16)
            {
                FileMgr.GameData.BackpackData.equips.Add(FileMgr.GameData.BackpackData.curEquips[0]);
            }
            Click(Shop + "weapon/1/weapon");
            Click(Shop + "weapon/buy");
            Click(Ok);
            Assert.Equal("金币不足!|装备栏已满", Toasts());
            Assert.Equal(500, FileMgr.GetGold());
            Assert.Equal(16, FileMgr.GameData.BackpackData.equips.Count);
            Assert.NotNull(Find(Shop + "weapon/1/weapon"));
        }

        [Fact]
        public void SellingCardsAndEquipmentAddsTheSellPriceAndRebuildsTheGrids()
        {
            OpenShop();
            var cards = FileMgr.GameData.BackpackData.cards;
            var number = cards.Keys.First();
            var count = cards.Count;
            // The sell value is price × cost_price. The label shows the floored value, while gold
            // rises by the unfloored amount: if price were 25 and cost_price 0.5, the label would
            // read 12 and gold would gain 12.5.
            float cardGold = JsonDataMgr.GetCardDataBySkillName(number).price * CommonConfig.cost_price;
            Click(Shop + "card/sell");
            Click("card sell(Clone)/center/card bg/Image (1)/skill(Clone)");
            Assert.Equal(Mathf.Floor(cardGold).ToString(), Find("card sell(Clone)/center/Price").GetComponent<Text>().text);
            Click("card sell(Clone)/center/sell");
            Click(Ok);
            Assert.Equal(50 + cardGold, FileMgr.GetGold());
            Assert.Equal(count - 1, cards.Count);
            // Counts the grid cells that still hold a card, proving the sell grid was rebuilt with
            // one card fewer.
            Assert.Equal(count - 1, Find("card sell(Clone)/center/card bg").transform.Cast<Transform>().Count(t => t.childCount > 0));
            Click("card sell(Clone)/center/close");

            var equip = Find(Shop + "weapon/1/weapon").GetComponent<Weapon1UI>().equipProperty;
            // Puts the shop's own weapon into the backpack so there is something to sell; the
            // later Assert.Empty shows it was the only spare equipment.
            FileMgr.AddEquip(equip);
            Click(Shop + "weapon/sell");
            Click("weapon sell(Clone)/center/weapon pack bg/Image/weapon(Clone)");
            Assert.Equal(Mathf.Floor(equip.price * CommonConfig.cost_price).ToString(), Find("weapon sell(Clone)/center/Price").GetComponent<Text>().text);
            Click("weapon sell(Clone)/center/sell");
            Click(Ok);
            Assert.Equal(50 + cardGold + equip.price * CommonConfig.cost_price, FileMgr.GetGold());
            Assert.Empty(FileMgr.GameData.BackpackData.equips);
            Assert.Null(Find("weapon sell(Clone)/center/weapon pack bg/Image/weapon(Clone)"));
            Assert.Equal(FileMgr.GetGoldStr(), Find(Shop + "price/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void RefreshCostsStaminaAndRollsNewGoods()
        {
            OpenShop();
            var tili = FileMgr.GetTili();
            var equip = Find(Shop + "weapon/1/weapon").GetComponent<Weapon1UI>().equipProperty;
            // A restock costs one stamina point, and NotSame checks that the slot now holds a
            // different equipment instance.
            Click(Shop + "renew");
            Assert.Equal(tili - 1, FileMgr.GetTili());
            Assert.NotSame(equip, Find(Shop + "weapon/1/weapon").GetComponent<Weapon1UI>().equipProperty);

            // With stamina at 0, a restock is refused with a toast.
            FileMgr.SetTili(0);
            Click(Shop + "renew");
            Assert.Equal("体力不足!", Toasts());
        }

        [Fact]
        public void LongPressShowsPotionAndEquipmentDetailsComparedWithTheWornOnes()
        {
            OpenShop();
            var medic = Find(Shop + "medic/1/medic button");
            Engine.PointerDown(medic, Vector2.zero);
            Host.Wait(0.3f);
            Assert.Equal(medic.GetComponent<MedicUI>().data.des, Find("medic des(Clone)/medic/medic des/name").GetComponent<Text>().text);
            Engine.PointerUp(medic, Vector2.zero);
            Engine.Frame(Host.Dt);
            Assert.Null(Find("medic des(Clone)"));

            var weapon = Find(Shop + "weapon/1/weapon");
            var equip = weapon.GetComponent<Weapon1UI>().equipProperty;
            Engine.PointerDown(weapon, Vector2.zero);
            Host.Wait(0.3f);
            // Every line but the last must carry the equipped marker, so the last one is the shop
            // item with its floored sell price. More than one line means at least one item is
            // being worn.
            var list = Find("weapon compare(Clone)/list").transform.Cast<Transform>().Select(t => t.GetComponent<UI.WeaponDesUI>().text.text).ToList();
            Assert.True(list.Count > 1);
            Assert.All(list.Take(list.Count - 1), t => Assert.EndsWith("(已装备)</color>", t));
            Assert.DoesNotContain("(已装备)", list.Last());
            Assert.Contains(Mathf.Floor(equip.price * CommonConfig.cost_price) + "</color>", list.Last());
            Engine.PointerUp(weapon, Vector2.zero);
            Engine.Frame(Host.Dt);
            Assert.Null(Find("weapon compare(Clone)"));
        }

        [Fact]
        public void LeavingUsesUpTheNodeAndBringsTheMapBack()
        {
            OpenShop();
            var count = FileMgr.GameData.SceneData.scenes.Count;
            // Leaving closes the shop, brings the main scene back and removes exactly one node
            // from the map, and no shop_1 node remains.
            Click(Shop + "leave");
            Assert.Null(Find("shop(Clone)"));
            Assert.True(Scene.MainScene.GetMe() != null);
            Assert.Equal(count - 1, FileMgr.GameData.SceneData.scenes.Count);
            Assert.DoesNotContain(FileMgr.GameData.SceneData.scenes, s => s.type == "shop_1");
        }
    }
}
