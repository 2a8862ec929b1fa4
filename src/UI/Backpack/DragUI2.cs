/*
 * Lets a battle skill card be cast by dragging an arrow from it to a target, while the card itself
 * stays put. BeginDrag creates the arrow through SceneMgr.PointUI and records its base. Drag turns
 * the arrow toward the pointer and stretches its body. EndDrag destroys the arrow and casts the
 * slot's skill, unless the release is low on the screen or the player cannot act. The On* handlers
 * skip everything while SceneMgr.SingleDesUi is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace UI.Backpack
{
    //持有技能技能
    public class DragUI2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private Vector2 _dragStartPos;
        private Transform _outline;
        private GameObject _point;
        private void Awake()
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
            Card1UI card = transform.GetComponent<Card1UI>();
            if (card != null)
            {
                card.isDrag = true;
            }
            _point = Game.SceneMgr.PointUI(transform);
            // The arrow's base in screen space; Drag measures the angle and the length from it.
            _dragStartPos = _point.transform.position;
        }

        public void Drag(PointerEventData eventData)
        {
            _point.transform.rotation = CaculateRotation(eventData.position, _dragStartPos);
            _point.transform.Find("top").position = eventData.position;
            // Dividing by the canvas scale turns pointer pixels into canvas units: 300 pixels at
            // scale 0.5 gives a body 600 units tall, always 256 wide.
            float offset =Vector2.Distance(eventData.position, _dragStartPos) / GameObject.Find("Canvas").transform.localScale.y;
            _point.transform.Find("body").GetComponent<RectTransform>().sizeDelta = new Vector2(256f, offset);
        }

        public void EndDrag(PointerEventData eventData)
        {
            if (_point != null)
            {
                Destroy(_point);
                _point = null;
            }
            Card1UI card = transform.GetComponent<Card1UI>();
            if (card != null)
            {
                card.isDrag = false;
            }
            // A release below 368 canvas units counts as a cancel.
            if (eventData.position.y < 368f * GameObject.Find("Canvas").transform.localScale.y)
            {
                return;
            }
            // The arrow is already gone at this point, so an action refused here needs no further
            // cleanup.
            if (!GameMgr.GetMe().canEnter)
            {
                Game.SceneMgr.MessageBox3Ui("行动中");
                return;
            }
            //战斗界面，可以拖动到目标身上释放
            var role = Game.RoleMgr.GetMe().Target;
            // Only a card in a "skill bgN" slot casts; N-1 is the skill index, aimed at the
            // current target when there is one.
            string skillName = transform.parent.name;
            if (skillName.IndexOf("skill bg", System.StringComparison.Ordinal) < 0)
            {
                return;
            }
            int index = System.Convert.ToInt32(skillName.Replace("skill bg", ""));
            if (role == null)
            {
                Game.RoleMgr.GetMe().Player.OnSkill(index - 1);
                return;
            }
            Game.RoleMgr.GetMe().Player.OnSkill(role.parent.name, role.name, index - 1);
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
            if (Game.SceneMgr.SingleDesUi != null)
            {
                return;
            }
            BeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (Game.SceneMgr.SingleDesUi != null)
            {
                return;
            }
            Drag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (Game.SceneMgr.SingleDesUi != null)
            {
                return;
            }
            EndDrag(eventData);
        }
        /// <summary>
        /// Vector2.Angle is unsigned (0 to 180), so an offset to the right is mirrored to 360 -
        /// angle. For example, offset (1, 0) gives 90, then 270, which turns the arrow's up axis
        /// toward +x.
        /// </summary>
        private Quaternion CaculateRotation(Vector2 currentPos, Vector2 middlePos)
        {
            Vector2 up = Vector2.up;
            Vector2 offset = currentPos - middlePos;
            float angle = Vector2.Angle(up, offset);
            if (offset.x > 0)
            {
                angle = 360 - angle;
            }
            return Quaternion.Euler(new Vector3(0, 0, angle));
        }
    }
}
