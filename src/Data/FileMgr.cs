/*
 * Keeps the whole save state in the static GameData field and gives every operation on it: reading
 * and writing Save.json, upgrading old saves, building a fresh profile or run, generating each
 * scene's event list, and changing the backpack, experience, gold, Tili, HP and MP. LoadGame or
 * NewGameData has to run first, because most methods read GameData without a null check. A run
 * starts in NewCurGameData, which calls NextScene; that builds the event order through
 * GetScenesByEvent, GetRandomList and GetcurLevelScene, then goes through NextLevel to
 * CurLevel1Change, which rearranges the visible choices. Skill-driven bonuses such as Tili, gold
 * and visible scene count are summed over curSkills plus the skills named by equipped items.
 */
using Game;
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using System;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Linq;
using Entity;

namespace Data
{
	public class FileMgr
	{
		/// <summary>
		/// Single shared save state that every method reads and writes; null until LoadGame or
		/// NewGameData assigns it.
		/// </summary>
		public static GameData GameData;

		public static void SaveGame()
		{
			// 存储文件的路径
			string path = Application.persistentDataPath + "/Save.json";
			// Serializes the whole GameData tree; StreamWriter(path) replaces any existing file
			// rather than appending.
			string json = JsonConvert.SerializeObject(GameData);
			StreamWriter writer = new StreamWriter(path);
			writer.Write(json);
			// Closing flushes the buffered JSON; without it the file may be left empty or partial.
			writer.Close();
		}

		public static void LoadGame()
		{
			string path = Application.persistentDataPath + "/Save.json";
			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo.Exists)
			{
				StreamReader reader = new StreamReader(path);
				string json = reader.ReadToEnd();
				reader.Close();
				////必须要有
				json = System.Text.RegularExpressions.Regex.Replace(json, @"\s", "");
				// In the older format cards is a JSON array of objects; the current format stores
				// it as an object keyed by card number, so an array start marks an old save.
				if (json.IndexOf("\"cards\":[{", StringComparison.OrdinalIgnoreCase) > -1)
				{
					//兼容老版本
					GameData0 gameData0 = JsonConvert.DeserializeObject<GameData0>(json);
					// Merges duplicate entries by SkillData.Number: entries with the same number
					// and counts 2 and 3 become one stack of 5, kept on the first entry's object.
					Dictionary<string, BackCard> cards = new Dictionary<string, BackCard>();
					foreach (var item in gameData0.BackpackData.cards)
					{
						if (cards.ContainsKey(item.SkillData.Number))
						{
							cards[item.SkillData.Number].Count += item.Count;
						}
						else
						{
							cards.Add(item.SkillData.Number, item);
						}
					}
					GameData gameData = new GameData();
					BackpackData backpackData = new BackpackData();
					gameData.PlayerData = gameData0.PlayerData;
					gameData.HeroData = gameData0.HeroData;
					// This path stamps version 1 and returns without CompareOldSave, so the
					// migration steps in CompareOldSave do not run on it during this load.
					gameData.version = 1;
					gameData.SceneData = gameData0.SceneData;
					gameData.GameGiftData = gameData0.GameGiftData;
					gameData.CurGameRoundData = gameData0.CurGameRoundData;
					gameData.BackpackData = backpackData;
					backpackData.cards = cards;
					backpackData.equips = gameData0.BackpackData.equips;
					backpackData.medics = gameData0.BackpackData.medics;
					backpackData.curEquips = gameData0.BackpackData.curEquips;
					backpackData.curSkills = gameData0.BackpackData.curSkills;
					FileMgr.GameData = gameData;
					return;
				}
				// Current-format save: deserialize directly, then upgrade the version-dependent
				// fields.
				FileMgr.GameData = JsonConvert.DeserializeObject<GameData>(json);
				CompareOldSave();
				return;
			}
			else
			{
				// No save file yet, so a default profile is built; nothing is written until
				// SaveGame is called.
				NewGameData();
			}
		}

		public static void CompareOldSave()
		{
			// The steps below fall through, so a version-0 save passes through both the version-0
			// and version-1 steps before the final stamp.
			if (GameData.version == CommonConfig.version)
			{
				return;
			}
			if (GameData.version == 0)
			{
				// A version-0 save is discarded entirely: NewGameData replaces GameData with
				// defaults, and the version is then set back to 1 so the next step applies.
				NewGameData();
				GameData.version = 1;
			}
			if (GameData.version == 1)
			{
				GameData.version = 2;
				// Saves from version 1 get difficultyLock reset to 2, the same value NewGameData
				// uses.
				GameData.PlayerData.difficultyLock = 2;
			}
			// Stamped last so any version without its own step still ends at the current one.
			GameData.version = CommonConfig.version;
		}

		public static void NewGameData()
		{
			GameData = new GameData();
			// A fresh profile is already at the current version, so CompareOldSave returns early
			// for it.
			GameData.version = CommonConfig.version;
			GameData.PlayerData = new PlayerData();
			GameData.PlayerData.Level = 1;
			GameData.PlayerData.Exp = 0f;
			GameData.PlayerData.musicVolume = 0.5f;
			GameData.PlayerData.audioVolume = 0.8f;
			GameData.PlayerData.CanRound = 1;
			GameData.PlayerData.GameRoundNum = 0;
			GameData.PlayerData.difficulty = 0;
			GameData.PlayerData.difficultyLock = 2;
			GameData.PlayerData.Heroes = new Dictionary<string, int>();
			GameData.PlayerData.Cards = new Dictionary<string, int>();
			GameData.GameGiftData = NewGameGiftData();
			// Seeds each configured card with its Is_lock value; Dictionary.Add throws on a
			// repeated Number, so card numbers in the config must be unique.
			foreach (var item in JsonDataMgr.SkillConfig.card_config)
			{
				GameData.PlayerData.Cards.Add(item.Number, item.Is_lock);
			}
			// Each hero starts with a count of 0; NewCurGameData checks this count (at least 1) to
			// grant the second gift, and AddGameRound increments it.
			foreach (var item in JsonDataMgr.RoleConfig.hero_config)
			{
				GameData.PlayerData.Heroes.Add(item.Name, 0);
			}
		}

