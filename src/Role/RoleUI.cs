/*
 * Drives the on-screen display of one fighting role: its sprite and facing, its health, shield and
 * lagging bars, its action-timer dial, and, when the role is the scene's selected hero or enemy
 * target, the matching bars, numbers and buff icons in FightScene's heroInfo or enemyInfo. Awake
 * wires the child renderers by name. Init binds the BaseRole, and every method that reads Role
 * needs Init to have run first. SetHpBar and SetSheildBar store the targets that Update_1f then
 * eases the lagging bars toward. Update_round accumulates action time and calls Role.Action each
 * time a turn fills.
 */
using Data;
using Game;
using DropHp;
using Scene;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

namespace Role
{
    public class RoleUI : MonoBehaviour
    {
        /// <summary>
        /// Set by Init; the bar, round and buff methods all read it.
        /// </summary>
        [HideInInspector] public BaseRole Role;
        public Transform target;
        public Transform roleUI;
        public Transform dropHp;
        public Transform yindao;
        public SpriteRenderer yindaoBar;
        public TextMesh yindaoName;
        public Material material;
        public SpriteRenderer blood;
        public SpriteRenderer armor;
        public SpriteRenderer blood2;
        public SpriteRenderer armor2;
        private Animator _animator;
        public GameObject choose2;

        /// <summary>
        /// Facing sign from Init; it mirrors roleUI's x scale, and Att uses it to choose which way
        /// the role steps.
        /// </summary>
        public int Direct;
        /// <summary>
        /// Target widths for the lagging blood2 and armor2 bars; SetHpBar and SetSheildBar write
        /// them and Update_1f moves the bars toward them.
        /// </summary>
        private float _hpTarget;
        private float _armorTarget;
        /// <summary>
        /// Accumulated round time; Update_round multiplies it by the role's speed to get turn
        /// progress, and the role acts when that reaches 100.
        /// </summary>
        private float _actionTime;

        void Awake()
        {
            _animator = GetComponent<Animator>();
            // A full bar is x scale 1; SetHpBar later shrinks it to the health fraction.
            blood.transform.localScale = new Vector3(1, 1, 1);
            // Awake overwrites any inspector value of material, choose2, blood2, armor2, yindaoBar
            // and yindaoName with children found by name, so each of those children must exist or
            // GetComponent is called on a null Find result.
            material = transform.Find("action").GetComponent<SpriteRenderer>().material;
            choose2 = transform.Find("choose2").gameObject;
            choose2.SetActive(false);
            Transform e = blood.transform.parent;
            blood2 = e.Find("blood 2").GetComponent<SpriteRenderer>();
            armor2 = e.Find("blood armor 2").GetComponent<SpriteRenderer>();

            yindaoBar = yindao.Find("yingdao").GetComponent<SpriteRenderer>();
            yindaoName = yindao.Find("Name").GetComponent<TextMesh>();
        }

        public void Shutdown()
        {
            // Unity's overloaded == treats a destroyed object as null, so a call after destruction
            // does nothing.
            if (this == null)
            {
                return;
            }
            Destroy(gameObject);
        }

