/*
 * Fills one card widget from a backpack card and opens the shared description view on a long
 * press. Awake caches the child parts and hides the effect and cooldown, so it must run before
 * UpdateUi. UpdateUi loads the sprites, title, type flag and rarity colours. Update, OnPointerDown
 * and HideDes run the press timer, and isDrag blocks the description while the card is being
 * dragged.
 */
using Data;
using Game;
using UI.Result;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class Card1UI : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {
        [HideInInspector]
        public Image icon;
        [HideInInspector]
        public Text tittle;
        [HideInInspector]
        public Text des;
        [HideInInspector]
        public Text type;
        [HideInInspector]
        public Image typebg;
        [HideInInspector]
        public bool isDrag;
    
        /// <summary>
        /// Skill shown by the widget; UpdateUi sets it and SceneMgr.CardDesUi receives it.
        /// </summary>
        public SkillData cardData;
        private bool _isTouch;
        private int _timer;

        private void Awake()
        {
            var btn = transform.Find("Button");
            icon = transform.Find("Image").GetComponent<Image>();
            tittle = btn.Find("Text").GetComponent<Text>();
            des = btn.Find("Des").GetComponent<Text>();
            type = btn.Find("Type").GetComponent<Text>();
            typebg = btn.Find("Typebg").GetComponent<Image>();
            transform.Find("Texiao").gameObject.SetActive(false);
            transform.Find("Button").GetComponent<Button>().enabled = false;
            transform.Find("Button").Find("cd").gameObject.SetActive(false);
        }

        public void SetDesUiShowOrHide(bool flag)
        {
            // While the card is dragged the description is neither shown nor hidden, so an open
            // one stays open.
            if (isDrag)
            {
                return;
            }
            SceneMgr.CardDesUi(cardData, flag, this);
        }

        public void UpdateUi(BackCard card)
        {
            // A null card or skill leaves the widget unchanged, including any earlier content.
            if (card?.SkillData == null)
            {
                return;
            }
            var skill = card.SkillData;
            cardData = skill;
            var card2D = Resources.Load("Image/" + skill.Pic1) as Texture2D;
            if (card2D != null)
            {
                // Each texture becomes a full-size sprite pivoted at its bottom-left corner
                // (Vector2.zero).
                var s = Sprite.Create(card2D, new Rect(0, 0, card2D.width, card2D.height), Vector2.zero);
                icon.sprite = s;
            }
            des.text = skill.Des;
            // The title text is built from the name and level, followed by a second part derived
            // from the level alone.
            tittle.text = CommonConfig.CardTittleFont(skill.Des_name, skill.Level) + CommonConfig.CardTittleRareFont(skill.Level);
            type.text = skill.Des_type;
            var typeTex = Resources.Load("Ui/" + GetTypeBg(skill.Skill_type)) as Texture2D;
            if (typeTex != null)
            {
                var s = Sprite.Create(typeTex, new Rect(0, 0, typeTex.width, typeTex.height), Vector2.zero);
                typebg.sprite = s;
            }
            // Rarity data recolours the effect and swaps both card backgrounds. When no entry
            // exists for skill.rare, the previous backgrounds stay.
            var data = JsonDataMgr.GetCardPicData(skill.rare);
            if (data != null)
            {
                transform.Find("Texiao").GetComponent<Image>().color = new Color(data.R,data.G,data.B);
                var bg1Tex = Resources.Load("Ui/" + data.Bg1) as Texture2D;
                var img = transform.Find("Button").Find("cardbg").GetComponent<Image>();
                if (img != null && bg1Tex != null)
                {
                    img.sprite = Sprite.Create(bg1Tex, new Rect(0, 0, bg1Tex.width, bg1Tex.height), Vector2.zero);
                }
                var bg2Tex = Resources.Load("Ui/" + data.Bg2) as Texture2D;
                var renderer = transform.Find("Button").Find("carddes").GetComponent<Image>();
                renderer.sprite = Sprite.Create(bg2Tex, new Rect(0, 0, bg2Tex.width, bg2Tex.height), Vector2.zero);
            }
            // The cooldown and lock marks are always hidden on this widget.
            transform.Find("Button").Find("cd").gameObject.SetActive(false);
            transform.Find("Button").Find("lock").gameObject.SetActive(false);
            // The count label is turned off first, so a reused widget shows no old count once the
            // count drops to 1.
            transform.Find("Button").Find("num").gameObject.SetActive(false);
            if (card.Count > 1)
            {
                var group = transform.Find("Button").Find("num");
                group.gameObject.SetActive(true);
                group.GetComponent<Text>().text = "X" + card.Count;
            }
        }

        void Update()
        {
            if (!_isTouch)
            {
                return;
            }
            // Counts frames, not seconds, so the press delay depends on the frame rate. Once
            // longPressTime is exceeded the description opens and the counter restarts.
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
            HideDes();
        }

        /// <summary>
        /// Stops the press timer and asks SceneMgr to close the description; CardDesUI also calls
        /// it when its view is clicked.
        /// </summary>
        public void HideDes()
        {
            _timer = 0;
            _isTouch = false;
            SetDesUiShowOrHide(false);
        }

        /// <summary>
        /// Maps a skill type to its flag image name: 0..3 give flag1..flag4, e.g. 2 gives flag3,
        /// and any other value falls back to flag1.
        /// </summary>
        public static string GetTypeBg(int type)
        {
            switch (type)
            {
                case 0:
                    return "flag1";
                case 1:
                    return "flag2";
                case 2:
                    return "flag3";
                case 3:
                    return "flag4";
                default:
                    return "flag1";
            }
        }
    }
}