		/// <summary>
		/// Records the current backpack under the current scene number, replacing any earlier
		/// record for that scene; GetScenesByEvent later adds a grave_ event when a record exists
		/// for the scene.
		/// </summary>
		public static void SetDeadData()
		{
			int scene = GameData.SceneData.scene;
			if (GameData.PlayerData.DeadDatas == null)
			{
				GameData.PlayerData.DeadDatas = new Dictionary<int, DeadData>();
			}
			var deadDatas = GameData.PlayerData.DeadDatas;
			List<Entity.EquipProperty> equips = new List<Entity.EquipProperty>();
			List<BackCard> skills = new List<BackCard>();
			List<Entity.EquipProperty> curEquips = GameData.BackpackData.curEquips;
			List<Entity.EquipProperty> tEquips = GameData.BackpackData.equips;
			Dictionary<string, BackCard> cards = GameData.BackpackData.cards;
			// Equipped slots can hold null (NewCurGameData fills empty slots with null), so only
			// real items are kept.
			foreach (var item in curEquips)
			{
				if (item != null)
				{
					equips.Add(item);
				}
			}
			foreach (var item in tEquips)
			{
				if (item != null)
				{
					equips.Add(item);
				}
			}
			// Whole card stacks are stored, counts included, so GetDeadDateCardByNum can weight by
			// copies.
			foreach (var item in cards)
			{
				skills.Add(item.Value);
			}
			if (deadDatas.ContainsKey(scene))
			{
				deadDatas[scene] = new DeadData
				{
					equips = equips,
					skills = skills
				};
			}
			else
			{
				deadDatas.Add(scene, new DeadData
				{
					equips = equips,
					skills = skills
				});
			}
		}

		/// <summary>
		/// Returns up to num distinct equipment items from the current scene's dead record, chosen
		/// at random without repeats.
		/// </summary>
		public static List<Entity.EquipProperty> GetDeadDateEquipByNum(int num)
		{

			List<Entity.EquipProperty> list = new List<Entity.EquipProperty>();
			List<Entity.EquipProperty> equips = GetDeadData().equips;
			if (equips.Count == 0)
			{
				return list;
			}
			// When num covers every item, the stored list itself is returned rather than a new
			// list, so changes by the caller affect the record.
			if (equips.Count <= num)
			{
				return equips;
			}
			List<Entity.EquipProperty> tempEquips = new List<Entity.EquipProperty>();
			foreach (var item in equips)
			{
				if (item != null)
				{
					tempEquips.Add(item);
				}
			}
			// Draws without replacement: with 5 items and num 2, two different items are picked,
			// each removed from tempEquips after being chosen.
			for (int i = 0; i < num; i++)
			{
				int index = UnityEngine.Random.Range(0, tempEquips.Count);
				Entity.EquipProperty equip = tempEquips[index];
				list.Add(equip);
				tempEquips.Remove(equip);
			}
			return list;

		}
		/// <summary>
		/// Returns up to num cards from the current scene's dead record, drawn without replacement
		/// and weighted by stack size.
		/// </summary>
		public static List<SkillData> GetDeadDateCardByNum(int num)
		{
			List<SkillData> list = new List<SkillData>();
			List<BackCard> skills = GetDeadData().skills;
			if (skills.Count == 0)
			{
				return list;
			}
			List<SkillData> tempSkills = new List<SkillData>();
			foreach (var item in skills)
			{
				if (item != null && item.Count > 0)
				{

					// Expands each stack into one entry per copy, so a card with Count 3 is three
					// times as likely to be drawn as one with Count 1.
					for (int i = 0; i < item.Count; i++)
					{
						tempSkills.Add(item.SkillData);
					}
				}
			}
			for (int i = 0; i < num; i++)
			{
				// Stops early once every copy has been drawn, so the result can be shorter than
				// num.
				if (tempSkills.Count == 0)
				{
					return list;
				}
				int index = UnityEngine.Random.Range(0, tempSkills.Count);
				if (index >= tempSkills.Count)
				{
					return list;
				}
				SkillData skill = tempSkills[index];
				// Remove deletes the first matching entry, which is one copy of the same card,
				// leaving its other copies drawable.
				tempSkills.Remove(skill);
				list.Add(skill);
			}
			return list;
		}
		/// <summary>
		/// Never returns null: a missing record is created empty and stored. That stored entry also
		/// makes the ContainsKey check in GetScenesByEvent true for this scene.
		/// </summary>
		public static DeadData GetDeadData()
		{
			int scene = GameData.SceneData.scene;
			if (GameData.PlayerData.DeadDatas == null)
			{
				GameData.PlayerData.DeadDatas = new Dictionary<int, DeadData>();
			}
			var deadDatas = GameData.PlayerData.DeadDatas;
			if (deadDatas.ContainsKey(scene))
			{
				return deadDatas[scene];
			}
			else
			{
				deadDatas.Add(scene, new DeadData
				{
					equips = new List<Entity.EquipProperty>(),
					skills = new List<BackCard>()
				});
				return deadDatas[scene];
			}
		}

