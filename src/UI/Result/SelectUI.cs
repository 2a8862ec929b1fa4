/*
 * Makes a card or equip entry selectable: Awake hides its Texiao highlight, and a click passes the
 * entry's transform to every selection panel whose GetMe returns a live instance.
 */
using Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.Result
{
    public class SelectUI : MonoBehaviour, IPointerClickHandler
    {
        private void Awake()
        {
            Transform tra = this.transform.Find("Texiao");
            if (tra != null)
            {
                tra.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Panels are checked one by one, not as else-if, so two open panels would both get the
        /// click; a destroyed panel's GetMe result tests false under Unity's object check.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (UI.Ready.GiftCardUI.GetMe())
            {
                UI.Ready.GiftCardUI.GetMe().ChooseCard(this.transform);
            }

            
            if (ChooseCardUI.GetMe())
            {
                ChooseCardUI.GetMe().ChooseCard(this.transform);
            }
            
            if (ChooseWeaponUI.GetMe())
            {
                ChooseWeaponUI.GetMe().ChooseCard(this.transform);
            }
            
            if (ChooseCardUnlockUI.GetMe())
            {
                ChooseCardUnlockUI.GetMe().ChooseCard(this.transform);
            }
            
            if (SkillDropUI.GetMe())
            {
                SkillDropUI.GetMe().ChooseCard(this.transform);
            }
            
            if (Shop1UI.GetMe())
            {
                Shop1UI.GetMe().ChooseCard(this.transform);
            }
            
            if (CardSellUI.GetMe())
            {
                CardSellUI.GetMe().ChooseCard(this.transform);
            }

            if (EquipSellUI.GetMe())
            {
                EquipSellUI.GetMe().ChooseCard(this.transform);
            }
        }
    }
}
