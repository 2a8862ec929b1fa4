/*
 * A tooltip panel for a medic item, showing its image, name and effect text. It is filled by
 * MedicUI through UpdateUi and keeps a link back to that MedicUI, so a click on the tooltip asks
 * the item to hide it. GetDes is static and is also used by the reward popup.
 */
using Data;
using Entity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UI
{
    public class MedicDesUI : MonoBehaviour, IPointerClickHandler
    {
        private MedicUI _medicUi;

        /// <summary>
        /// The name label shows data.des. The effect line comes from GetDes.
        /// </summary>
        public void UpdateUi(MedicProperty data, MedicUI ui)
        {
            _medicUi = ui;
            var trans = transform.Find("medic").Find("medic des");
            var image = trans.Find("Image").GetComponent<Image>();
            var name = trans.Find("name").GetComponent<Text>();
            var shuxing = trans.Find("shuxing").GetComponent<Text>();
            var texture2D = Resources.Load("Image/" + data.pic) as Texture2D;
            if (texture2D != null)
            {
                var spriteframe = Sprite.Create(texture2D,
                    new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);

                image.sprite = spriteframe;
            }

            shuxing.text = GetDes(data);
            name.text = data.des;
        }

        /// <summary>
        /// Starts with a newline and adds each effect formatted by WeaponDesUI.GetStr, followed by
        /// a space. For example, two effects give "\nA B ", and no effects give just "\n".
        /// </summary>
        public static string GetDes(MedicProperty cardData)
        {
            var des = "\n";
            foreach (var e in cardData.Effect)
            {
                des += WeaponDesUI.GetStr(e.Key, e.Value) + " ";
            }

            return des;
        }

        /// <summary>
        /// Hiding goes through the owner, which also resets its long-press state.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (_medicUi != null)
            {
                _medicUi.HideDes();
            }
        }
    }
}