		public static GameGiftData NewGameGiftData()
		{
			// Every configured gift starts at 0, then gift1 is set to 1; the indexer adds gift1
			// even if the config lacks it.
			GameGiftData GameGiftData = new GameGiftData();
			GameGiftData.gifts = new Dictionary<string, int>();
			foreach (var item in JsonDataMgr.SceneConfig.gift_config)
			{
				GameGiftData.gifts.Add(item.Number, 0);

			}
			GameGiftData.gifts["gift1"] = 1;
			GameGiftData.cards = new List<string>();
			GameGiftData.nocardtype = new List<int>();
			// Runs three times, giving three card slots of "z_1_1" and three nocardtype entries of
			// 0.
			for (int i = 1; i <= 3; i++)
			{
				GameGiftData.cards.Add("z_1_1");
				GameGiftData.nocardtype.Add(0);
			}
			return GameGiftData;
		}

		/// <summary>
		/// Starts a new run: resets round counters, builds the chosen hero and a default backpack,
		/// then enters scene 1 through NextScene.
		/// </summary>
		public static void NewCurGameData(GameGiftData gmeGiftData, string heroName)
		{
			GameData.GameGiftData = gmeGiftData;
			GameData.CurGameRoundData = new CurGameRoundData();
			GameData.CurGameRoundData.common = 0;
			GameData.CurGameRoundData.elite = 0;
			GameData.CurGameRoundData.boss = 0;
			GameData.CurGameRoundData.Exp = 0;
			GameData.CurGameRoundData.Gold = 0;
			GameData.CurGameRoundData.pass = 0;
			GameData.CurGameRoundData.buzhuo = "none";
			GameData.CurGameRoundData.eventNames = new List<string>();

			GameData.HeroData = Game.RoleMgr.GetRoleByName(JsonDataMgr.GetRoleDataByName(heroName));
			GameData.HeroData.EventProperty = new EventProperty { Strength = 0f, Agility = 0f, Intellect = 0, Luck = 0, Mana_regeneration = 0 };
			GameData.BackpackData = new BackpackData();
			GameData.BackpackData.curEquips = new List<Entity.EquipProperty>();
			GameData.BackpackData.curSkills = new List<SkillData>();
			GameData.BackpackData.equips = new List<Entity.EquipProperty>();
			GameData.BackpackData.cards = new Dictionary<string, BackCard>();
			// Only these three keys exist; AddMedic adds floored effect values to them with +=,
			// which needs each key to be present.
			GameData.BackpackData.medics = new Dictionary<string, float> { { "Strength", 0 }, { "Agility", 0 }, { "Intellect", 0 } };
			RoleData roleData = JsonDataMgr.GetRoleDataByName(heroName);
			if (roleData == null)
			{
				// With no role data the run keeps empty backpack lists and no SceneData, and
				// NextScene is not called.
				return;
			}
			// Always yields exactly 5 equip slots, with null standing in for a missing or unknown
			// Equip1..Equip5 entry, so slot positions stay fixed.
			for (int i = 0; i < 5; i++)
			{
				string key = "Equip" + (i + 1);
				if (roleData.Equip.ContainsKey(key))
				{
					Entity.EquipProperty equipProperty = Game.EquipMgr.GetEquipByName(roleData.Equip[key]);
					if (equipProperty != null)
					{
						GameData.BackpackData.curEquips.Add(equipProperty);
						continue;
					}
				}
				GameData.BackpackData.curEquips.Add(null);
			}

			if (heroName.Equals(CommonConfig.secretHero))
			{
				// Seven skill slots: only slot 0 gets a random skill from the first random pool;
				// the others are null.
				for (int i = 0; i < 7; i++)
				{
					if (i == 0)
					{
						List<string> skills = new List<string>(JsonDataMgr.GetSkillRandomData1().skill.Keys);
						SkillData skill = JsonDataMgr.GetSkillDataByName(skills[UnityEngine.Random.Range(0, skills.Count)]);
						if (skill != null)
						{
							GameData.BackpackData.curSkills.Add(skill);
							continue;
						}
					}
					GameData.BackpackData.curSkills.Add(null);
				}
				List<string> giftNames = new List<string>(JsonDataMgr.GetSkillRandomData2().skill.Keys);
				SkillData gift1 = JsonDataMgr.GetSkillDataByName(giftNames[UnityEngine.Random.Range(0, giftNames.Count)]);
				GameData.BackpackData.curSkills.Add(gift1);
				// A hero with at least one finished run (counted by AddGameRound) also gets a
				// second gift.
				if (GameData.PlayerData.Heroes[heroName] >= 1)
				{
					string giftName = giftNames[UnityEngine.Random.Range(0, giftNames.Count)];
					int lastIndex = giftName.LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
					// Drawn independently of gift1, then everything after the last underscore is
					// replaced by 2: a name ending "_1" becomes the same name ending "_2".
					SkillData gift2 = JsonDataMgr.GetSkillDataByName(giftName.Substring(0, lastIndex + 1) + 2);
					GameData.BackpackData.curSkills.Add(gift2);
				}
			}
			else
			{
				// Seven skill slots from Skill1..Skill7, null where a key is missing or the skill
				// is unknown, so gifts always start at index 7.
				for (int i = 0; i < 7; i++)
				{
					string key = "Skill" + (i + 1);
					if (roleData.Skill.ContainsKey(key))
					{
						SkillData skillDate = JsonDataMgr.GetSkillDataByName(roleData.Skill[key]);
						if (skillDate != null)
						{
							GameData.BackpackData.curSkills.Add(skillDate);
							continue;
						}
					}
					GameData.BackpackData.curSkills.Add(null);
				}

				GameData.BackpackData.curSkills.Add(JsonDataMgr.GetSkillDataByName(roleData.Gift["Gift1"]));
				if (GameData.PlayerData.Heroes[heroName] >= 1)
				{
					GameData.BackpackData.curSkills.Add(JsonDataMgr.GetSkillDataByName(roleData.Gift["Gift2"]));
				}
			}


			GameData.SceneData = new SceneLevelData();
			// Set to 0 because NextScene increments it first, so the run begins at scene_1.
			GameData.SceneData.scene = 0;
			GameData.SceneData.prayNum = 0;
			NextScene();
		}

