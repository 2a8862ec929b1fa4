/*
 * Shows one map node of the main scene as a clickable panel and acts on it when the player enters
 * it. UpdateUi stores the node's index and SceneGameData, fills in the icon, text and stamina
 * cost, then calls GetEventByType. GetEventByType picks a SceneType from a prefix in the data's
 * type string and, for fight nodes, shows the enemy portrait and level. OnEnter is wired in Awake
 * to both the enter button and the panel itself; it spends the stamina cost and dispatches on that
 * SceneType to a fight, a sub-screen or a local handler. OnFish, OnPost and OnGrave grant their
 * rewards directly, and OnClose asks for confirmation before the main scene removes the panel.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
	public class SceneUI : MonoBehaviour
	{
		public Image icon;

		public Text des;

		public Button enter;

		public Button close;

		private int _index;

		private SceneType _type;

		private SceneGameData _sceneGameData;

		public Text levelUi;

		/// <summary>
		/// Only icon, close and levelUi are looked up by child path here, so enter and des must
		/// already be assigned on the component, since enter is used below. The panel's own Button
		/// also calls OnEnter, so a click anywhere on it enters the node. The change button is
		/// bound to the main scene's AdBoss, so MainScene.GetMe() must return an instance when this
		/// awakens.
		/// </summary>
		private void Awake()
		{
			icon = transform.Find("bg").Find("Image").Find("Image")
				.GetComponent<Image>();
			close = transform.Find("close").GetComponent<Button>();
			enter.onClick.AddListener(OnEnter);
			close.onClick.AddListener(OnClose);
			transform.GetComponent<Button>().onClick.AddListener(OnEnter);
			levelUi = transform.Find("rolebg").Find("level").Find("Text")
				.GetComponent<Text>();
			transform.Find("change").GetComponent<Button>().onClick.AddListener(Scene.MainScene.GetMe().AdBoss);
		}

		public void UpdateUi(int id, SceneGameData scene)
		{
			_index = id;
			_sceneGameData = scene;
			// A missing texture leaves the previous sprite in place instead of clearing it.
			Texture2D texture2D = Resources.Load("Image/" + scene.icon) as Texture2D;
			if (texture2D != null)
			{
				Sprite sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), Vector2.zero);
				icon.sprite = sprite;
			}
			des.text = scene.des;
			// The cost shown here is the same amount OnEnter later subtracts from stamina.
			enter.transform.Find("tili").GetComponent<Text>().text = "x" + _sceneGameData.cost;
			enter.transform.Find("Text").GetComponent<Text>().text = _sceneGameData.Button_text;
			// Must run after _sceneGameData is set above, because GetEventByType reads the type
			// from that field while taking the icon and monster level from its argument.
			GetEventByType(scene);
			// This only hides the close button; nothing in this class shows it again, and OnClose
			// separately ignores clicks when canClose is 0.
			if (_sceneGameData.canClose == 0)
			{
				close.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Resets the portrait area and both tags first, so a panel refilled with a non-fight node
		/// does not keep an earlier fight's look. Branches test with IndexOf, so a prefix may
		/// appear anywhere in the type and the first matching branch wins. The "fr" test therefore
		/// takes any type containing those letters that no earlier branch matched. If nothing
		/// matches, _type keeps whatever value it had before.
		/// </summary>
		public void GetEventByType(SceneGameData scene)
		{
			Transform roleBg = transform.Find("rolebg");
			roleBg.gameObject.SetActive(false);
			Image roleImage = roleBg.Find("Image").Find("Image").GetComponent<Image>();
			Transform eliteTag = roleBg.Find("tag1");
			Transform bossTag = roleBg.Find("tag2");
			eliteTag.gameObject.SetActive(false);
			bossTag.gameObject.SetActive(false);
			string type = _sceneGameData.type;
			// Each difficulty step above 1 adds one level: difficulty 3 gives a bonus of 2, and
			// difficulty 0 or 1 gives 0. For a level-5 player on difficulty 3 the base is 7, so
			// common, elite and boss nodes show 7, 8 and 9 when the data gives no level.
			int difficultyBonus = ((FileMgr.GameData.PlayerData.difficulty > 1) ? (FileMgr.GameData.PlayerData.difficulty - 1) : 0);
			int baseLevel = Game.RoleMgr.GetMe().Player.Config.level + difficultyBonus;
			if (type.IndexOf("common_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.common;
				roleBg.gameObject.SetActive(true);
				Texture2D texture = Resources.Load("Image/" + scene.icon) as Texture2D;
				if (texture != null)
				{
					Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
					roleImage.sprite = sprite;
				}
				// Fight nodes swap the plain icon background for the portrait panel.
				transform.Find("bg").gameObject.SetActive(false);
				// A monsterLevel of 0 means unset; it is filled in on the scene object from the
				// player's level at the time of this call.
				if (scene.monsterLevel == 0)
				{
					scene.monsterLevel = baseLevel;
				}
				levelUi.text = "" + scene.monsterLevel + "";
			}
			else if (type.IndexOf("elite_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.elite;
				roleBg.gameObject.SetActive(true);
				Texture2D texture = Resources.Load("Image/" + scene.icon) as Texture2D;
				if (texture != null)
				{
					Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
					roleImage.sprite = sprite;
				}
				eliteTag.gameObject.SetActive(true);
				transform.Find("bg").gameObject.SetActive(false);
				if (scene.monsterLevel == 0)
				{
					scene.monsterLevel = baseLevel + 1;
				}
				levelUi.text = "" + scene.monsterLevel + "";
			}
			else if (type.IndexOf("boss_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.boss;
				roleBg.gameObject.SetActive(true);
				Texture2D texture = Resources.Load("Image/" + scene.icon) as Texture2D;
				if (texture != null)
				{
					Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
					roleImage.sprite = sprite;
				}
				bossTag.gameObject.SetActive(true);
				transform.Find("bg").gameObject.SetActive(false);
				if (scene.monsterLevel == 0)
				{
					scene.monsterLevel = baseLevel + 2;
				}
				levelUi.text = "" + scene.monsterLevel + "";
				// The change button, which calls the main scene's AdBoss, is offered only while
				// SceneData.boss is 0.
				transform.Find("change").gameObject.SetActive(FileMgr.GameData.SceneData.boss == 0);
			}
			else if (type.IndexOf("special_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.special;
				roleBg.gameObject.SetActive(true);
				Texture2D texture = Resources.Load("Image/" + scene.icon) as Texture2D;
				if (texture != null)
				{
					Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
					roleImage.sprite = sprite;
				}
				// Special nodes reuse the boss tag and the boss level offset of +2.
				bossTag.gameObject.SetActive(true);
				transform.Find("bg").gameObject.SetActive(false);
				if (scene.monsterLevel == 0)
				{
					scene.monsterLevel = baseLevel + 2;
				}
				levelUi.text = "" + scene.monsterLevel + "";
			}
			else if (type.IndexOf("eventlist_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.eventlist;
			}
			else if (type.IndexOf("shop_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.shop;
			}
			else if (type.IndexOf("fr", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.fish;
			}
			else if (type.IndexOf("train_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.train;
			}
			else if (type.IndexOf("rest_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.rest;
			}
			else if (type.IndexOf("pray_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.pray;
			}
			else if (type.IndexOf("post_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.post;
			}
			else if (type.IndexOf("grave_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.grave;
			}
			else if (type.IndexOf("next_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.next;
			}
			else if (type.IndexOf("win_", StringComparison.Ordinal) > -1)
			{
				_type = SceneType.win;
			}
		}

		/// <summary>
		/// Records this node as the current one on the main scene first, so curSceneId changes even
		/// when the stamina check then fails. With 7 stamina and a cost of 5, 2 remains and the
		/// node's action runs. With 3 stamina nothing is deducted and a message box is shown
		/// instead.
		/// </summary>
		private void OnEnter()
		{
			if (Scene.MainScene.GetMe() != null)
			{
				Scene.MainScene.GetMe().curSceneId = _index;
			}
			int stamina = FileMgr.GetTili();
			if (stamina < _sceneGameData.cost)
			{
				Game.SceneMgr.MessageBox3Ui("体力不足!");
				return;
			}
			FileMgr.SetTili(stamina - _sceneGameData.cost);
			// Fights differ only in the boolean flags passed to FightScene: boss sets the third
			// flag, while elite and special set the fourth.
			switch (_type)
			{
			default:
				return;
			case SceneType.fish:
				OnFish();
				return;
			case SceneType.post:
				OnPost();
				return;
			case SceneType.grave:
				OnGrave();
				return;
			case SceneType.common:
				Game.SceneMgr.FightScene(_sceneGameData, false, false, false, false);
				return;
			case SceneType.elite:
				Game.SceneMgr.FightScene(_sceneGameData, false, false, true, false);
				return;
			case SceneType.eventlist:
				Game.SceneMgr.EventSceneUi(_sceneGameData);
				return;
			case SceneType.shop:
				Game.SceneMgr.ShopUi(_sceneGameData);
				return;
			case SceneType.train:
				Game.SceneMgr.TrainSceneUi(_sceneGameData);
				return;
			case SceneType.rest:
				Game.SceneMgr.RestSceneUi(_sceneGameData);
				return;
			case SceneType.pray:
				Game.SceneMgr.PraySceneUi(_sceneGameData);
				return;
			case SceneType.boss:
				Game.SceneMgr.FightScene(_sceneGameData, false, true, false, false);
				return;
			case SceneType.special:
				Game.SceneMgr.FightScene(_sceneGameData, false, false, true, false);
				return;
			case SceneType.next:
				// FileMgr.NextScene() returning true leads to the end screen; false reloads the
				// main scene.
				if (FileMgr.NextScene())
				{
					Game.SceneMgr.EndUi();
				}
				else
				{
					Game.SceneMgr.MainScene(false);
				}
				return;
			case SceneType.win:
				Game.SceneMgr.EndUi();
				return;
			}
		}

		/// <summary>
		/// Does nothing unless the node is closable and has a tip; the panel is removed by its
		/// index only after the player confirms the message box.
		/// </summary>
		private void OnClose()
		{
			if (_sceneGameData.canClose != 0 && _sceneGameData.closeTip != null)
			{
				Game.SceneMgr.MessageBoxUi(_sceneGameData.closeTip, delegate
				{
					Scene.MainScene.GetMe().DeleteSceneUI(_index);
				});
			}
		}

		/// <summary>
		/// Looks up the fishing table by the node's type string and draws a rank string from
		/// Reward_rank. The same rank string keys Reward_roll, which names the reward pool for that
		/// outcome. Rank 1 yields nothing, 2 gold, 3 a medic, 4 a weapon and 5 a card; any other
		/// rank returns silently.
		/// </summary>
		private void OnFish()
		{
			FishRollData fishRollDataByName = JsonDataMgr.GetFishRollDataByName(_sceneGameData.type);
			if (fishRollDataByName == null)
			{
				return;
			}
			string rank = Game.DropMgr.GetRandomStrByMap(fishRollDataByName.Reward_rank);
			switch (rank)
			{
			case "1":
				Game.SceneMgr.MessageBoxUi("没有钓到东西");
				return;
			case "2":
			{
				RewardGoldData rewardGoldDataByNumber = JsonDataMgr.GetRewardGoldDataByNumber(fishRollDataByName.Reward_roll[rank]);
				if (rewardGoldDataByNumber != null)
				{
					float lucky = Game.RoleMgr.GetMe().Player.GetLucky();
					// Luck scales both bounds by a percentage: Min 100, Max 200 and luck 20 give a
					// range of 120 to 240, from which a float is drawn.
					float min = rewardGoldDataByNumber.Num["Min"] * (1f + lucky * 0.01f);
					float max = rewardGoldDataByNumber.Num["Max"] * (1f + lucky * 0.01f);
					float gold = UnityEngine.Random.Range(min, max);
					// gold is passed by ref, so the floored amount shown next is read after
					// AddGold has had the chance to change it.
					FileMgr.AddGold(ref gold);
					Game.SceneMgr.GetRewardUi("gold", "金币" + Mathf.Floor(gold));
					// Only the gold and medic outcomes refresh the main scene here; the weapon and
					// card outcomes do not.
					Scene.MainScene.GetMe().UpdateUi();
				}
				return;
			}
			case "3":
			{
				List<Entity.MedicProperty> medicList = Game.DropMgr.GetMedicList(fishRollDataByName.Reward_roll[rank], 1);
				FileMgr.AddMedic(medicList[0]);
				Game.SceneMgr.GetRewardUi("medic", medicList[0].des, null, medicList[0].pic, null, null, medicList);
				Scene.MainScene.GetMe().UpdateUi();
				return;
			}
			case "4":
			{
				List<Entity.EquipProperty> weaponList = Game.DropMgr.GetWeaponList(fishRollDataByName.Reward_roll[rank], 1, 0);
				FileMgr.AddEquip(weaponList[0]);
				Game.SceneMgr.GetRewardUi("weapon", weaponList[0].name, null, weaponList[0].icon, null, weaponList);
				return;
			}
			case "5":
			{
				List<SkillData> cardList = Game.DropMgr.GetCardList(fishRollDataByName.Reward_roll[rank], 1, true);
				FileMgr.AddCard(cardList[0]);
				Game.SceneMgr.GetRewardUi("card", cardList[0].Des_name, null, cardList[0].Pic1, cardList);
				return;
			}
			default:
				return;
			}
		}

		/// <summary>
		/// Gives the gift card stored for the current scene number, with scene 1 using list entry
		/// 0. The reward screen is shown whenever the card entry resolves, even if its skill does
		/// not, in which case the list passed is empty; closing that screen moves to the next
		/// level. Any other failure shows a message box instead.
		/// </summary>
		private void OnPost()
		{
			List<string> cards = FileMgr.GameData.GameGiftData.cards;
			int index = FileMgr.GameData.SceneData.scene - 1;
			if (cards.Count > index && cards[index] != null)
			{
				List<SkillData> list = new List<SkillData>();
				CardData cardDataByName = JsonDataMgr.GetCardDataByName(cards[index]);
				if (cardDataByName != null)
				{
					SkillData skillDataByName = JsonDataMgr.GetSkillDataByName(cardDataByName.Skill);
					if (skillDataByName != null)
					{
						list.Add(skillDataByName);
						FileMgr.AddCard(skillDataByName);
					}
					Game.SceneMgr.GetRewardUi("card", null, Game.SceneMgr.NextLevelScene, null, list);
					return;
				}
			}
			Game.SceneMgr.MessageBox3Ui("没有奖励");
		}

		/// <summary>
		/// Grants the cards and equipment returned by GetDeadDateCardByNum and
		/// GetDeadDateEquipByNum, with counts taken from the grave config, plus one rolled medic
		/// that is always given. Everything is added to the save before any screen opens. The
		/// screens are then chained card, weapon, medic, skipping an empty card or weapon list, and
		/// the medic screen always comes last and leads to the next level.
		/// </summary>
		private void OnGrave()
		{
			GraveData graveDataByName = JsonDataMgr.GetGraveDataByName(_sceneGameData.type);
			if (graveDataByName == null)
			{
				return;
			}
			List<SkillData> deadDateCardByNum = FileMgr.GetDeadDateCardByNum(graveDataByName.Card_num);
			List<Entity.EquipProperty> deadDateEquipByNum = FileMgr.GetDeadDateEquipByNum(graveDataByName.Weapon_num);
			List<Entity.MedicProperty> medicList = Game.DropMgr.GetMedicList(graveDataByName.Medic_roll, 1);
			FileMgr.AddMedic(medicList[0]);
			foreach (SkillData card in deadDateCardByNum)
			{
				FileMgr.AddCard(card);
			}
			foreach (Entity.EquipProperty equip in deadDateEquipByNum)
			{
				FileMgr.AddEquip(equip);
			}
			if (deadDateCardByNum.Count == 0 && deadDateEquipByNum.Count == 0)
			{
				Game.SceneMgr.GetRewardUi("medic", medicList[0].des, Game.SceneMgr.NextLevelScene, medicList[0].pic, null, null, medicList);
				return;
			}
			if (deadDateCardByNum.Count == 0)
			{
				Game.SceneMgr.GetRewardUi("weapon", null, delegate
				{
					Game.SceneMgr.GetRewardUi("medic", medicList[0].des, Game.SceneMgr.NextLevelScene, medicList[0].pic, null, null, medicList);
				}, null, null, deadDateEquipByNum);
				return;
			}
			if (deadDateEquipByNum.Count == 0)
			{
				Game.SceneMgr.GetRewardUi("card", null, delegate
				{
					Game.SceneMgr.GetRewardUi("medic", medicList[0].des, Game.SceneMgr.NextLevelScene, medicList[0].pic, null, null, medicList);
				}, null, deadDateCardByNum);
				return;
			}
			Game.SceneMgr.GetRewardUi("card", null, delegate
			{
				Game.SceneMgr.GetRewardUi("weapon", null, delegate
				{
					Game.SceneMgr.GetRewardUi("medic", medicList[0].des, Game.SceneMgr.NextLevelScene, medicList[0].pic, null, null, medicList);
				}, null, null, deadDateEquipByNum);
			}, null, deadDateCardByNum);
		}
	}
}
