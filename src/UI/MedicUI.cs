/*
 * An inventory medic icon that shows its tooltip after a long press. Pointer down starts a frame
 * counter in Update. Once the counter passes CommonConfig.longPressTime, SceneMgr shows the
 * description through SetDesUiShowOrHide. Pointer up, or a click on the tooltip, calls HideDes,
 * which resets the counter and hides the tooltip. While isDrag is set, both show and hide requests
 * are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;
using Game;
using Entity;
using UnityEngine.EventSystems;

namespace UI
{
    public class MedicUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler

    {
        private bool _isTouch;
        [HideInInspector] public bool isDrag;
        public MedicProperty data;

        private int _timer;

        public void UpdateUi(MedicProperty medicData)
        {
            data = medicData;
            var texture2D = Resources.Load("Image/" + data.pic) as Texture2D;
            if (texture2D != null)
            {
                var spriteframe = Sprite.Create(texture2D,
                    new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);

                transform.GetComponent<Image>().sprite = spriteframe;
            }
        }

        public void SetDesUiShowOrHide(bool flag)
        {
            // While dragging, neither show nor hide reaches SceneMgr.
            if (isDrag) return;
            SceneMgr.MedicDesUi(data, flag, this);
        }

        // Update is called once per frame
        void Update()
        {
            if (!_isTouch)
                return;


            // Counts frames, not seconds. With longPressTime 30, the tooltip appears on the 31st
            // held frame. The counter then resets, so the show call repeats every 31 frames while
            // the press is held.
            _timer++;
            if (_timer <= CommonConfig.longPressTime)
                return;
            _timer = 0;

            SetDesUiShowOrHide(true);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _isTouch = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            HideDes();
        }

        /// <summary>
        /// Public so the tooltip can close itself through its owner.
        /// </summary>
        public void HideDes()
        {
            _timer = 0;
            _isTouch = false;
            SetDesUiShowOrHide(false);
        }
    }
}