		/// <summary>
		/// Uses the main scene's selected index and does nothing when there is no main scene or the
		/// index is negative.
		/// </summary>
		public static void NextLevel(bool isBoss = false)
		{
			int sceneId = -1;
			if (Scene.MainScene.GetMe() != null)
			{
				sceneId = Scene.MainScene.GetMe().curSceneId;
			}
			if (sceneId > -1)
			{
				CurLevel1Change(sceneId, isBoss);
			}
		}



		/// <summary>
		/// Removes the event at index id, may insert boss follow-up events, then moves one more
		/// event into slot id. Only the first sceneCount entries count as visible choices.
		/// </summary>
		public static void CurLevel1Change(int id, bool isBoss = false)
		{
			List<Data.SceneGameData> scenes = GameData.SceneData.scenes;
			if (scenes.Count == 0)
			{
				return;
			}
			scenes.RemoveAt(id);

			// Visible choices are 3 plus qitu bonuses, capped at the events left and never below
			// 1.
			int sceneCount = GetSceneCountEx();
			if (scenes.Count < sceneCount)
			{
				sceneCount = scenes.Count;
			}
			if (sceneCount < 1)
			{
				sceneCount = 1;
			}
			if (isBoss)
			{
				int scene = GameData.SceneData.scene;
				// Each insert goes to index sceneCount - 1, ahead of whatever was there. For scene
				// 3 the order ends as rewardshop, next, win, because each later insert lands in
				// front of the earlier one.
				if (scene < 3)
				{
					scenes.Insert(sceneCount - 1, new Data.SceneGameData("next_" + scene, 1f));
					if (Game.RoleMgr.GetMe() != null)
					{
						var player = Game.RoleMgr.GetMe().Player;
						// The extra events are added only when current HP is above 70% of max HP.
						if (player.GetCurHp() / player.GetMaxHp() > 0.7)
						{
							scenes.Insert(sceneCount - 1, new Data.SceneGameData("rewardshop_" + scene, 1f));
						}
					}
				}
				else if (scene == 3)
				{
					GameData.CurGameRoundData.pass = 1;
					scenes.Insert(sceneCount - 1, new Data.SceneGameData("win_" + scene, 1f));
					if (Game.RoleMgr.GetMe() != null)
					{
						var player = Game.RoleMgr.GetMe().Player;
						if (player.GetCurHp() / player.GetMaxHp() > 0.7)
						{
							scenes.Insert(sceneCount - 1, new Data.SceneGameData("next_" + scene, 1f));
							scenes.Insert(sceneCount - 1, new Data.SceneGameData("rewardshop_" + scene, 1f));
						}
					}
				}
				else if (scene == 4)
				{
					GameData.CurGameRoundData.pass = 2;
					scenes.Insert(sceneCount - 1, new Data.SceneGameData("win_" + scene, 1f));
					if (Game.RoleMgr.GetMe() != null)
					{
						var player = Game.RoleMgr.GetMe().Player;
						if (player.GetCurHp() / player.GetMaxHp() > 0.7)
						{
							scenes.Insert(sceneCount - 1, new Data.SceneGameData("special_" + scene, 1f));
						}
					}
				}
			}

			// With Tili at 0 and hidden events left, the first event whose type contains "boss" is
			// moved into slot id. The foreach ends at the return right after the list changes, so
			// the enumerator is not advanced afterwards.
			if (GetTili() == 0 && scenes.Count > sceneCount)
			{
				foreach (var scene in scenes)
				{
					if (scene.type.IndexOf("boss", StringComparison.OrdinalIgnoreCase) > -1)
					{
						scenes.Remove(scene);
						scenes.Insert(id, scene);
						return;
					}
				}
			}
			// Fills the removed slot with the last visible entry. With [A,B,C,D,E], id 1 and
			// sceneCount 3, B is removed, D sits at index 2 and moves to index 1, giving
			// [A,D,C,E].
			if (scenes.Count > sceneCount)
			{
				Data.SceneGameData sceneGameData = scenes[sceneCount - 1];
				scenes.Remove(sceneGameData);
				scenes.Insert(id, sceneGameData);
			}
		}

		/// <summary>
		/// Returns true when no scene_N config exists for the next number, leaving scenes
		/// unchanged; returns false after building and arranging the new scene.
		/// </summary>
		public static bool NextScene()
		{
			// Moves to the next scene and clears its pray and boss values before the config
			// lookup.
			GameData.SceneData.scene++;
			GameData.SceneData.pray = 0;
			GameData.SceneData.boss = 0;
			SceneData sceneData = JsonDataMgr.GetSceneConfigByName("scene_" + GameData.SceneData.scene);
			if (sceneData == null)
			{
				Debug.Log("没有这个场景:scene_" + GameData.SceneData.scene);
				return true;
			}

			GameData.SceneData.bg = sceneData.Bg;
			// Sets both the base MaxTili and the current Tili, which includes xingdong bonuses
			// from skills.
			SetMaxTili(sceneData.Tili);
			var scenelist = GetScenesByEvent(sceneData.Event);
			GameData.SceneData.scenes = GetcurLevelScene(scenelist);
			// Runs CurLevel1Change on the new list when a main scene exists, using its current
			// selected index.
			NextLevel(false);
			return false;
		}

