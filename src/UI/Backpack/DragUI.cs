/*
 * Makes backpack items and battle skill cards draggable. Starting a drag lifts the item to the top
 * of the draw order and moves it with the pointer. Ending the drag puts it back where it started
 * before the drop is handled. While the backpack screen exists, the drop goes to Backpack1UI:
 * Pack2Cur for the standard handlers, Cur2Pack for the BackOn* ones. Otherwise a card released
 * from a "skill bgN" slot casts skill N-1. The drag methods do nothing while SceneMgr.SingleDesUi
 * is set, and a child named "Texiao" serves as a hover outline.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Backpack
{
    //背包拖动
    public class DragUI:MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler,IPointerEnterHandler,IPointerExitHandler
    {
        /// <summary>
        /// Stays Vector3.zero until a drag begins; the end handlers treat zero as "nothing stored"
        /// and skip the snap back.
        /// </summary>
        private Vector3 _oldPos = Vector3.zero;
        private Transform _outline;
        void Awake()
        {
            Transform tf = transform.Find("Texiao");
            if (tf == null)
            {
                return;
            }
            _outline = tf;
            _outline.gameObject.SetActive(false);
        }
        public void BeginDrag(PointerEventData eventData)
        {
            if (Game.SceneMgr.SingleDesUi != null)
            {
                return;
            }
            _oldPos = transform.position;
            Card1UI card = transform.GetComponent<Card1UI>();
            if (card != null)//技能可以置顶
            {
                // A card in a "skill bgN" slot is not lifted, and Drag will not move it. Its
                // EndDrag still runs, which is how a worn skill is cast in battle.
                if (transform.parent.name.IndexOf("skill bg", System.StringComparison.Ordinal) > -1)
                {
                    return;
                }
                card.isDrag = true;
            }
            Weapon1UI weapon = transform.GetComponent<Weapon1UI>();
            if (weapon != null)//技能可以置顶
            {
                weapon.isDrag = true;
                // Raises the back panel above its siblings while a worn weapon is dragged; EndDrag
                // sends it back to first sibling.
                if (transform.parent.name.IndexOf("weapon bg", System.StringComparison.Ordinal) > -1 && Backpack1UI.GetMe() != null)
                {
                    Backpack1UI.GetMe().back.SetAsLastSibling();
                }
            }
            if (transform.parent != null)
            {
                // Raising the parent slot draws the dragged item above the other slots of the same
                // container.
                transform.parent.SetAsLastSibling();
            }
           
        }

        public void Drag(PointerEventData eventData)
        {
            if (Game.SceneMgr.SingleDesUi != null)
            {
                return;
            }
            if (transform.parent.name.IndexOf("skill bg", System.StringComparison.Ordinal) > -1)
            {
                return;
            }
            transform.position = eventData.position;
        }

        public void EndDrag(PointerEventData eventData)
        {
            if (transform.name.Equals("Canvas"))
            {
                return;
            }
            if (Game.SceneMgr.SingleDesUi != null)
            {
                return;
            }
            if (transform.parent.name.IndexOf("weapon bg", System.StringComparison.Ordinal) > -1 && Backpack1UI.GetMe() != null)
            {
                Backpack1UI.GetMe().back.SetAsFirstSibling();
            }
            // The item always returns to its start; if a drop changed the data, Backpack1UI
            // rebuilds the objects instead of moving them.
            if (_oldPos != Vector3.zero)
            {
                transform.position = _oldPos;
            }
            Card1UI card = transform.GetComponent<Card1UI>();
            if (card != null)//技能可以置顶
            {
                card.isDrag = false;
            }
            Weapon1UI weapon = transform.GetComponent<Weapon1UI>();
            if (weapon != null)//技能可以置顶
            {
                weapon.isDrag = false;
            }
            // Backpack open: the drop goes to Pack2Cur and the battle branch is skipped.
            if (Backpack1UI.GetMe())
            {
                Backpack1UI.GetMe().Pack2Cur(transform);
                return;
            }
            //战斗界面，可以拖动到目标身上释放
            if (!GameMgr.GetMe().canEnter)
            {
                Game.SceneMgr.MessageBox3Ui("行动中");
                return;
            }
            // With no current target the skill is cast by slot index alone; otherwise it is aimed
            // using the target's parent name and its own name.
            var role = Game.RoleMgr.GetMe().Target;
            
            string skillName = transform.parent.name;
            if (skillName.IndexOf("skill bg", System.StringComparison.Ordinal) < 0)
            {
                return;
            }
            // "skill bg2" gives 2, passed on as index 1.
            int index = System.Convert.ToInt32(skillName.Replace("skill bg",""));
            if (role == null)
            {
                Game.RoleMgr.GetMe().Player.OnSkill(index - 1);
                return;
            }
            Game.RoleMgr.GetMe().Player.OnSkill(role.parent.name, role.name, index - 1);
        }
        //技能回退
        public void EndDrag2(PointerEventData eventData)
        {
            // Same steps as EndDrag, except the drop goes to Cur2Pack and there is no battle
            // branch.
            if (transform.name.Equals("Canvas"))
            {
                return;
            }
            if (Game.SceneMgr.SingleDesUi != null)
            {
                return;
            }
            if (transform.parent.name.IndexOf("weapon bg", System.StringComparison.Ordinal) > -1 && Backpack1UI.GetMe() != null)
            {
                Backpack1UI.GetMe().back.SetAsFirstSibling();
            }
            if (_oldPos != Vector3.zero)
            {
                transform.position = _oldPos;
            }
            Card1UI card = transform.GetComponent<Card1UI>();
            if (card != null)//技能可以置顶
            {
                card.isDrag = false;
            }
            Weapon1UI weapon = transform.GetComponent<Weapon1UI>();
            if (weapon != null)//技能可以置顶
            {
                weapon.isDrag = false;
            }
            if (Backpack1UI.GetMe())
            {
                Backpack1UI.GetMe().Cur2Pack(transform);
            }
        }
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_outline == null)
            {
                return;
            }
            _outline.gameObject.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_outline == null)
            {
                return;
            }
            _outline.gameObject.SetActive(false);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            BeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Drag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            EndDrag(eventData);
        }

        /// <summary>
        /// The BackOn* methods are not part of the handler interfaces, so the event system never
        /// calls them by itself; they differ from the On* ones only by ending with EndDrag2.
        /// </summary>
        public void BackOnBeginDrag(PointerEventData eventData)
        {
            BeginDrag(eventData);
        }

        public void BackOnDrag(PointerEventData eventData)
        {
            Drag(eventData);
        }

        public void BackOnEndDrag(PointerEventData eventData)
        {
            EndDrag2(eventData);
        }
    }
}
