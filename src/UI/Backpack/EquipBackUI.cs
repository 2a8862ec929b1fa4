/*
 * Marks this transform as the backpack's current equipment area while the pointer is over it, and
 * clears that on exit; both are skipped when no Backpack1UI instance is reachable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.Backpack
{
    public class EquipBackUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (Backpack1UI.GetMe())
            {
                Backpack1UI.GetMe().curEquipBack = transform;
            }
        }
        
        public void OnPointerExit(PointerEventData eventData)
        {
            if (Backpack1UI.GetMe())
            {
                Backpack1UI.GetMe().curEquipBack = null;
            }
        }
    }
}