		public static List<SceneGameData> GetcurLevelScene(List<SceneData2> scenes)
		{
			List<SceneGameData> list = new List<SceneGameData>();
			foreach (var item in scenes)
			{
				// Only each entry's Roll is kept, with 1 as the second argument for every entry.
				list.Add(new SceneGameData(item.Roll, 1));
			}
			return list;
		}

		/// <summary>
		/// Groups events by rank, repeating each entry a random number of times between its min and
		/// max, then adds the post_ and grave_ events when their conditions hold and orders
		/// everything with GetRandomList.
		/// </summary>
		public static List<SceneData2> GetScenesByEvent(Dictionary<string, SceneData2> sceneData)
		{
			Dictionary<int, List<SceneData2>> scenesDic = new Dictionary<int, List<SceneData2>>();
			foreach (var item in sceneData)
			{
				var rank = item.Value.rank;
				if (!scenesDic.ContainsKey(rank))
				{
					scenesDic.Add(rank, new List<SceneData2>());
				}
				var list = scenesDic[rank];
				var range = UnityEngine.Random.Range(item.Value.min, item.Value.max);
				for (int i = 0; i < range; i++)
				{
					list.Add(item.Value);
				}
			}
			// Adds post_N for scene N while gift7's value is at least N: a value of 2 adds it in
			// scenes 1 and 2.
			if (GameData.GameGiftData.gifts["gift7"] >= GameData.SceneData.scene)
			{
				var roll = "post_" + GameData.SceneData.scene;
				SceneData2 sceneData2 = GetSceneData2(sceneData, roll);
				var rank = sceneData2.rank;
				if (!scenesDic.ContainsKey(rank))
				{
					scenesDic.Add(rank, new List<SceneData2>());
				}
				scenesDic[sceneData2.rank].Add(sceneData2);
			}
			Dictionary<int, DeadData> deadDatas = GameData.PlayerData.DeadDatas;
			// A dead record for this scene, from SetDeadData or the empty one GetDeadData creates,
			// adds grave_N.
			if (deadDatas != null && deadDatas.ContainsKey(GameData.SceneData.scene))
			{
				var roll = "grave_" + GameData.SceneData.scene;
				SceneData2 sceneData2 = GetSceneData2(sceneData, roll);
				var rank = sceneData2.rank;
				if (!scenesDic.ContainsKey(rank))
				{
					scenesDic.Add(rank, new List<SceneData2>());
				}
				scenesDic[sceneData2.rank].Add(sceneData2);
			}
			return GetRandomList(scenesDic);
		}

		/// <summary>
		/// Linear search by Roll over the values; returns null when no entry matches.
		/// </summary>
		private static SceneData2 GetSceneData2(Dictionary<string, SceneData2> sceneData, string roll)
		{
			foreach (var item in sceneData)
			{
				SceneData2 tem = item.Value;
				if (tem != null && tem.Roll.Equals(roll))
				{
					return tem;
				}
			}
			return null;
		}


		/// <summary>
		/// Builds the event order by weighted draw. A rank bucket is eligible only once the number
		/// already placed reaches its key (or, when none is, the lowest remaining rank), and each
		/// bucket's weight is its remaining size. The same Roll twice in a row is rerolled, up to
		/// 19 retries, after which a repeat is accepted.
		/// </summary>
		public static List<SceneData2> GetRandomList(Dictionary<int, List<SceneData2>> inputList)
		{
			List<SceneData2> scenes = new List<SceneData2>();
			int selectNumb = 0;
			int sum = 0;
			// Each accepted pick removes one entry, so the loop runs until every entry in every
			// bucket has been placed.
			foreach (var item in inputList)
			{
				sum += item.Value.Count;
			}
			List<int> keys = new List<int>(inputList.Keys);
			List<int> selects = new List<int>();
			int tries = 0;
			SceneData2 last = null;
			while (sum > selectNumb)
			{
				tries++;
				selects.Clear();
				foreach (var key in keys)
				{
					List<SceneData2> pool = inputList[key];
					if (selectNumb < key)
					{//事件池安排
						continue;
					}
					if (pool == null || pool.Count == 0)
					{
						continue;
					}
					selects.Add(key);
				}
				if (selects.Count == 0)
				{//没有可选的事件池时, 放入rank最小的事件池
					// Since entries still remain while the loop runs, at least one bucket is
					// non-empty and Min() has a value.
					selects.Add(keys.FindAll(key => inputList[key].Count > 0).Min());
				}
				int weightCount = 0;
				foreach (var item in selects)
				{
					weightCount += inputList[item].Count;
				}
				List<SceneData2> tempGameList = null;
				// The draw walks the eligible buckets in order, subtracting each size. With sizes
				// 3 and 2 and a draw of 4, the first is skipped and 1 is left; that remainder is
				// the index used inside the chosen bucket.
				int random = Random.Range(0, weightCount);
				foreach (var key in selects)
				{
					if (random < inputList[key].Count)
					{
						tempGameList = inputList[key];
						break;
					}
					random -= inputList[key].Count;
				}
				// When no bucket is eligible yet, for example when every rank is above the placed
				// count, the lowest remaining rank was taken above, so the while loop progresses.
				if (tempGameList != null)
				{
					SceneData2 cur = tempGameList[random];
					if (last != null && last.Roll.Equals(cur.Roll) && tries < 20)
					{
						// The rejected draw is not removed, and tries keeps counting until a pick
						// is accepted.
						continue;
					}
					scenes.Add(cur);
					tempGameList.Remove(cur);
					selectNumb++;
					tries = 0;
					last = cur;
				}
			}
			string str = "";
			foreach (var item in scenes)
			{
				str += item.Roll + "\n";
			}
			Debug.Log(str);
			return scenes;
		}

