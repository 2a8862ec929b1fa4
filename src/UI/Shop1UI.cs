/*
 * Runs a shop screen with five card slots, five weapon slots and four medic slots, whose stock is
 * rolled from the shop config chosen by the scene's type. Awake binds the buttons and records the
 * instance that GetMe returns; Init must then be called to load the config and roll the stock.
 * ChooseCard keeps a single selection shared by all three panels. Each buy handler reads that
 * selection's SkillIndex id, for example "equip_2", to find the item in its panel's rolled list,
 * checks gold, and after confirmation charges and hides the slot. A refresh rerolls everything for
 * stamina, and leaving goes to the next level.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Data;
using Entity;
using UI.Result;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
	public class Shop1UI : MonoBehaviour
	{
		private SceneGameData _sceneGameData;

		private ShopData _data;

		public Transform cards;

		public Transform equips;

		public Transform medics;

		private List<SkillData> _cardsData;

		private List<EquipProperty> _equipsData;

		private List<MedicProperty> _medicDatas;

		private static Shop1UI _instance;

		public Transform selectCard;

		public static Shop1UI GetMe()
		{
			return _instance;
		}

		/// <summary>
		/// The cards, equips and medics fields are overwritten with the panels found under center,
		/// so any values set on the component are replaced. The sell buttons open separate sell
		/// screens and do not touch this shop's stock.
		/// </summary>
		private void Awake()
		{
			_instance = this;
			Transform center = transform.Find("center");
			center.Find("leave").GetComponent<Button>().onClick.AddListener(OnExit);
			Transform cardPanel = center.Find("card");
			cards = cardPanel;
			cardPanel.Find("buy").GetComponent<Button>().onClick.AddListener(OnCardBuy);
			cardPanel.Find("sell").GetComponent<Button>().onClick.AddListener(OnCardSell);
			Transform weaponPanel = center.Find("weapon");
			equips = weaponPanel;
			weaponPanel.Find("buy").GetComponent<Button>().onClick.AddListener(OnEquipBuy);
			weaponPanel.Find("sell").GetComponent<Button>().onClick.AddListener(OnEquipSell);
			Transform medicPanel = center.Find("medic");
			medics = medicPanel;
			medicPanel.Find("buy").GetComponent<Button>().onClick.AddListener(OnMedicBuy);
			center.Find("renew").GetComponent<Button>().onClick.AddListener(OnRefresh);
		}

		/// <summary>
		/// Requires Awake to have run, since UpdateUi uses the panel fields it sets. Every call
		/// rerolls all stock.
		/// </summary>
		public void Init(SceneGameData data)
		{
			_sceneGameData = data;
			_data = JsonDataMgr.GetShopConfigByName(data.type);
			UpdateUi();
			transform.Find("center").Find("renew").Find("tili").Find("Text").GetComponent<Text>().text = _data.Renew_cost.ToString();
		}

		public void UpdateGold()
		{
			transform.Find("center").Find("price").Find("Text").GetComponent<Text>().text = FileMgr.GetGoldStr();
		}

		private void UpdateUi()
		{
			UpdateGold();
			InitCards();
			InitEquips();
			InitMedics();
		}

		/// <summary>
		/// Does nothing unless the selection is a card; a selected weapon or medic fails the prefix
		/// test. The id's number indexes _cardsData, so "card_3" buys the fourth card. The price
		/// comes from the CardData linked to the skill, and a price equal to current gold is
		/// accepted. Gold is spent and the slot hidden only if AddCard reports success.
		/// </summary>
		private void OnCardBuy()
		{
			if (selectCard == null)
			{
				return;
			}
			string id = selectCard.GetComponent<SkillIndex>().id;
			if (id.IndexOf("card_", StringComparison.Ordinal) != -1)
			{
				int index = Convert.ToInt32(id.Replace("card_", ""));
				SkillData data = _cardsData[index];
				CardData cardDataBySkillName = JsonDataMgr.GetCardDataBySkillName(data.Number);
				if (cardDataBySkillName.price > FileMgr.GetGold())
				{
					Game.SceneMgr.MessageBox3Ui("金币不足!");
				}
				else
				{
					Game.SceneMgr.MessageBoxUi("购买卡牌:" + data.Des_name, delegate
					{
						if (FileMgr.AddCard(data))
						{
							Transform effect = selectCard.Find("Texiao");
							if (effect != null)
							{
								effect.gameObject.SetActive(false);
							}
							// AddGold takes a negative amount to charge, so a price of 40 becomes
							// -40.
							float price = -cardDataBySkillName.price;
							FileMgr.AddGold(ref price);
							// Hiding the slot, which is the skill's parent, keeps the card from
							// being bought twice before the next refresh; clearing selectCard
							// stops the buy buttons from acting on it.
							selectCard.parent.gameObject.SetActive(false);
							selectCard = null;
							UpdateGold();
							Scene.MainScene.GetMe().UpdateUi();
						}
					});
				}
			}
		}

		private void OnCardSell()
		{
			Game.SceneMgr.CardSellUi();
		}

		/// <summary>
		/// Follows the same flow as OnCardBuy, but the price is read from the EquipProperty itself
		/// and the index goes into _equipsData.
		/// </summary>
		private void OnEquipBuy()
		{
			if (selectCard == null)
			{
				return;
			}
			string id = selectCard.GetComponent<SkillIndex>().id;
			if (id.IndexOf("equip_", StringComparison.Ordinal) != -1)
			{
				int index = Convert.ToInt32(id.Replace("equip_", ""));
				EquipProperty data = _equipsData[index];
				if (data.price > FileMgr.GetGold())
				{
					Game.SceneMgr.MessageBox3Ui("金币不足!");
				}
				else
				{
					Game.SceneMgr.MessageBoxUi("购买装备:" + data.name, delegate
					{
						if (FileMgr.AddEquip(data))
						{
							Transform effect = selectCard.Find("Texiao");
							if (effect != null)
							{
								effect.gameObject.SetActive(false);
							}
							float price = -data.price;
							FileMgr.AddGold(ref price);
							selectCard.parent.gameObject.SetActive(false);
							selectCard = null;
							UpdateGold();
							Scene.MainScene.GetMe().UpdateUi();
						}
					});
				}
			}
		}

		private void OnEquipSell()
		{
			Game.SceneMgr.EquipSellUi();
		}

		private void OnMedicBuy()
		{
			if (selectCard == null)
			{
				return;
			}
			string id = selectCard.GetComponent<SkillIndex>().id;
			if (id.IndexOf("medic_", StringComparison.Ordinal) != -1)
			{
				int index = Convert.ToInt32(id.Replace("medic_", ""));
				MedicProperty data = _medicDatas[index];
				if (data.Price > FileMgr.GetGold())
				{
					Game.SceneMgr.MessageBox3Ui("金币不足!");
				}
				else
				{
					// Gold is charged before the medic is added, and the slot is hidden in the
					// same confirm callback.
					Game.SceneMgr.MessageBoxUi("购买药水:" + data.des, delegate
					{
						Transform effect = selectCard.Find("Texiao");
						if (effect != null)
						{
							effect.gameObject.SetActive(false);
						}
						float price = -data.Price;
						FileMgr.AddGold(ref price);
						FileMgr.AddMedic(data);
						selectCard.parent.gameObject.SetActive(false);
						selectCard = null;
						UpdateGold();
						Scene.MainScene.GetMe().UpdateUi();
					});
				}
			}
		}

		/// <summary>
		/// Leaving costs nothing and moves straight to the next level scene.
		/// </summary>
		private void OnExit()
		{
			Game.SceneMgr.NextLevelScene();
		}

		/// <summary>
		/// A refresh costs stamina, not gold. It re-rolls every panel and drops the current
		/// selection.
		/// </summary>
		private void OnRefresh()
		{
			// Stamina equal to the cost is enough: with 5 stamina and a cost of 5, the refresh
			// runs and leaves 0.
			if (_data.Renew_cost > FileMgr.GetTili())
			{
				Game.SceneMgr.MessageBox3Ui("体力不足!");
				return;
			}
			FileMgr.SetTili(FileMgr.GetTili() - _data.Renew_cost);
			if (selectCard != null)
			{
				// Passing the current selection to ChooseCard toggles it off, hiding its effect
				// and clearing selectCard, because the slots are about to show new stock.
				ChooseCard(selectCard);
			}
			UpdateUi();
		}

		private void InitCards()
		{
			// Five draws fill slots 1 to 5. UpdateCard indexes the list from 0 to 4, so it must
			// hold at least five entries, and a null entry hides its slot.
			_cardsData = Game.DropMgr.GetCardList(_data.Card_roll, 5, true);
			for (int i = 0; i < 5; i++)
			{
				UpdateCard(i);
			}
		}

		/// <summary>
		/// Choosing the selected item again deselects it, while choosing a different one first
		/// turns off the old item's "Texiao" effect. The effect child is optional, so items without
		/// it can still be selected.
		/// </summary>
		public void ChooseCard(Transform card)
		{
			bool active = true;
			if (selectCard == card)
			{
				active = false;
				selectCard = null;
			}
			else
			{
				if (selectCard != null)
				{
					Transform oldEffect = selectCard.Find("Texiao");
					if (oldEffect != null)
					{
						oldEffect.gameObject.SetActive(false);
					}
				}
				selectCard = card;
			}
			Transform effect = card.Find("Texiao");
			if (effect != null)
			{
				effect.gameObject.SetActive(active);
			}
		}

		private void UpdateCard(int num)
		{
			// Slots are children named "1" to "5", so list index 0 maps to slot "1".
			Transform slot = cards.Find((num + 1).ToString());
			Transform skill = slot.Find("skill");
			SkillData skillData = _cardsData[num];
			if (skillData == null)
			{
				skill.parent.gameObject.SetActive(false);
				return;
			}
			skill.parent.gameObject.SetActive(true);
			// SelectUI and SkillIndex are added together the first time, so checking for SelectUI
			// alone tells whether both exist; later rolls only rewrite the id.
			if (skill.GetComponent<SelectUI>() == null)
			{
				skill.gameObject.AddComponent<SelectUI>();
				skill.gameObject.AddComponent<SkillIndex>();
			}
			skill.GetComponent<SkillIndex>().id = "card_" + num;
			skill.GetComponent<Card1UI>().UpdateUi(new BackCard
			{
				SkillData = skillData
			});
			CardData cardDataBySkillName = JsonDataMgr.GetCardDataBySkillName(skillData.Number);
			// The card's price comes from its CardData, the same source OnCardBuy charges from.
			slot.Find("price").Find("Text").GetComponent<Text>().text = cardDataBySkillName.price.ToString();
		}

		private void InitEquips()
		{
			_equipsData = Game.DropMgr.GetWeaponList(_data.Weapon_roll, 5, 0);
			for (int i = 0; i < 5; i++)
			{
				UpdateEquip(i);
			}
		}

		private void UpdateEquip(int num)
		{
			Transform slot = equips.Find((num + 1).ToString());
			Transform weapon = slot.Find("weapon");
			EquipProperty equipProperty = _equipsData[num];
			if (equipProperty == null)
			{
				weapon.parent.gameObject.SetActive(false);
				return;
			}
			weapon.parent.gameObject.SetActive(true);
			if (weapon.GetComponent<SelectUI>() == null)
			{
				weapon.gameObject.AddComponent<SelectUI>();
				weapon.gameObject.AddComponent<SkillIndex>();
			}
			weapon.GetComponent<SkillIndex>().id = "equip_" + num;
			weapon.GetComponent<Weapon1UI>().UpdateUi(equipProperty);
			// InvariantCulture keeps the number format independent of the device locale.
			slot.Find("price").Find("Text").GetComponent<Text>().text = equipProperty.price.ToString(CultureInfo.InvariantCulture);
		}

		private void InitMedics()
		{
			// Medics have four slots, one fewer than cards and weapons, so this list must hold at
			// least four entries.
			_medicDatas = Game.DropMgr.GetMedicList(_data.Medic_roll, 4);
			for (int i = 0; i < 4; i++)
			{
				UpdateMedic(i);
			}
		}

		private void UpdateMedic(int num)
		{
			Transform slot = medics.Find((num + 1).ToString());
			Transform medicButton = slot.Find("medic button");
			MedicProperty medicProperty = _medicDatas[num];
			if (medicProperty == null)
			{
				medicButton.parent.gameObject.SetActive(false);
				return;
			}
			medicButton.parent.gameObject.SetActive(true);
			// A missing texture leaves the slot's previous image in place.
			Texture2D texture2D = Resources.Load("Image/" + medicProperty.pic) as Texture2D;
			if (texture2D != null)
			{
				Sprite sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), Vector2.zero);
				medicButton.Find("Image").GetComponent<Image>().sprite = sprite;
			}
			// MedicUI, SelectUI and SkillIndex are added together on first use, keyed on whether
			// MedicUI is present.
			if (medicButton.gameObject.GetComponent<MedicUI>() == null)
			{
				medicButton.gameObject.AddComponent<MedicUI>();
				medicButton.gameObject.AddComponent<SelectUI>();
				medicButton.gameObject.AddComponent<SkillIndex>();
			}
			medicButton.GetComponent<SkillIndex>().id = "medic_" + num;
			medicButton.GetComponent<MedicUI>().UpdateUi(medicProperty);
			slot.Find("price").Find("Text").GetComponent<Text>().text = medicProperty.Price.ToString(CultureInfo.InvariantCulture);
		}
	}
}
