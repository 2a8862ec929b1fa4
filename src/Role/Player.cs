/*
 * Player is a BaseRole whose turn waits for input: Action pauses the role manager and shows the
 * enter button, and OnAttack later hides the button, swings the equipment, unpauses the manager
 * and calls ActionEnd. In auto-fight, Action calls OnAttack itself. The stat getters return the
 * base value, some after adding gift, event, backpack and round bonuses, and they write the
 * floored result into whichever scene labels exist, so reading a stat also refreshes the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using Entity;
using System.Collections.Generic;
using System;
using Data;
using Skill;
using Skill.Skills;
using Scene;

namespace Role
{
    public class Player : BaseRole
    {
        public Player(RoleProperty data, IReadOnlyList<EquipProperty> curEquips) : base(data, curEquips)
        {

        }

        /// <summary>
        /// Highlights the position of the target chosen by the equipment's targeting mode, but only
        /// when a fight scene exists and a target was found.
        /// </summary>
        public void ShowEnemyDes()
        {
            BaseRole target = this.GetAttTarget(this.RoleEquip.GetTarget());
            if (FightScene.GetMe() && target != null)
            {
                FightScene.GetMe().ShowEnemyInfo(target.Pos);
            }

        }

        public override void Action()
        {
            // With no enemies left the turn returns before base.Action, so nothing is paused and
            // the button stays as it was.
            if (Game.RoleMgr.GetMe().Enemys.Count == 0)
            {
                return;
            }
            base.Action();
            // Pausing the manager, setting canEnter and showing the enter button opens the turn
            // for input; OnAttack undoes all three in reverse order.
            Game.RoleMgr.GetMe().OnPause(true);
            GameMgr.GetMe().canEnter = true;
            FightScene.GetMe().enterBtn.gameObject.SetActive(true);
            // OnAttack calls ActionEnd itself, so unlike Hero and Enemy no ActionEnd follows here.
            if (FightScene.GetMe().autoFight)
            {
                DealAi();
                OnAttack();
            }
        }

        /// <summary>
        /// Returns the base attack unchanged; only the labels show the floored value, so 12.7
        /// appears as 12.
        /// </summary>
        public override float GetCurAtt()
        {
            float att = base.GetCurAtt();
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().att.text = Mathf.FloorToInt(att).ToString();
            }
            if (MainScene.GetMe() != null)
            {
                Text text = MainScene.GetMe().att;
                text.text = Mathf.FloorToInt(att).ToString();
                text.GetComponent<Animator>().speed = 1;
            }
            return att;
        }

        public override float GetCurArmor()
        {
            float armor = base.GetCurArmor();
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().armor.text = Mathf.FloorToInt(armor).ToString();
            }
            if (MainScene.GetMe() != null)
            {
                Text text = MainScene.GetMe().armor;
                text.text = Mathf.FloorToInt(armor).ToString();
                text.GetComponent<Animator>().speed = 1;
            }
            return armor;
        }

        public override float GetCurSpeed()
        {
            float speed = base.GetCurSpeed();
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().speed.text = Mathf.FloorToInt(speed).ToString();
            }
            return speed;
        }

        /// <summary>
        /// Resistances are fractions shown as floored percentages: 0.257 becomes FloorToInt(25.7) =
        /// 25 and is shown as "25%", while 0.257 itself is returned.
        /// </summary>
        public override float GetDamage_res()
        {
            float damage_res = base.GetDamage_res();
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().damageRes.text = Mathf.FloorToInt(damage_res * 100) + "%";
            }
            return damage_res;
        }

        public override float GetCurPhysical_res()
        {
            float physical_res = base.GetCurPhysical_res();
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().physicalRes.text = Mathf.FloorToInt(physical_res * 100) + "%";
            }
            return physical_res;
        }

        public override float GetCurMagic_res()
        {
            float magic_res = base.GetCurMagic_res();
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().magicRes.text = Mathf.FloorToInt(magic_res * 100) + "%";
            }
            return magic_res;
        }

        /// <summary>
        /// Flat bonuses are all added before the round multiplier, so it scales them too. With base
        /// 10, gift2 2, event 1, medic 0, round 3 and StrengthPer 0.5, the result is (10 + 2 + 1 +
        /// 0 + 3) × 1.5 = 24.
        /// </summary>
        public override float GetStrength()
        {
            float strength = base.GetStrength() + Data.FileMgr.GameData.GameGiftData.gifts["gift2"] + Data.FileMgr.GameData.HeroData.EventProperty.Strength + Data.FileMgr.GameData.BackpackData.medics["Strength"];
            strength += Data.FileMgr.GameData.CurGameRoundData.Strength;
            strength *= 1 + Data.FileMgr.GameData.CurGameRoundData.StrengthPer;
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().strength.text = Mathf.FloorToInt(strength).ToString();
            }
            if (MainScene.GetMe() != null)
            {
                Text text = MainScene.GetMe().strength;
                text.text = Mathf.FloorToInt(strength).ToString();
                text.GetComponent<Animator>().speed = 1;
            }
            return strength;
        }

        /// <summary>
        /// Same order as strength, using gift3, the Agility medic and the round Agility and
        /// AgilityPer values.
        /// </summary>
        public override float GetAgility()
        {
            float agility = base.GetAgility() + Data.FileMgr.GameData.GameGiftData.gifts["gift3"] + Data.FileMgr.GameData.HeroData.EventProperty.Agility + Data.FileMgr.GameData.BackpackData.medics["Agility"];
            agility += Data.FileMgr.GameData.CurGameRoundData.Agility;
            agility *= 1 + Data.FileMgr.GameData.CurGameRoundData.AgilityPer;
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().agility.text = Mathf.FloorToInt(agility).ToString();
            }
            if (MainScene.GetMe() != null)
            {
                Text text = MainScene.GetMe().agility;
                text.text = Mathf.FloorToInt(agility).ToString();
                text.GetComponent<Animator>().speed = 1;
            }
            return agility;
        }

        /// <summary>
        /// Same formula using gift4 and the Intellect medic; base 8 plus bonuses of 4 with
        /// IntellectPer 0.25 gives 12 × 1.25 = 15.
        /// </summary>
        public override float GetIntellect()
        {
            float intellect = base.GetIntellect() + Data.FileMgr.GameData.GameGiftData.gifts["gift4"] + Data.FileMgr.GameData.HeroData.EventProperty.Intellect + Data.FileMgr.GameData.BackpackData.medics["Intellect"];
            intellect += Data.FileMgr.GameData.CurGameRoundData.Intellect;
            intellect *= 1 + Data.FileMgr.GameData.CurGameRoundData.IntellectPer;
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().intellect.text = Mathf.FloorToInt(intellect).ToString();
            }
            if (MainScene.GetMe() != null)
            {
                Text text = MainScene.GetMe().intellect;
                text.text = Mathf.FloorToInt(intellect).ToString();
                text.GetComponent<Animator>().speed = 1;
            }
            return intellect;
        }

        /// <summary>
        /// Luck gets no gift or backpack bonus: only the event Luck and round Luck are added before
        /// the LuckPer multiplier.
        /// </summary>
        public override float GetLucky()
        {
            float lucky = base.GetLucky() + Data.FileMgr.GameData.HeroData.EventProperty.Luck;
            lucky += Data.FileMgr.GameData.CurGameRoundData.Luck;
            lucky *= 1 + Data.FileMgr.GameData.CurGameRoundData.LuckPer;
            if (FightScene.GetMe() != null)
            {
                FightScene.GetMe().lucky.text = Mathf.FloorToInt(lucky).ToString();
            }
            if (MainScene.GetMe() != null)
            {
                Text text = MainScene.GetMe().lucky;
                text.text = Mathf.FloorToInt(lucky).ToString();
                text.GetComponent<Animator>().speed = 1;
            }
            return lucky;
        }

        /// <summary>
        /// Adds only the event bonus, with no round multiplier and no label update.
        /// </summary>
        public override float GetCurMana_regeneration()
        {
            float mana_regeneration = base.GetCurMana_regeneration() + Data.FileMgr.GameData.HeroData.EventProperty.Mana_regeneration;
            return mana_regeneration;
        }

        /// <summary>
        /// Closes the turn that Action opened: the equipment swings with a null target, then the
        /// manager is unpaused and the action is ended.
        /// </summary>
        public override void OnAttack()
        {
            Debug.Log(RoleIndex + "发动了攻击");

            FightScene.GetMe().enterBtn.gameObject.SetActive(false);
            GameMgr.GetMe().canEnter = false;

            this.RoleEquip.OnAttack(null);
            Game.RoleMgr.GetMe().OnPause(false);
            ActionEnd();
        }

        public override void OnAttackEx(BaseRole target)
        {

            this.RoleEquip.OnAttack(target);
        }

        /// <summary>
        /// A camp of "Hero group" selects this role's friends and any other camp selects its
        /// enemies. pos must be integer text or Convert.ToInt32 throws. The first role found at
        /// that position gets the skill; if no role stands there, the skill is still cast with a
        /// null role and the position.
        /// </summary>
        public void OnSkill(string camp, string pos, int index)
        {
            // An empty skill slot makes the call a no-op.
            BaseSkill skill = SkillControl.Skills[index];
            if (skill == null)
            {
                return;
            }
            Dictionary<int, BaseRole> group = camp.Equals("Hero group") ? this.GetFriends() : this.GetEnemys();
            int targetPos = Convert.ToInt32(pos);
            bool isHeroPos = camp.Equals("Hero group");

            foreach (KeyValuePair<int, BaseRole> kv in group)
            {
                BaseRole role = kv.Value;
                if (role.Pos == targetPos)
                {
                    skill.OnSkill(kv.Value, targetPos, isHeroPos);
                    return;
                }
            }
            skill.OnSkill(null, targetPos, isHeroPos);
        }

        public void OnSkill(int index)
        {
            if (SkillControl.Skills[index] != null)
            {
                SkillControl.Skills[index].OnSkill(null, 0, false);
            }
        }

        /// <summary>
        /// The player's death skips both removal from the manager and base death handling; the
        /// fight scene's lose routine runs instead.
        /// </summary>
        public override void OnDead(BaseRole role, float lv, float damageEx)
        {
            Debug.Log("Game Over!!!");
            FightScene.GetMe().OnLose();
        }
    }
}