		/// <summary>
		/// Keys by skill.Card, not by Number; marks that card as 1 in the profile, adding the entry
		/// if it is missing.
		/// </summary>
		public static void UnlockCard(SkillData skill)
		{
			var cards = GameData.PlayerData.Cards;
			if (cards.ContainsKey(skill.Card))
			{
				cards[skill.Card] = 1;
			}
			else
			{
				cards.Add(skill.Card, 1);
			}
		}

		/// <summary>
		/// Returns false only when the card is new and 12 distinct stacks already exist; a copy of
		/// an existing card always stacks.
		/// </summary>
		public static bool AddCard(SkillData card)
		{
			var cards = GameData.BackpackData.cards;
			foreach (KeyValuePair<string, BackCard> item in cards)
			{
				if (item.Key.Equals(card.Number))
				{
					item.Value.Count++;
					return true;
				}
			}
			if (cards.Count >= 12)
			{
				Game.SceneMgr.MessageBox3Ui("技能包已满");
				return false;
			}
			cards.Add(card.Number, new BackCard { SkillData = card, Count = 1 });
			return true;
		}

		/// <summary>
		/// Takes one copy off the matching stack and drops the stack at zero; an unknown card is
		/// ignored. Removing during the foreach is safe because the method returns straight after.
		/// </summary>
		public static void RemoveCard(SkillData card)
		{
			var cards = GameData.BackpackData.cards;
			foreach (KeyValuePair<string, BackCard> item in cards)
			{
				if (item.Key.Equals(card.Number))
				{
					item.Value.Count--;

					if (item.Value.Count <= 0)
					{
						cards.Remove(item.Key);
					}
					return;
				}
			}
		}

		/// <summary>
		/// Removes cards one at a time from the front of the caller's list, which is emptied as it
		/// goes. It stops at the first card not in the backpack, leaving that card and the rest in
		/// the list.
		/// </summary>
		public static void RemoveCard(List<SkillData> cards, int count = 0)
		{
			// Caps the recursion: calls with count 0 through 50 proceed, so at most 51 cards are
			// removed per outer call.
			if (count++ > 50)
			{
				return;
			}
			if (cards.Count == 0)
			{
				return;
			}
			var backCards = GameData.BackpackData.cards;
			SkillData skillData = cards[0];
			foreach (KeyValuePair<string, BackCard> item in backCards)
			{
				if (item.Key.Equals(skillData.Number))
				{
					item.Value.Count--;
					if (item.Value.Count <= 0)
					{
						backCards.Remove(item.Key);
					}
					cards.RemoveAt(0);
					RemoveCard(cards, count);
					return;
				}
			}
		}

		public static bool AddEquip(Entity.EquipProperty equip)
		{
			var equips = GameData.BackpackData.equips;
			// Equipment storage is capped at 16 items; reaching it shows a message and returns
			// false.
			if (equips.Count >= 16)
			{
				Game.SceneMgr.MessageBox3Ui("装备栏已满");
				return false;
			}
			equips.Add(equip);

			return true;
		}

		/// <summary>
		/// Same front-first, stop-at-first-miss pattern as the list overload of RemoveCard, with
		/// the same limit of 51 items.
		/// </summary>
		public static void RemoveEquip(List<Entity.EquipProperty> list, int count = 0)
		{
			if (count++ > 50)
			{
				return;
			}
			if (list.Count == 0)
			{
				return;
			}
			var equips = GameData.BackpackData.equips;
			Entity.EquipProperty eq = list[0];
			if (equips.Contains(eq))
			{
				equips.Remove(eq);
				list.RemoveAt(0);
				RemoveEquip(list, count);
			}
		}

		public static void AddMedic(Entity.MedicProperty medic)
		{
			foreach (KeyValuePair<string, float> item in medic.Effect)
			{
				//根据名字找到表格特效并相加
				float value = item.Value;
				// Floors each effect value: 2.7 becomes 2 and -1.5 becomes -2.
				value = Mathf.Floor(value);
				string key = item.Key;
				switch (key)
				{
					// Health and Mana go straight to current HP and MP through the clamped add
					// methods; the three stats accumulate in medics, and any other key is ignored.
					case "Health":
						AddCurHp(value);
						break;
					case "Mana":
						AddCurMp(value);
						break;
					case "Strength":
						GameData.BackpackData.medics["Strength"] += value;
						break;
					case "Agility":
						GameData.BackpackData.medics["Agility"] += value;
						break;
					case "Intellect":
						GameData.BackpackData.medics["Intellect"] += value;
						break;
				}
			}
		}

		public static void AddRoleExp(float exp)//如果可以的话把溢出经验传递过去
		{
			int level = GameData.HeroData.level;
			float curExp = GameData.CurGameRoundData.Exp;
			// Looks up the threshold for the current hero level; with no config for that level the
			// gain is dropped.
			LvData lv = JsonDataMgr.GetLvDataByLevel(level);
			if (lv == null)
			{
				return;
			}
			curExp += exp;
			if (curExp >= lv.Exp)
			{
				int newLevel = GameData.HeroData.level + 1;
				LvData newlv = JsonDataMgr.GetLvDataByLevel(newLevel);
				if (newlv == null)
				{
					// Without config for the next level, experience is held at the threshold and
					// the level stays the same.
					GameData.CurGameRoundData.Exp = lv.Exp;//因为后面要判等限制
					return;//如果没有配置就等于满了
				}
				Game.MusicMgr.GetMe().PlayAudioByName("upgrade");
				GameData.HeroData.level = newLevel;
				GameData.CurGameRoundData.Exp = 0;
				//计算溢出
				AddRoleExp(curExp - lv.Exp);

				Role.Player player = Game.RoleMgr.GetMe().Player;
				if (player == null)
				{
					return;
				}
				float addHp = player.GetMaxHp() * CommonConfig.levelUp_recoverPer;
				float addMp = player.GetMaxMp() * CommonConfig.levelUp_recoverPer;
				AddCurHp(addHp);
				AddCurMp(addMp);
			}
			else
			{
				GameData.CurGameRoundData.Exp = curExp;
			}
		}

