/*
 * Fills a description panel for one piece of equipment. Worn items in the same slot group are
 * added first as comparison entries, then the item itself, all through SceneMgr.EquipDesUi2 into
 * list. A click on the panel asks the owning card UI to hide it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Entity;

namespace UI
{
    public class EquipDesUI : MonoBehaviour,IPointerClickHandler
    {
        public Transform list;
        private Weapon1UI _cardUi;
        /// <summary>
        /// In curEquips, slots 0 and 1 hold hand items, 2 holds clothes, and 3 and 4 hold
        /// ornaments. A worn item that is the shown item itself is skipped so it is not listed
        /// twice. Any other type shows only the item itself.
        /// </summary>
        public void UpdateUi(EquipProperty equipProperty, Weapon1UI ui)
        {
            _cardUi = ui;
            var backpackData = Data.FileMgr.GameData.BackpackData;
            List<EquipProperty> equipsToShow = new List<EquipProperty>(backpackData.curEquips);

            if (equipProperty.type == EquipType.onehand || equipProperty.type == EquipType.twohand)
            {
                EquipProperty hand1 = equipsToShow[1];
                if (hand1 != null && equipProperty != hand1)
                {
                    Game.SceneMgr.EquipDesUi2(list, hand1,true,false);
                }
                EquipProperty hand0 = equipsToShow[0];
                if (hand0 != null && equipProperty != hand0)
                {
                    Game.SceneMgr.EquipDesUi2(list, hand0, true, false);
                }
            }
            else if (equipProperty.type == EquipType.clothes)
            {
                EquipProperty cloth = equipsToShow[2];
                if (cloth != null && equipProperty != cloth)
                {
                    Game.SceneMgr.EquipDesUi2(list, cloth, true, false);
                }
            }
            else if (equipProperty.type == EquipType.ornament)
            {
                EquipProperty ornament0 = equipsToShow[3];
                if (ornament0 != null && equipProperty != ornament0)
                {
                    Game.SceneMgr.EquipDesUi2(list, ornament0, true, false);
                }
                EquipProperty ornament1 = equipsToShow[4];
                if (ornament1 != null && equipProperty != ornament1)
                {
                    Game.SceneMgr.EquipDesUi2(list, ornament1, true, false);
                }
            }
            // The shown item is added last, after any comparison entries, with the opposite pair
            // of flags.
            Game.SceneMgr.EquipDesUi2(list, equipProperty, false, true);
        }

        /// <summary>
        /// Does nothing until UpdateUi has recorded a card UI.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if(_cardUi != null)
            {
                _cardUi.HideDes();
            }
        }
    }
}
