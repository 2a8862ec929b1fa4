/*
 * Displays one equipment entry and shows its description on a long press. UpdateUi fills the icon,
 * background and rarity-tinted Texiao highlight from the EquipProperty. Pointer down starts a
 * frame counter in Update; once it passes CommonConfig.longPressTime the description is shown
 * through SceneMgr.EquipDesUi, and pointer up hides it again.
 */
using Data;
using Entity;
using Game;
using UI.Result;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class Weapon1UI: MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool _isTouch = false;

        [HideInInspector]
        public bool isDrag = false;

        public EquipProperty equipProperty;

        private int _timer = 0;
        
        public void UpdateUi(EquipProperty equipData)
        {
            this.equipProperty = equipData;
          // Textures load from Resources under Image/; a missing texture leaves the prefab's
          // sprite in place.
          Texture2D tex = Resources.Load("Image/" + equipData.icon) as Texture2D;
          if(tex!=null)
            {
                Sprite sp = Sprite.Create(tex, new Rect(0F, 0F, tex.width, tex.height), Vector2.zero);
                this.transform.Find("mask").Find("Image").GetComponent<Image>().sprite = sp;
            }

          WeaponRareData weaponRareData = JsonDataMgr.GetWeaponRareDataByName(equipData.rare);
          // Texiao gets the rarity colour and starts hidden; the selection panels' ChooseCard
          // turns it on.
          this.transform.Find("Texiao").GetComponent<Image>().color = new Color(weaponRareData.R, weaponRareData.G, weaponRareData.B);
          this.transform.Find("Texiao").gameObject.SetActive(false);

          Texture2D tex2 = Resources.Load("Image/" + equipData.bg) as Texture2D;
          if (tex2 != null)
          {
              Sprite sp = Sprite.Create(tex2, new Rect(0F, 0F, tex2.width, tex2.height), Vector2.zero);
              this.transform.Find("bg").GetComponent<Image>().sprite = sp;
          }

        }

        public void SetDesUiShowOrHide(bool flag)
        {
            if (this.isDrag)
            {
                return;
            }
            SceneMgr.EquipDesUi(this.equipProperty, flag, this);
        }

        private void Update()
        {
            if (!this._isTouch)
            {
                return;
            }

            // Counts frames, not seconds: with longPressTime 30 the description shows on the 31st
            // held frame, and the reset below repeats the show call every 31 frames while the
            // pointer stays down.
            this._timer++;

            if (this._timer <= CommonConfig.longPressTime)
            {
                return;
            }

            this._timer = 0;

            SetDesUiShowOrHide(true);
        }

        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            this._isTouch = true;
        }

        public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            HideDes();
        }

        public void HideDes()
        {
            this._timer = 0;
            this._isTouch = false;
            SetDesUiShowOrHide(false);
        }
    }
}