        public void Init(int direct, BaseRole role)
        {
            Role = role;
            Direct = direct;
            // direct 1 gives x scale -1 and direct -1 gives 1, mirroring the role to face its
            // side.
            roleUI.localScale = new Vector3(-1f * direct, 1f, 1f);
            // Buffs refresh before the image is loaded, so they still update when the image is
            // missing and the method returns early.
            Role.BuffControl.UpdateActiveBuffs();
            Texture2D texture2D = Resources.Load("Image/" + role.Config.Pic) as Texture2D;
            if (texture2D == null)
            {
                // With no image the default sprite stays and the config scale below is never
                // applied.
                return;
            }
            // Pivot (0.5, 0) anchors the sprite at its bottom centre, so it stands on the
            // transform's position.
            Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0));
            roleUI.Find("role").GetComponent<SpriteRenderer>().sprite = sprite;
            // This multiplies the current scale rather than setting it: scale 1.2 on a unit
            // transform gives 1.2.
            transform.localScale *= role.Config.scale;
        }

        /// <summary>
        /// Eases the lagging bars (blood2, armor2) toward the targets _hpTarget/_armorTarget that SetHpBar and
        /// SetSheildBar store, moving by time per call. When within CommonConfig.bloodLowChange
        /// they snap to the target, which stops them from oscillating around it.
        /// </summary>
        public void Update_1f(float time)
        {
            if (blood2 == null)
            {
                return;
            }
            float hpScale = 0;
            float armorScale = 0;
            float currstate = blood2.transform.localScale.x;
            // Example with time 0.1 and a gap larger than bloodLowChange: current 0.8 and target
            // 0.5 give 0.7 on this call, then 0.6, until the gap drops below the threshold.
            if (System.Math.Abs(currstate - _hpTarget) < CommonConfig.bloodLowChange)
            {
                hpScale = _hpTarget;
            }
            else
            {
                if (currstate > _hpTarget)
                {
                    hpScale = currstate - time;
                }
                if (currstate < _hpTarget)
                {
                    hpScale = currstate + time;
                }
            }
            // The bar group is shown only while the lagging health width is below 1; at full
            // health with no shield it reaches 1 and the group is hidden.
            blood.transform.parent.gameObject.SetActive(hpScale - 1 < 0);
            blood2.transform.localScale = new Vector3(hpScale, 1, 1);
            // The armor bar is eased the same way, starting from armor2's current width.
            currstate = armor2.transform.localScale.x;
            if (System.Math.Abs(currstate - _armorTarget) < CommonConfig.bloodLowChange)
            {
                armorScale = _armorTarget;
            }
            else
            {
                if (currstate > _armorTarget)
                {
                    armorScale = currstate - time;
                }
                if (currstate < _armorTarget)
                {
                    armorScale = currstate + time;
                }
            }
            armor2.transform.localScale = new Vector3(armorScale, 1, 1);
            if (FightScene.GetMe() == null)
            {
                return;
            }
            // Copies the lagging widths onto the target panel, whose bars use a 0.1 base scale; if
            // the role is both hero and enemy target, both branches run.
            if (FightScene.GetMe().TargetHero == Role)
            {
                FightScene.GetMe().heroInfo.Find("bloodbar/blood 2").localScale = new Vector3(hpScale * 0.1f, 0.1f, 0.1f);
                FightScene.GetMe().heroInfo.Find("bloodbar/bloodarmor 2").localScale = new Vector3(armorScale * 0.1f, 0.1f, 0.1f);
            }
            if (FightScene.GetMe().TargetEnemy == Role)
            {
                FightScene.GetMe().enemyInfo.Find("bloodbar/blood 2").localScale = new Vector3(hpScale * 0.1f, 0.1f, 0.1f);
                FightScene.GetMe().enemyInfo.Find("bloodbar/bloodarmor 2").localScale = new Vector3(armorScale * 0.1f, 0.1f, 0.1f);
            }
        }

        public void SetAction(float value)
        {
            _actionTime = value;
        }

        public bool Update_round(float time)
        {
            _actionTime += time;
            float speed = Role.GetCurSpeed();
            // _Angle sweeps from 0 to 360 as progress goes from 0 to 100, since 100 × 3.6 = 360.
            material.SetFloat("_Angle", _actionTime * speed * 3.6f);
            // Example: at speed 20, progress reaches 100 when _actionTime hits 5, which takes 50
            // calls of 0.1. The timer resets before Role.Action, so the next turn starts from
            // zero.
            if (_actionTime * speed >= 100)
            {
                _actionTime = 0;
                Role.Action();
                // Returns false on the call in which the role acts and true on every other call.
                return false;
            }
            return true;
        }

        public void SetHpBar(float cur, float max)
        {
            if (blood == null)
            {
                return;
            }
            // Dividing by max plus shield leaves room on the same bar for the shield segment that
            // SetSheildBar draws.
            float sheild = Role.GetCurSheild();
            float num = 0;
            if (System.Math.Abs(max) > 0)
            {
                // Example: cur 50, max 100 and shield 25 give 50 / 125 = 0.4. When max is 0, num
                // stays 0 rather than dividing by zero.
                num = cur / (max + sheild);
            }
            _hpTarget = num;
            // The front bar jumps straight to the new value; only blood2 lags behind it, through
            // Update_1f.
            blood.transform.localScale = new Vector3(num, 1, 1);
            if (FightScene.GetMe() == null)
            {
                return;
            }
            if (FightScene.GetMe().TargetHero == Role)
            {
                FightScene.GetMe().heroInfo.Find("bloodbar/blood").localScale = new Vector3(num * 0.1f, 0.1f, 0.1f);
                Transform findNum = FightScene.GetMe().heroInfo.Find("bloodbar/blood_num");
                // The value is floored and formatted with the invariant culture, so 49.9 shows as
                // 49.
                findNum.Find("hp").GetComponent<Text>().text = Mathf.Floor(cur).ToString(System.Globalization.CultureInfo.InvariantCulture);
                findNum.Find("maxhp").GetComponent<Text>().text = Mathf.Floor(max).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (FightScene.GetMe().TargetEnemy == Role)
            {
                FightScene.GetMe().enemyInfo.Find("bloodbar/blood").localScale = new Vector3(num * 0.1f, 0.1f, 0.1f);
                Transform findNum = FightScene.GetMe().enemyInfo.Find("bloodbar/blood_num");
                findNum.Find("hp").GetComponent<Text>().text = Mathf.Floor(cur).ToString(System.Globalization.CultureInfo.InvariantCulture);
                findNum.Find("maxhp").GetComponent<Text>().text = Mathf.Floor(max).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public void SetMpBar(float cur, float max)
        {
            float num = 0;
            if (System.Math.Abs(max) > 0)
            {
                // Example: 30 of 120 mana gives 0.25; when max is 0 the bar is left empty.
                num = cur / max;
            }
            if (FightScene.GetMe() == null)
            {
                return;
            }
            if (FightScene.GetMe().TargetHero == Role)
            {
                // Mana bars use a 0.07 base scale, where the health bars use 0.1.
                FightScene.GetMe().heroInfo.Find("bloodbar/mana").localScale = new Vector3(num * 0.07f, 0.07f, 0.07f);
                Transform findNum = FightScene.GetMe().heroInfo.Find("bloodbar/mana_num");
                findNum.Find("mp").GetComponent<Text>().text = Mathf.Floor(cur).ToString(System.Globalization.CultureInfo.InvariantCulture);
                findNum.Find("maxmpp").GetComponent<Text>().text = Mathf.Floor(max).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (FightScene.GetMe().TargetEnemy == Role)
            {
                FightScene.GetMe().enemyInfo.Find("bloodbar/mana").localScale = new Vector3(num * 0.07f, 0.07f, 0.07f);
                Transform findNum = FightScene.GetMe().enemyInfo.Find("bloodbar/mana_num");
                findNum.Find("mp").GetComponent<Text>().text = Mathf.Floor(cur).ToString(System.Globalization.CultureInfo.InvariantCulture);
                findNum.Find("maxmpp").GetComponent<Text>().text = Mathf.Floor(max).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            // Ends by redrawing the shield bar from the role's current shield, so any mana refresh
            // also refreshes the armor bar.
            SetSheildBar(Role.GetCurSheild(), 0);
        }

        public void SetSheildBar(float cur, float max)
        {
            if (armor == null)
            {
                return;
            }
            // Health plus shield over max health plus shield: hp 50, max 100 and shield 25 give 75
            // / 125 = 0.6, so the armor bar reaches past the 0.4 health bar by the shield's share.
            float num = (Role.GetCurHp() + cur) / (Role.GetMaxHp() + cur);
            _armorTarget = num;
            armor.transform.localScale = new Vector3(num, 1, 1);
            if (FightScene.GetMe() == null)
            {
                return;
            }

            if (FightScene.GetMe().TargetHero == Role)
            {
                FightScene.GetMe().heroInfo.Find("bloodbar/bloodarmor").localScale = new Vector3(num * 0.1f, 0.1f, 0.1f);
                Transform findNum = FightScene.GetMe().heroInfo.Find("bloodbar/blood_num");
                Text find = findNum.Find("shield").GetComponent<Text>();

                // With no shield the number is cleared and the "Text (1)" object is hidden.
                if (cur > 0)
                {
                    find.text = Mathf.Floor(cur).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    findNum.Find("Text (1)").gameObject.SetActive(true);
                }
                else
                {
                    findNum.Find("shield").GetComponent<Text>().text = "";
                    findNum.Find("Text (1)").gameObject.SetActive(false);
                }
            }
            if (FightScene.GetMe().TargetEnemy == Role)
            {
                FightScene.GetMe().enemyInfo.Find("bloodbar/bloodarmor").localScale = new Vector3(num * 0.1f, 0.1f, 0.1f);
                Transform findNum = FightScene.GetMe().enemyInfo.Find("bloodbar/blood_num");
                Text find = findNum.Find("shield").GetComponent<Text>();
                find.text = Mathf.Floor(cur).ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (cur > 0)
                {
                    find.text = Mathf.Floor(cur).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    findNum.Find("Text (1)").gameObject.SetActive(true);
                }
                else
                {
                    findNum.Find("shield").GetComponent<Text>().text = "";
                    findNum.Find("Text (1)").gameObject.SetActive(false);
                }
            }
        }

        public void UpdateBuff(List<Skill.Buffs.BaseBuff> buffs)
        {
            if (FightScene.GetMe() == null)
            {
                return;
            }
            Transform lay = null;
            // If the role is both hero and enemy target, the enemy panel is used because it is
            // checked last.
            if (FightScene.GetMe().TargetHero == Role)
            {
                lay = FightScene.GetMe().heroInfo.Find("touxiang/buff");
            }
            if (FightScene.GetMe().TargetEnemy == Role)
            {
                lay = FightScene.GetMe().enemyInfo.Find("touxiang/buff");
            }
            // A role not shown in either panel has no buff row to draw.
            if (lay == null)
            {
                return;
            }
            foreach (Transform child in lay)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old icons remain
                // until then.
                Destroy(child.gameObject);
            }
            foreach (var buff in buffs)
            {
                var obj = Instantiate(Resources.Load("Profabs/bufficon"), lay, false) as GameObject;
                if (obj != null)
                {
                    obj.transform.localPosition = Vector3.zero;
                    // Remaining time is floored to one decimal place: 3.47 shows as 3.4.
                    var time = (Mathf.Floor(buff.Time * 10) / 10).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    obj.transform.Find("Time").GetComponent<Text>().text = time;

                    Texture2D texture2D = Resources.Load("Image/" + buff.BuffData.Pic) as Texture2D;
                    if (texture2D != null)
                    {
                        Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
                        obj.transform.Find("Image").GetComponent<Image>().sprite = sprite;
                    }
                    // Each icon gets a child description panel with the buff's name and text, and
                    // BuffIconUI is attached only when that panel loads.
                    var buffdes = Instantiate(Resources.Load("Profabs/buffdes"), obj.transform, false) as GameObject;
                    if (buffdes != null)
                    {
                        buffdes.transform.localPosition = Vector3.zero;
                        var buff2 = buffdes.transform.Find("Image");
                        buff2.Find("name").GetComponent<Text>().text = buff.BuffData.Des_name;
                        buff2.Find("des").GetComponent<Text>().text = buff.BuffData.Des;

                        obj.AddComponent<BuffIconUI>();
                        obj.GetComponent<BuffIconUI>().UpdateUi(buff.BuffData, buffdes);
                    }
                }
            }
        }
    }
}