		public static void AddPlayerLevel()
		{
			// Raises the hero level by one only when the next level is configured, and clears this
			// run's experience.
			int level = GameData.HeroData.level;
			level++;
			LvData lv = JsonDataMgr.GetLvDataByLevel(level);
			if (lv == null)
			{
				return;
			}
			GameData.HeroData.level = level;
			GameData.CurGameRoundData.Exp = 0;
			Game.MusicMgr.GetMe().PlayAudioByName("upgrade");
		}

		public static void AddPlayerExp(float exp)//如果可以的话把溢出经验传递过去
		{
			int playerLevel = GameData.PlayerData.Level;
			float curExp = GameData.PlayerData.Exp;
			// Same overflow scheme as AddRoleExp, applied to the profile level using the gift
			// level table.
			GiftLevelData lv = JsonDataMgr.GetGiftLevelDataByName(playerLevel);
			if (lv == null)
			{
				return;
			}
			curExp += exp;
			if (curExp >= lv.Exp)
			{
				int newLevel = GameData.PlayerData.Level + 1;
				GiftLevelData newlv = JsonDataMgr.GetGiftLevelDataByName(newLevel);
				if (newlv == null)
				{
					GameData.PlayerData.Exp = lv.Exp;//因为后面要判等限制
					return;//如果没有配置就等于满了
				}
				Game.MusicMgr.GetMe().PlayAudioByName("upgrade");
				GameData.PlayerData.Level = newLevel;
				GameData.PlayerData.Exp = 0;
				//计算溢出
				AddPlayerExp(curExp - lv.Exp);
			}
			else
			{
				GameData.PlayerData.Exp = curExp;
			}
		}

		/// <summary>
		/// Counts a finished run and raises difficulty by one, capped at 3.
		/// </summary>
		public static void AddGameRound()
		{
			GameData.PlayerData.GameRoundNum++;
			string heroName = GameData.HeroData.name;
			GameData.PlayerData.secretHero++;
			GameData.PlayerData.Heroes[heroName]++;
			GameData.PlayerData.difficulty++;
			if (GameData.PlayerData.difficulty > 3)
			{
				GameData.PlayerData.difficulty = 3;
			}
			// Keeps difficultyLock one above difficulty once it is reached: difficulty going from
			// 1 to 2 with a lock of 2 moves the lock to 3, and at difficulty 3 it becomes 4.
			if (GameData.PlayerData.difficulty >= GameData.PlayerData.difficultyLock)
			{
				//难度增加
				GameData.PlayerData.difficultyLock = GameData.PlayerData.difficulty + 1;
			}
		}

		/// <summary>
		/// Passed by ref so the caller gets the boosted amount. Only gains are boosted, and each
		/// jinbi skill multiplies again: 100 with two 0.1 bonuses becomes 100 × 1.1 × 1.1 = 121.
		/// </summary>
		public static void AddGold(ref float gold)
		{
			if (gold > 0)
			{
				List<SkillData> list = new List<SkillData>(GameData.BackpackData.curSkills);
				foreach (var item in GameData.BackpackData.curEquips)
				{
					if (item != null)
					{
						foreach (var current in item.skills)
						{
							SkillData skillData = JsonDataMgr.GetSkillDataByName(current);
							if (skillData == null)
							{
								Debug.Log("skill_config没有这个角色:" + current);
							}
							else
							{
								list.Add(skillData);
							}
						}
					}
				}
				foreach (var item in list)
				{
					if (item != null)
					{
						SpecialData data = JsonDataMgr.GetSpecialDataByName(item.Xiaoguo1.Special);
						if (data != null && data.Type.Equals("jinbi"))
						{
							gold *= (1 + data.Float["1"]);
						}
					}
				}
			}
			GameData.CurGameRoundData.Gold += gold;
			// Losses are applied unboosted, and the total never goes below 0.
			if (GameData.CurGameRoundData.Gold < 0)
			{
				GameData.CurGameRoundData.Gold = 0;
			}
		}

		public static float GetGold()
		{
			return GameData.CurGameRoundData.Gold;
		}

		public static string GetGoldStr()
		{
			// The cast truncates toward zero, so 12.9 gold shows as "12".
			return (int)GameData.CurGameRoundData.Gold + "";
		}

		public static void SetMaxTili(int tili)
		{
			GameData.SceneData.MaxTili = tili;
			GameData.SceneData.Tili = GetMaxTili();
		}

		/// <summary>
		/// Base MaxTili plus each xingdong bonus from current skills and from equipped items'
		/// skills; the bonuses are truncated to int one at a time.
		/// </summary>
		public static int GetMaxTili()
		{
			int tili = GameData.SceneData.MaxTili;
			List<SkillData> list = new List<SkillData>(GameData.BackpackData.curSkills);
			foreach (var item in GameData.BackpackData.curEquips)
			{
				if (item != null)
				{
					foreach (var current in item.skills)
					{
						SkillData skillData = JsonDataMgr.GetSkillDataByName(current);
						if (skillData == null)
						{
							Debug.Log("skill_config没有这个角色:" + current);
						}
						else
						{
							list.Add(skillData);
						}
					}
				}
			}
			foreach (var item in list)
			{
				if (item != null)
				{
					SpecialData data = JsonDataMgr.GetSpecialDataByName(item.Xiaoguo1.Special);
					if (data != null && data.Type.Equals("xingdong"))
					{
						tili += (int)data.Float["1"];
					}
				}
			}
			return tili;
		}

