/*
 * Shows a CardTagData description on a label and wires the button so clicks pass this tag to
 * GiftTypeUI when one exists; each UpdateUi call adds another click listener.
 */
using Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Ready
{
    public class CardTagUI: MonoBehaviour
    {
        public Text text;
        public CardTagData cardTagData;
        public void UpdateUi(CardTagData data)
        {
            this.cardTagData = data;
            text.text = data.Des;
            transform.GetComponent<Button>().onClick.AddListener(click);
        }

        private void click()
        {
            if (GiftTypeUI.GetMe())
            {
                GiftTypeUI.GetMe().ChooseTag(transform);
            }
        }
    }
}
