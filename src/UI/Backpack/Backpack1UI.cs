/*
 * Drives the backpack screen. It mirrors FileMgr.GameData.BackpackData into five areas: worn
 * skills, worn equipment, skill upgrade buttons, bag equipment and bag cards. It also writes
 * drag-and-drop results back into that data. Each change runs in the same order: it changes the
 * BackpackData lists, destroys the dragged object, then calls UpdateUi, which destroys and
 * recreates every item object from the data, so only the data lists persist between actions.
 * DragUI components on the created items call Pack2Cur or Cur2Pack when a drag ends, and slot
 * numbers are parsed from child names such as "skill bg3" as 1-based and stored 0-based.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using Data;
using Game;
using UnityEngine;
using UnityEngine.UI;
namespace UI.Backpack
{
    public class Backpack1UI : MonoBehaviour
    {
        //获得方法
        private static Backpack1UI _instance;
        /// <summary>
        /// DragUI tests GetMe() with Unity's object-to-bool conversion, which is false both for
        /// null and for a destroyed instance, so its backpack branch runs only while this screen
        /// exists.
        /// </summary>
        public static Backpack1UI GetMe()
        {
            return _instance;
        }
        public Transform curEquipPack;//装备装备包
        public Transform curSkillPack;//技能装备包
        public Transform skillUpPack;//技能升级包
        public Transform equipPack;//装备背包
        public Transform skillPack;//技能背包
        /// <summary>
        /// The center/equips_overtake panel found in Awake; DragUI raises it to last sibling while
        /// a worn weapon is dragged and returns it to first sibling when the drag ends.
        /// </summary>
        public UnityEngine.Transform back;
        public Button button;
        public Button exit;//退出
        /// <summary>
        /// Drop destination read by Pack2Cur: its name selects the action ("drop", "skill bgN",
        /// "weapon bgN"), and while it is null a drop from the bag does nothing.
        /// </summary>
        [HideInInspector]
        public Transform curTarget = null;//目标装备装备包
        /// <summary>
        /// Cur2Pack moves a worn item back to the bag only while this is non-null.
        /// </summary>
        [HideInInspector]
        public Transform curEquipBack = null;//目标装备装备包
        /// <summary>
        /// Overlays set by UpdateEnable: enableUi2 shows when hand slot 0 holds a two-handed item,
        /// enableUi1 when hand slot 1 does.
        /// </summary>
        public Transform enableUi1;
        public Transform enableUi2;
        private void Awake()
        {
            _instance = this;
            // The child paths are fixed; if one is missing, Transform.Find returns null and the
            // chained call throws.
            exit = transform.Find("right up").Find("Close").GetComponent<Button>();
            exit.onClick.AddListener(Tuichu);
            back = this.transform.Find("center").Find("equips_overtake");
            back.gameObject.AddComponent<EquipBackUI>();
            // Kept as first sibling so it draws behind the slots until a worn weapon is dragged.
            back.SetAsFirstSibling();
            for (int i = 1; i < 8; i++)
            {
                Transform skillup = skillUpPack.Find("skill up"+i);
                if (skillup == null)
                {
                    continue;
                }
                // skillup is declared inside the loop body, so each listener captures its own
                // button rather than the last one.
                skillup.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Click_levelup(skillup);
                });
            }
            // Builds the first view; UpdateEnable reads curEquips[0] and curEquips[1], so that
            // list needs at least two entries.
            UpdateUi();
            UpdateEnable();
        }

        private void UpdateEnable()
        {
            // Both overlays are hidden first, so only the current hand layout decides which one
            // shows.
            List<EquipProperty> equips = FileMgr.GameData.BackpackData.curEquips;
            enableUi1.gameObject.SetActive(false);
            enableUi2.gameObject.SetActive(false);
            if (equips[0]?.type == EquipType.twohand)
            {
                enableUi2.gameObject.SetActive(true);
            }
            if (equips[1]?.type == EquipType.twohand)
            {
                enableUi1.gameObject.SetActive(true);
            }
        }
        //更新UI
        public void UpdateUi()
        {            
            transform.Find("center").Find("price").Find("Text").GetComponent<Text>().text = FileMgr.GetGoldStr();
            UpdateCurSkills();
            UpdateCurWeapons();
            UpdateEquipPack();
            UpdateSkillPack();
            UpdateSkillUp();
        }
        private void UpdateSkillUp()
        {
            // A worn skill's upgrade button shows only when the first bag card with the same Card
            // has enough copies for the next level. Level 1 needs CommonConfig.cardLevel2Need,
            // level 2 needs cardLevel3Need, and level 3 or above never shows it. For example, with
            // cardLevel2Need = 3, a level-1 skill with 2 matching copies keeps the button hidden;
            // a third copy shows it.
            Dictionary<string, BackCard> cards = Data.FileMgr.GameData.BackpackData.cards;
            List<SkillData> skills = Data.FileMgr.GameData.BackpackData.curSkills;
            for (int i = 1; i < 8; i++)
            {
                Transform skillup = skillUpPack.Find("skill up" + i);
                if (skillup == null)
                {
                    continue;
                }
                skillup.gameObject.SetActive(false);
                // curSkills needs at least seven entries, one per slot, with null for an empty
                // slot.
                SkillData cur = skills[i - 1];
                if (cur == null)//空
                {
                    continue;
                }
                foreach (KeyValuePair<string, BackCard> pair in cards)
                {
                    if (!pair.Value.SkillData.Card.Equals(cur.Card) || cur.Level > 2)
                    {
                        continue;
                    }
                    if (cur.Level == 1 && pair.Value.Count >= CommonConfig.cardLevel2Need)
                    {
                        skillup.gameObject.SetActive(true);
                    }
                    if (cur.Level == 2 && pair.Value.Count >= CommonConfig.cardLevel3Need)
                    {
                        skillup.gameObject.SetActive(true);
                    }
                    break;
                }
            }

        }
        //技能升级
        private void Click_levelup(Transform btn)
        {
            Debug.Log("aaaaaa:" + btn.name);
            if (btn.name.IndexOf("skill up", StringComparison.Ordinal) < 0)
            {
                return;
            }
            // "skill up3" loses its prefix, becomes 3, and gives slot index 2.
            int index = Convert.ToInt32(btn.name.Replace("skill up", ""))-1;
            List<SkillData> skills = Data.FileMgr.GameData.BackpackData.curSkills;
            Dictionary<string, BackCard> cards = Data.FileMgr.GameData.BackpackData.cards;
            SkillData cur = skills[index];
            if (cur == null)//空
            {
                return;
            }
            // The next skill id keeps Number up to and including its last underscore and appends
            // Level + 1, so "abc_1" at level 1 looks up "abc_2"; with no underscore LastIndexOf
            // gives -1 and the id is only the new level number.
            int num = cur.Number.LastIndexOf("_", StringComparison.Ordinal);
            SkillData nextSkill = Data.JsonDataMgr.GetSkillDataByName(cur.Number.Substring(0, num + 1) + (cur.Level + 1));
            if (nextSkill == null)
            {
                return;
            }
            // The slot now holds the next skill, while cur still holds the old one, so the card
            // loop below decides the cost from the old level.
            skills[index] = nextSkill;
            foreach (KeyValuePair<string, BackCard> pair in cards)
            {
                if (!pair.Value.SkillData.Card.Equals(cur.Card))
                {
                    continue;
                }
                // Copies are removed one call at a time through FileMgr.RemoveCard: cardLevel2Need
                // calls for a level-1 skill, cardLevel3Need calls for a level-2 one; only the
                // first card whose Card matches is charged.
                if (cur.Level == 1 && pair.Value.Count >= CommonConfig.cardLevel2Need)
                {
                    for (int j = 0; j < CommonConfig.cardLevel2Need; j++)
                    {
                        Data.FileMgr.RemoveCard(pair.Value.SkillData);
                    }
                }
                if (cur.Level == 2 && pair.Value.Count >= CommonConfig.cardLevel3Need)
                {
                    for (int j = 0; j < CommonConfig.cardLevel3Need; j++)
                    {
                        Data.FileMgr.RemoveCard(pair.Value.SkillData);
                    }
                }
                break;
            }
            MusicMgr.GetMe().PlayAudioByName("upgrade");
            // Rebuilding also reruns UpdateSkillUp, which hides the button again if the new level
            // or the remaining copies no longer qualify.
            UpdateUi();
        }
        //初始化装备卡片
        private void UpdateCurSkills()
        {
            //删除缓存是因为会移动位置，所以更新下位置
            foreach (Transform item in equipPack.transform)
            {
                Destroy(item.gameObject);
            }
            // Slots "skill bg1" to "skill bg7" map to curSkills[0..6]; each is emptied and, when a
            // skill is worn, refilled with a new card object given a DragUI.
            for (int i = 1; i < 8; i++)
            {
                Transform pack = curSkillPack.Find("skill bg" + i);
                if (pack == null)
                {
                    continue;
                }
                foreach (Transform item in pack.transform)
                {
                    Destroy(item.gameObject);
                }
                SkillData cur = FileMgr.GameData.BackpackData.curSkills[i - 1];
                if (cur == null)//空
                {
                    continue;
                }
                GameObject obj = SceneMgr.CardUI(pack, new BackCard { SkillData = cur });
                if (obj == null)
                {
                    continue;
                }
                obj.AddComponent<DragUI>();
            }
        }
        //初始化装备
        private void UpdateCurWeapons()
        {
            // Slots "weapon bg1" to "weapon bg5" map to curEquips[0..4]: Equip2Weapon keeps 0 and
            // 1 for hand items, 2 for clothes and 3 and up for ornaments.
            for (int i = 1; i < 6; i++)
            {
                Transform pack = curEquipPack.Find("weapon bg" + i);
                if (pack == null)
                {
                    // A missing slot ends the whole method, so later slots are not refreshed.
                    return;
                }
                //删除孩子
                foreach (Transform item in pack.transform)
                {
                    // The child named "Image" belongs to the slot itself and survives the clear;
                    // every other child is an item object.
                    if (!item.name.Equals("Image"))
                    {
                        Destroy(item.gameObject);
                    }
                }
                EquipProperty cur = FileMgr.GameData.BackpackData.curEquips[i-1];
                if (cur == null)//空
                {
                    continue;
                }
                GameObject obj = SceneMgr.EquipUI(pack, cur);
                if (obj == null)
                {
                    continue;
                }
                obj.AddComponent<DragUI>();
            }
        }
        //初始化装备包
        private void UpdateEquipPack()
        {
            //删除缓存是因为会移动位置，所以更新下位置
            foreach (Transform item in equipPack.transform)
            {
                Destroy(item.gameObject);
            }
            List<EquipProperty> pack = FileMgr.GameData.BackpackData.equips;
            int i = 0;
            foreach (EquipProperty item in pack)
            {
                //越界
                if (++i > 16)
                {
                    return;
                }
                GameObject obj = SceneMgr.EquipUI(equipPack,item);
                if (obj==null)
                {
                    continue;
                }
                obj.AddComponent<DragUI>();
            }
        }
        //初始化技能包
        private void UpdateSkillPack()
        {
            //删除缓存是因为会移动位置，所以更新下位置
            foreach (Transform item in skillPack.transform)
            {
                Destroy(item.gameObject);
            }
            Dictionary<string, BackCard> pack = FileMgr.GameData.BackpackData.cards;
            // Each dictionary entry gets one card object; the entry's Count holds how many copies
            // it stands for.
            foreach (var item in pack)
            {
                GameObject obj = SceneMgr.CardUI(skillPack, item.Value);
                if (obj == null)
                {
                    continue;
                }
                obj.AddComponent<DragUI>();
            }
        }
        //包裹到装备区域
        public void Pack2Cur(Transform t)
        {
            //移到具体区域
            if (curTarget == null)
            {
                return;
            }
            //drop
            if (curTarget.name.Equals("drop"))
            {
                // Dropping on "drop" deletes the item's data from the bag.
                DeleteTarget(t);
                return;
            }
            //card2skill
            if (curTarget.name.IndexOf("skill bg",StringComparison.Ordinal) > -1)
            {
                // "skill bg4" gives index 3.
                int index = Convert.ToInt32(curTarget.name.Replace("skill bg",""))-1;
                Card2Skill(t, index);
                return;
            }
            //equip2equipBg
            if (curTarget.name.IndexOf("weapon bg", StringComparison.Ordinal) > -1)
            {
                // "weapon bg2" gives index 1.
                int index = Convert.ToInt32(curTarget.name.Replace("weapon bg", "")) - 1;
                Equip2Weapon(t, index);
            }
        }
        //装备区域到包裹
        public void Cur2Pack(Transform t)
        {
            //移到具体区域
            if (curEquipBack == null)
            {
                return;
            }
            // Both prefixes are stripped, so a parent named "weapon bg2" or "skill bg2" gives
            // index 1; a card goes no further because Weapon2Equip returns when t has no
            // Weapon1UI.
            int index = Convert.ToInt32(t.parent.name.Replace("weapon bg", "").Replace("skill bg", "")) - 1;
            Weapon2Equip(t, index);
        }
        //从装备栏到，背包
        private void Weapon2Equip(Transform t, int index)
        {
            Weapon1UI weapon = t.GetComponent<Weapon1UI>();
            if (weapon == null)
            {
                return;
            }
            if (t.gameObject == null)
            {
                return;
            }
            List<EquipProperty> pack = FileMgr.GameData.BackpackData.curEquips;
            // If FileMgr.AddEquip returns false, the worn slot and the object are left untouched;
            // the slot is cleared only after the bag accepts the item.
            if (!FileMgr.AddEquip(weapon.equipProperty))
            {
                return;
            }
            Destroy(t.gameObject);
            pack[index] = null;
            UpdateUi();
            // UpdateEnable is not called on this path, so the two-handed overlays are hidden
            // directly.
            if (weapon.equipProperty.type == EquipType.twohand)
            {
                enableUi1.gameObject.SetActive(false);
                enableUi2.gameObject.SetActive(false);
            }
            MusicMgr.GetMe().PlayAudioByName("weapon");
        }
        //换装备
        private void Equip2Weapon(Transform t, int index)
        {
            Weapon1UI weapon = t.GetComponent<Weapon1UI>();
            if (weapon == null)
            {
                return;
            }
            EquipProperty old = null;
            List<EquipProperty> pack = FileMgr.GameData.BackpackData.equips;
            List<EquipProperty> pack2 = FileMgr.GameData.BackpackData.curEquips;
            //类型要判断
            EquipType type = weapon.equipProperty.type;
            // Slot rules by index: one- and two-handed items go only to 0 or 1, clothes only to 2,
            // ornaments only to 3 or higher; any other type passes unchecked.
            if (type == EquipType.onehand || type == EquipType.twohand)
            {
                if (index > 1)
                {
                    return;
                }
            }
            else if (type == EquipType.clothes)
            {
                if (index != 2)
                {
                    return;
                }
            }
            else if (type == EquipType.ornament)
            {
                if (index < 3)
                {
                    return;
                }
            }
            //两件特殊情况，
            if (weapon.equipProperty.type == EquipType.onehand)
            {
                // A two-handed item in hand slot 0 goes back to the bag. If slot 0 is empty and
                // the dragged item is the one worn in slot 1, the move is refused, because the
                // empty-target branch below fills the target without clearing the source.
                EquipProperty twohand1 = pack2[0];
                if (twohand1 != null)//有两手的情况，双手要偷到单手位置
                {
                    if (twohand1.type == EquipType.twohand)
                    {
                        pack.Add(twohand1);
                        pack2[0] = null;
                    }
                }
                else//有一件单手装备在对面，但是cur没装备
                {
                    if (pack2[1] != null && weapon.equipProperty == pack2[1])
                    {
                        Debug.Log("aaaaa1");
                        return;
                    }
                }
                // Mirror of the slot 0 check, for hand slot 1.
                EquipProperty twohand2 = pack2[1];
                if (twohand2 != null)//有两手的情况，双手要偷到单手位置
                {
                    if (twohand2.type == EquipType.twohand)
                    {
                        pack.Add(twohand2);
                        pack2[1] = null;
                    }
                }
                else//有一件单手装备在对面，但是cur没装备
                {
                    if (pack2[0] != null && weapon.equipProperty == pack2[0])
                    {
                        Debug.Log("aaaaa0");
                        return;
                    }
                }
            }
            else if (weapon.equipProperty.type == EquipType.twohand)
            {
                // A two-handed item empties both hand slots into the bag, even itself when it was
                // already worn, and the bag check at the end removes it again. For example, a
                // two-hander dragged from slot 0 to slot 1 is added to the bag, slot 0 is cleared,
                // it is placed in slot 1, and then it is removed from the bag.
                EquipProperty twohand1 = pack2[0];
                if (twohand1 != null)//有两手的情况，双手要偷到单手位置
                {
                    pack.Add(twohand1);
                    pack2[0] = null;
                }
                EquipProperty twohand2 = pack2[1];
                if (twohand2 != null)//有两手的情况，双手要偷到单手位置
                {
                    pack.Add(twohand2);
                    pack2[1] = null;
                }
            }
            if (pack2[index] == null)
            {
                // Moving the only worn ornament between slots 3 and 4 is refused for the same
                // reason as the hand checks: this branch does not clear the source slot.
                if (pack2[3] == null && pack2[4] != null && weapon.equipProperty == pack2[4])
                {
                    Debug.Log("aaaaa4");
                    return;
                }
                if (pack2[4] == null && pack2[3] != null && weapon.equipProperty == pack2[3])
                {
                    Debug.Log("aaaaa3");
                    return;
                }
                pack2[index] = weapon.equipProperty;   
            }
            else
            {
                // Example: one-handed A in slot 0, B in slot 1, and A dropped on slot 1: old is B
                // and from is 0, so slot 0 gets B and slot 1 gets A.
                old = pack2[index];
                // An item moved from another worn slot leaves the displaced one in that slot.
                int from = pack2.IndexOf(weapon.equipProperty);
                if (from > -1)
                {
                    pack2[from] = old;
                }
                pack2[index] = weapon.equipProperty;
            }
            // The displaced item goes back to the bag when the new one came from the bag.
            if (pack.Contains(weapon.equipProperty))
            {
                pack.Remove(weapon.equipProperty);
                if (old != null)
                {
                    pack.Add(old);
                }
            }
            
            Destroy(t.gameObject);
            // UpdateUi rebuilds every object, and UpdateEnable then sets the two-handed overlays
            // for the new hand layout.
            UpdateUi();
            UpdateEnable();
            MusicMgr.GetMe().PlayAudioByName("weapon");
        }
        //从背包到，技能栏
        private void Card2Skill(Transform t, int index)
        {
            Card1UI card = t.GetComponent<Card1UI>();
            if (card == null)
            {
                return;
            }
            List<SkillData> skills = FileMgr.GameData.BackpackData.curSkills;
            // Only an empty skill slot accepts a card; otherwise nothing changes and the card
            // stays where DragUI put it back. Equipping costs one FileMgr.RemoveCard call.
            if (skills[index] == null)
            {
                skills[index] = card.cardData;
                FileMgr.RemoveCard(card.cardData);
                Destroy(t.gameObject);
                UpdateUi();
            }
        }
        //删除物品
        private void DeleteTarget(Transform t)
        {
            // Only data is removed here: a card through FileMgr.RemoveCard, an equipment item from
            // the bag list. The dragged object disappears when UpdateUi rebuilds the areas.
            Card1UI card = t.GetComponent<Card1UI>();
            if (card != null)
            {
                FileMgr.RemoveCard(card.cardData);
            }
            Weapon1UI equip = t.GetComponent<Weapon1UI>();
            if (equip != null)
            {
                FileMgr.GameData.BackpackData.equips.Remove(equip.equipProperty);
            }
            UpdateUi();
        }

        /// <summary>
        /// Leaves through SceneMgr.MainScene(false); the Close button calls it, and so does Escape
        /// on Android through Update.
        /// </summary>
        public void Tuichu()
        {
            SceneMgr.MainScene(false);
        }
        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    Tuichu();
                }
            }
        }

    }
}
