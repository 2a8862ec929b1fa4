/*
 * Shows a skill icon whose description appears on a long press. OnPointerDown starts a frame
 * counter in Update, and once the counter passes longPressTime, SceneMgr.CardDesUi shows the
 * description. Releasing the pointer, or calling HideDes, resets the counter and hides it.
 */
using Data;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 卡片技能图标
    /// </summary>
    public class SkillIconUI : MonoBehaviour
    , IPointerDownHandler
    ,IEventSystemHandler
    ,IPointerUpHandler
    {
        private bool _isTouch;

        public SkillData cardData;

        /// <summary>
        /// 设置是否显示描述
        /// </summary>
        /// <param name="flag"></param>
        public void SetDesUiShowOrHide(bool flag)
        {
            SceneMgr.CardDesUi(cardData,flag,null,this);
        }

        public void UpdateUi(SkillData data)
        {
            cardData = data;
            // The image is loaded as a Texture2D and wrapped in a new sprite. If the load fails or
            // there is no "Image" child, the current sprite is kept.
            Texture2D t2d = Resources.Load("Image/"+data.Pic1) as Texture2D;
            if (t2d != null)
            {
                if (transform.Find("Image") == null)
                {
                    return;
                }
                Sprite sp=Sprite.Create(t2d,new Rect(0, 0, t2d.width, t2d.height), Vector2.zero);
                transform.Find("Image").GetComponent<Image>().sprite = sp;
            }

        }
        private int _timer;
        private void Update()
        {
            if(!_isTouch)
                return;
             // Counts frames, not seconds. Because the counter resets after showing, a held press
             // calls show again every longPressTime+1 frames. With longPressTime 30, it fires on
             // frames 31, 62 and so on.
             _timer++;
            if (_timer > CommonConfig.longPressTime)
            {
                _timer = 0;
                //按下去时
                SetDesUiShowOrHide(true);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _isTouch = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            HideDes();
        }

        public void HideDes()
        {
            _timer = 0;
            _isTouch = false;
            SetDesUiShowOrHide(false);
        }
    }
}
