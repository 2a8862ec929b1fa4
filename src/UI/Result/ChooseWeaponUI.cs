/*
 * Runs a multi-select equipment reward panel. Init rolls a random count of dropped equips for a
 * monster group and builds one selectable entry per equip, and every entry starts selected.
 * ChooseCard adds entries to selectEquips or removes them and toggles their Texiao highlight.
 * Confirming saves each selected equip; either button then destroys the panel and calls
 * FightScene.OnExpUI.
 */
using System.Collections.Generic;
using Data;
using Entity;
using Game;
using Scene;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Result
{
    public class ChooseWeaponUI: MonoBehaviour
    {
        public Button btn1;
        public Button btn2;
        public Transform panel;
        /// <summary>
        /// Entries currently marked to keep, in the order they were selected.
        /// </summary>
        public List<Transform> selectEquips;
        private static ChooseWeaponUI _instance;

        public static ChooseWeaponUI GetMe()
        {
            return _instance;
        }
        
        void Awake()
        {
            _instance = this;
            this.selectEquips = new List<Transform>();
            this.btn1 = this.transform.Find("center").Find("queding").GetComponent<Button>();
            this.btn2 = this.transform.Find("center").Find("close").GetComponent<Button>();

            this.btn1.onClick.AddListener(Click_OK);
            this.btn2.onClick.AddListener(Click_No);
        }

        public void ChooseCard(Transform card)
        {
            if (this.selectEquips.Contains(card))
            {
                Transform tra2 = card.Find("Texiao");
                if (tra2 != null)
                {
                    tra2.gameObject.SetActive(false);
                }
                this.selectEquips.Remove(card);
            }
            else
            {
                Transform tra2 = card.Find("Texiao");
                if (tra2 != null)
                {
                    tra2.gameObject.SetActive(true);
                }
                this.selectEquips.Add(card);
            }

        }

        public void Init(MonsterGroupData monsterGroupData)
        {
            // The count comes from DropMgr.GetRandomNumByMap applied to Weapon_num, and
            // weapon_level is passed on to the drop roll.
            int num = DropMgr.GetRandomNumByMap(monsterGroupData.Weapon_num);
            List<EquipProperty> list =  DropMgr.GetFightDropEquipList(monsterGroupData.Weapon_roll, num, monsterGroupData.weapon_level);
            InitCards(list);
        }

        private void Update()
        {
            Rect rect = this.panel.parent.GetComponent<RectTransform>().rect;
            // Unlike the card panels, this ignores the parent's localScale, so the close button
            // sits at half the unscaled width and height minus 15.
            btn2.transform.localPosition = new Vector3(rect.width / 2 - 15, rect.height / 2 - 15, 0);
        }

        private void InitCards(List<EquipProperty> list)
        {
            foreach (var v in list)
            {
                GameObject go = SceneMgr.EquipUI(panel, v);
                if (go == null)
                    continue;
                go.AddComponent<SelectUI>();
                // AddComponent runs SelectUI.Awake at once, which hides the highlight; this call
                // then selects the entry, so every drop starts checked.
                ChooseCard(go.transform);
            }
        }

        public void Click_OK()
        {
            foreach (var v in this.selectEquips)
            {
                // Entries without a Weapon1UI are skipped and not saved.
                Weapon1UI weapon1 = v.GetComponent<Weapon1UI>();
                if (weapon1 != null)
                {
                    FileMgr.AddEquip(weapon1.equipProperty);
                }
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
            FightScene.GetMe().OnExpUI();
        }
    }
}
