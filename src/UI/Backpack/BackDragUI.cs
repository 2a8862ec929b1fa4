/*
 * Forwards pointer and drag events from this element to the components on the direct children of
 * `target`, so pressing or dragging this area acts on the card or weapon it holds. Enter and exit
 * set or clear `target` as the backpack's current target. For a target named "drop", they also
 * toggle the sibling "texiao" object. Press and release go to Card1UI and Weapon1UI, while drag
 * begin, drag and end go to DragUI's Back-prefixed methods. Only immediate children of `target`
 * are visited, never deeper descendants.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.Backpack
{
    public class BackDragUI : MonoBehaviour, 
    IPointerEnterHandler , IPointerExitHandler , IPointerDownHandler , IPointerUpHandler , IBeginDragHandler , IDragHandler , IEndDragHandler
    {
        /// <summary>
        /// Must be assigned in the inspector, because every handler below dereferences it without a
        /// check.
        /// </summary>
        public Transform target;
        public void OnPointerEnter(PointerEventData eventData)
        {
            // The guard skips the assignment when no Backpack1UI instance is reachable; Unity's
            // bool conversion also counts a destroyed instance as false.
            if (Backpack1UI.GetMe())
            {
                Backpack1UI.GetMe().curTarget = target;
            }

            // Only a target named exactly "drop" has an effect object, looked up by name among its
            // parent's children.
            if (target.name.Equals("drop"))
            {
                target.parent.Find("texiao").gameObject.SetActive(true);

            }

            foreach (Transform child in target)
            {
                DragUI dragUI = child.GetComponent<DragUI>();
                if (dragUI != null)
                {
                    dragUI.OnPointerEnter(eventData);
                }
            }
        }
        
        public void OnPointerExit(PointerEventData eventData)
        {
            if (Backpack1UI.GetMe())
            {
                // Exit clears the shared field no matter which BackDragUI set it last.
                Backpack1UI.GetMe().curTarget = null;
            }
            
            if (target.name.Equals("drop"))
            {
                target.parent.Find("texiao").gameObject.SetActive(false);
            }

            foreach (Transform child in target)
            {
                DragUI dragUI = child.GetComponent<DragUI>();
                if (dragUI != null)
                {
                    dragUI.OnPointerExit(eventData);
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            foreach (Transform trans in target)
            {
                // One child may carry both Card1UI and Weapon1UI, and each one found receives the
                // press.
                Card1UI card = trans.GetComponent<Card1UI>();
                if (card != null)
                {
                    card.OnPointerDown(eventData);
                }
                Weapon1UI weapon = trans.GetComponent<Weapon1UI>();
                if (weapon != null)
                {
                    weapon.OnPointerDown(eventData);
                }
            }
         
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            foreach (Transform trans in target)
            {
                Card1UI card = trans.GetComponent<Card1UI>();
                if (card != null)
                {
                    card.OnPointerUp(eventData);
                }

                Weapon1UI weapon = trans.GetComponent<Weapon1UI>();
                if (weapon != null)
                {
                    weapon.OnPointerUp(eventData);
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Drag events go to DragUI's Back-prefixed entry points, whereas enter and exit above
            // call its pointer handlers directly.
            foreach (Transform child in target)
            {
                DragUI dragUI = child.GetComponent<DragUI>();
                if (dragUI != null)
                {
                    dragUI.BackOnBeginDrag(eventData);
                }
            }
          
        }

        public void OnDrag(PointerEventData eventData)
        {
            foreach (Transform child in target)
            {
                DragUI dragUI = child.GetComponent<DragUI>();
                if (dragUI != null)
                {
                    dragUI.BackOnDrag(eventData);
                }
            }
            
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            foreach (Transform child in target)
            {
                DragUI dragUI = child.GetComponent<DragUI>();
                if (dragUI != null)
                {
                    dragUI.BackOnEndDrag(eventData);
                }
            }
           
        }
    }
}
