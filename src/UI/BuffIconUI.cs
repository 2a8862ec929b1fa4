/*
 * Shows a buff's description panel while its icon is held down and hides it on release. Update
 * counts frames during a press. The panel object is handed in through UpdateUi, which also hides
 * it at once.
 */
using Data;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class BuffIconUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool _isTouch;
        public BuffData cardData;
        public GameObject des;
        private int _timer;

        public void SetDesUiShowOrHide(bool flag)
        {
            des.SetActive(flag);
        }

        public void UpdateUi(BuffData data, GameObject ui)
        {
            des = ui;
            cardData = data;
            SetDesUiShowOrHide(false);
        }

        /// <summary>
        /// The panel appears once the frame count exceeds longPressTime. The count then restarts,
        /// so a long hold keeps re-showing it.
        /// </summary>
        private void Update()
        {
            if (!_isTouch)
            {
                return;
            }
            _timer++;
            if (_timer <= CommonConfig.longPressTime)
            {
                return;
            }
            _timer = 0;
            SetDesUiShowOrHide(true);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _isTouch = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _timer = 0;
            _isTouch = false;
            SetDesUiShowOrHide(false);
        }
    }
}
