/*
 * Shows an enlarged card: UpdateUi redraws the inner skill card, fills the detail list through
 * SceneMgr and remembers which widget opened it. A click anywhere on it calls HideDes on whichever
 * of the card widget and the skill icon were given; either may be null.
 */
using Data;
using Game;
using UI.Result;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class CardDesUI : MonoBehaviour,IPointerClickHandler
    {
        public Transform list;
        public Transform card;
        private Card1UI _cardUi;
        private SkillIconUI _iconUi;

        private void Awake()
        {
            card = transform.Find("skill");
        }

        public void UpdateUi(SkillData cardData, Card1UI ui, SkillIconUI iconUi)
        {
            _cardUi = ui;
            _iconUi = iconUi;
            card.GetComponent<Card1UI>().UpdateUi(new BackCard() { SkillData = cardData });
            SceneMgr.SkillDesUI(list, cardData);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_cardUi != null)
            {
                _cardUi.HideDes();
            }
            if (_iconUi != null)
            {
                _iconUi.HideDes();
            }
        }
    }
}