		/// <summary>
		/// Negative values are ignored and anything above the max is clamped, then the main scene's
		/// text is refreshed when a main scene exists.
		/// </summary>
		public static void SetTili(int tili)
		{
			if (tili < 0)
			{
				return;
			}
			int maxTiLi = GetMaxTili();
			if (tili > maxTiLi)
			{
				tili = maxTiLi;
			}
			GameData.SceneData.Tili = tili;
			if (Scene.MainScene.GetMe())
			{
				var tiliText = Scene.MainScene.GetMe().tili;
				tiliText.text = tili + "";
				tiliText.GetComponent<Animator>().speed = 1;
			}
		}

		public static int GetTili()
		{
			return GameData.SceneData.Tili;
		}

		/// <summary>
		/// Adds the haoyun bonuses from the same skill set the other bonus getters use, starting
		/// from 0.
		/// </summary>
		public static int Gethaoyun()
		{
			int luck = 0;
			List<SkillData> list = new List<SkillData>(GameData.BackpackData.curSkills);
			foreach (var item in GameData.BackpackData.curEquips)
			{
				if (item != null)
				{
					foreach (var current in item.skills)
					{
						SkillData skillData = JsonDataMgr.GetSkillDataByName(current);
						if (skillData == null)
						{
							Debug.Log("skill_config没有这个角色:" + current);
						}
						else
						{
							list.Add(skillData);
						}
					}
				}
			}
			foreach (var item in list)
			{
				if (item != null)
				{
					SpecialData data = JsonDataMgr.GetSpecialDataByName(item.Xiaoguo1.Special);
					if (data != null && data.Type.Equals("haoyun"))
					{
						luck += (int)data.Float["1"];
					}
				}
			}
			return luck;
		}

		/// <summary>
		/// Adds the tanlan bonuses, starting from 0.
		/// </summary>
		public static int GetCardCountEx()
		{
			int count = 0;
			List<SkillData> list = new List<SkillData>(GameData.BackpackData.curSkills);
			foreach (var item in GameData.BackpackData.curEquips)
			{
				if (item != null)
				{
					foreach (var current in item.skills)
					{
						SkillData skillData = JsonDataMgr.GetSkillDataByName(current);
						if (skillData == null)
						{
							Debug.Log("skill_config没有这个角色:" + current);
						}
						else
						{
							list.Add(skillData);
						}
					}
				}
			}
			foreach (var item in list)
			{
				if (item != null)
				{
					SpecialData data = JsonDataMgr.GetSpecialDataByName(item.Xiaoguo1.Special);
					if (data != null && data.Type.Equals("tanlan"))
					{
						count += (int)data.Float["1"];
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Starts from 3 visible choices; CurLevel1Change uses this value as its sceneCount.
		/// </summary>
		public static int GetSceneCountEx()
		{
			int count = 3;
			List<SkillData> list = new List<SkillData>(GameData.BackpackData.curSkills);
			foreach (var item in GameData.BackpackData.curEquips)
			{
				if (item != null)
				{
					foreach (var current in item.skills)
					{
						SkillData skillData = JsonDataMgr.GetSkillDataByName(current);
						if (skillData == null)
						{
							Debug.Log("skill_config没有这个角色:" + current);
						}
						else
						{
							list.Add(skillData);
						}
					}
				}
			}
			foreach (var item in list)
			{
				if (item != null)
				{
					SpecialData data = JsonDataMgr.GetSpecialDataByName(item.Xiaoguo1.Special);
					if (data != null && data.Type.Equals("qitu"))
					{
						count += (int)data.Float["1"];
					}
				}
			}
			return count;
		}

		public static bool HasCardInBackpack(string name)
		{
			foreach (KeyValuePair<string, BackCard> item in GameData.BackpackData.cards)
			{
				// Compares keys one by one with exact ordinal matching, the same result
				// ContainsKey gives on this dictionary.
				if (item.Key.Equals(name))
				{
					return true;
				}
			}
			return false;
		}


		public static void AddCurHp(float value)
		{
			float total = RoleMgr.GetMe().Player.GetMaxHp();
			var curValue = GameData.HeroData.CurChangeValue.curHp;
			float newValue = curValue + value;
			// HP is kept between 1 and max, so changes here never bring it to 0.
			if (newValue < 1)
			{
				Debug.Log("在事件中死亡!!!");
				newValue = 1f;
			}
			if (newValue > total)
			{
				newValue = total;
			}
			GameData.HeroData.CurChangeValue.curHp = newValue;
			if (Scene.MainScene.GetMe())
			{
				Scene.MainScene.GetMe().UpdateHp();
			}
		}

		public static void AddCurMp(float value)
		{
			float total = RoleMgr.GetMe().Player.GetMaxMp();
			var curValue = GameData.HeroData.CurChangeValue.curMp;
			float newValue = curValue + value;
			// MP is clamped to the range 0 to max; UpdateHp is also what refreshes the display
			// after MP changes.
			if (newValue < 0)
			{
				newValue = 0;
			}
			if (newValue > total)
			{
				newValue = total;
			}
			GameData.HeroData.CurChangeValue.curMp = newValue;
			if (Scene.MainScene.GetMe())
			{
				Scene.MainScene.GetMe().UpdateHp();
			}
		}




	}
}
