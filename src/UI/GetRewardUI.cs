/*
 * Shows a reward popup with one of five panels (gold, card, weapon, medic or quality), chosen by a
 * type string, and runs a caller-supplied callback when it is dismissed. Init must run first. It
 * stores the callback, wires every panel's button to Click_OK, shows only the matching panel and
 * fills it from the description, icon name or item lists. Click_OK runs the callback at most once
 * and then destroys the popup.
 */
using System;
using System.Collections.Generic;
using Data;
using Entity;
using Game;
using UI.Result;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class GetRewardUI : MonoBehaviour
    {
        /// <summary>
        /// Callback for dismissal; Click_OK clears it after one call.
        /// </summary>
        private Action func_ok;

        /// <summary>
        /// Only the list that matches the type is read: c for "card", w for "weapon" and m for
        /// "medic". An unknown type leaves every panel's active state as it was.
        /// </summary>
        public void Init(string type, string des, string icon, Action ok, List<SkillData> c = null,
            List<EquipProperty> w = null, List<MedicProperty> m = null, string title = null)
        {
            func_ok = ok;
            // A null title keeps the card title text already set on the prefab.
            if (title != null)
                transform.Find("center").Find("Card").Find("title").Find("Text").GetComponent<Text>().text =
                    title;
            // All five buttons go to the same handler, so whichever panel is visible closes the
            // popup the same way.
            transform.Find("center").Find("Gold").Find("Button").GetComponent<Button>().onClick
                .AddListener(Click_OK);
            transform.Find("center").Find("Card").Find("Button").GetComponent<Button>().onClick
                .AddListener(Click_OK);
            transform.Find("center").Find("weapon").Find("Button").GetComponent<Button>().onClick
                .AddListener(Click_OK);
            transform.Find("center").Find("Medic").Find("Button").GetComponent<Button>().onClick
                .AddListener(Click_OK);
            transform.Find("center").Find("Quality").Find("Button").GetComponent<Button>().onClick
                .AddListener(Click_OK);
            var gold = transform.Find("center").Find("Gold");
            var card = transform.Find("center").Find("Card");
            var weapon = transform.Find("center").Find("weapon");
            var medic = transform.Find("center").Find("Medic");
            var quality = transform.Find("center").Find("Quality");

            switch (type)
            {
                case "gold":
                    gold.gameObject.SetActive(true);
                    card.gameObject.SetActive(false);
                    weapon.gameObject.SetActive(false);
                    medic.gameObject.SetActive(false);
                    quality.gameObject.SetActive(false);
                    gold.Find("Text").GetComponent<Text>().text = des;
                    // Icons load from Resources under "Image/". A missing texture keeps the
                    // prefab's default sprite. The sprite covers the whole texture, with its pivot
                    // at the bottom-left corner.
                    if (icon != null)
                    {
                        var texture2D = Resources.Load("Image/" + icon) as Texture2D;
                        if (texture2D != null)
                        {
                            var spriteframe = Sprite.Create(texture2D,
                                new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);

                            gold.Find("Image").Find("Image").GetComponent<Image>().sprite = spriteframe;
                        }
                    }

                    break;
                // Builds one card widget per skill under the bg container and adds a SelectUI to
                // each.
                case "card":
                    gold.gameObject.SetActive(false);
                    card.gameObject.SetActive(true);
                    weapon.gameObject.SetActive(false);
                    medic.gameObject.SetActive(false);
                    quality.gameObject.SetActive(false);
                    var bg = card.Find("Image").Find("bg");
                    if (c != null)
                        foreach (var skillData in c)
                        {
                            var ui = SceneMgr.CardUI(bg, new BackCard() {SkillData = skillData});
                            // A null widget ends Init at once, so later cards are not built and
                            // the layout is not refitted.
                            if (ui == null) return;
                            ui.AddComponent<SelectUI>();
                        }

                    // The container and then its parent are refitted horizontally, so the panel
                    // widens to fit however many widgets were added.
                    bg.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
                    bg.parent.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
                    break;
                // Works like the card case, but builds equipment widgets from w.
                case "weapon":
                    gold.gameObject.SetActive(false);
                    card.gameObject.SetActive(false);
                    weapon.gameObject.SetActive(true);
                    medic.gameObject.SetActive(false);
                    quality.gameObject.SetActive(false);
                    var bg2 = weapon.Find("Image").Find("bg");
                    if (w != null)
                        foreach (var equip in w)
                        {
                            var ui = SceneMgr.EquipUI(bg2, equip);
                            if (ui == null) return;
                            ui.AddComponent<SelectUI>();
                        }

                    bg2.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
                    bg2.parent.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
                    break;
                // Only the first medic property is described, so a non-null m must hold at least
                // one entry. The des argument is not used here.
                case "medic":
                    gold.gameObject.SetActive(false);
                    card.gameObject.SetActive(false);
                    weapon.gameObject.SetActive(false);
                    medic.gameObject.SetActive(true);
                    quality.gameObject.SetActive(false);
                    // The text comes from MedicDesUI.GetDes, the same formatter the long-press
                    // medic tooltip uses.
                    if (m != null)
                        medic.Find("Text").GetComponent<Text>().text = MedicDesUI.GetDes(m[0]);
                    if (icon != null)
                    {
                        var texture2D = Resources.Load("Image/" + icon) as Texture2D;
                        if (texture2D != null)
                        {
                            var spriteframe = Sprite.Create(texture2D,
                                new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);

                            medic.Find("Image").Find("Image").GetComponent<Image>().sprite = spriteframe;
                        }
                    }

                    break;
                // Shows des as plain text, for stat rewards such as luck, HP/MP or level gains
                // from the event screens.
                case "quality":
                    gold.gameObject.SetActive(false);
                    card.gameObject.SetActive(false);
                    weapon.gameObject.SetActive(false);
                    medic.gameObject.SetActive(false);
                    quality.gameObject.SetActive(true);
                    quality.Find("Text").GetComponent<Text>().text = des;
                    if (icon != null)
                    {
                        var texture2D = Resources.Load("Image/" + icon) as Texture2D;
                        if (texture2D != null)
                        {
                            var spriteframe = Sprite.Create(texture2D,
                                new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);

                            quality.Find("Image").Find("Image").GetComponent<Image>().sprite = spriteframe;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Also registered on all five buttons in Init.
        /// </summary>
        public void Click_OK()
        {
            if (func_ok != null)
            {
                func_ok();
                // Clearing the callback keeps a second click from running it again before the
                // destroy takes effect at the end of the frame.
                func_ok = null;
            }

            Destroy(gameObject);
        }
    }
}
