/*
 * RoleEquip owns a role's five equipment slots, each a BaseEquip built from the matching config
 * entry, all sharing one SpecialControl. Slots 0 and 1 are the hands: OnAttack swings slot 0 and
 * then slot 1, whichever are equipped, or attacks bare-handed with the role's own mode when
 * neither is. Each event method forwards a combat event to every slot in index order, and each
 * stat getter adds up the five slots' contributions.
 */
using UnityEngine;
using Entity;
using System.Collections.Generic;
using Equip;
using Data;
using Skill;

namespace Role
{
    public class RoleEquip
    {
        /// <summary>
        /// The constructor fills exactly five entries, indexed 0 to 4; the stat loops and OnAttack
        /// index into that fixed count.
        /// </summary>
        public List<BaseEquip> Equips;

        /// <summary>
        /// One instance per role, passed to every slot so that all of them share it.
        /// </summary>
        public SpecialControl SpecialControl;

        public BaseRole Role;


        public RoleEquip(BaseRole role, IReadOnlyList<EquipProperty> config)
        {
            this.Role = role;

            this.Equips = new List<BaseEquip>();
            this.SpecialControl = new SpecialControl(this.Role);
            for (int i = 0; i < 5; i++)
            {
                // A non-null config needs at least five entries or config[i] throws; a null config
                // builds all five slots from null.
                this.Equips.Add(new BaseEquip(config != null ? config[i] : null, this.Role, this.SpecialControl));
            }
        }

        public void SetTimers()
        {
            foreach(var v in this.Equips)
            {
                // Skips null entries; slots built by the constructor are never null.
                if(v != null)
                {
                    v.SetTimers();
                }
            }
        }

        /// <summary>
        /// With slots 0 and 1 both equipped the role strikes twice, left hand then right; with only
        /// one equipped, that one strikes once; with neither, the bare-handed mode from Config is
        /// used. target is passed through unchanged and may be null.
        /// </summary>
        public void OnAttack(BaseRole target = null)
        {
            // If the role has a Xuli buff whose IsXuli is false, the whole attack is skipped; with
            // no such buff the attack proceeds.
            Skill.Buffs.BaseBuff xuli = this.Role.BuffControl.GetXuli();
            if (xuli != null && xuli.IsXuli == false)
            {
                return;
            }
            // The else-if makes slot 1 strike alone only when slot 0 is empty, so a role holding
            // both never reaches the bare-handed branch.
            if (Equips[0].HasEquip())
            {
                OnAttack1(target);

                if (Equips[1].HasEquip())
                {
                    OnAttack2(target);
                }
            }
            else if (Equips[1].HasEquip())
            {
                OnAttack2(target);
            }
            else
            {
                OnAttack0(target);
            }
        }

        /// <summary>
        /// Priority runs from slot 1's mode to slot 0's to the role's own, because later
        /// assignments overwrite earlier ones. A slot counts only if it is equipped and its config
        /// has a non-null mode: with both hands equipped but slot 1's mode null, slot 0's target is
        /// used.
        /// </summary>
        public Target GetTarget()
        {
            Target target = Role.Config.mode.Target;
            if(Equips[0].HasEquip() && Equips[0].config.mode != null)
            {
                target = Equips[0].config.mode.Target;
            }
            if (Equips[1].HasEquip() && Equips[1].config.mode != null)
            {
                target = Equips[1].config.mode.Target;
            }
            return target;
        }

        /// <summary>
        /// This and the event methods below forward their arguments unchanged to all five slots in
        /// order from 0 to 4. No HasEquip check is made here, so empty slots receive each call too.
        /// </summary>
        public void OnCastAtting(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnCastAtting(role, target, damageEx);
            }
        }

        public void OnCastAtt(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnCastAtt(role, target, damageEx);
            }
        }

        public void ByCastAtting(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.ByCastAtting(role, target, damageEx);
            }
        }

        public void ByCastAtt(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.ByCastAtt(role, target, damageEx);
            }
        }

        /// <summary>
        /// damageType is passed through as a string without any checking.
        /// </summary>
        public void OnCastDamaging(string damageType, BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnCastDamaging(damageType, role, target, damageEx);
            }
        }

        public void OnCastDamage(string damageType, BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnCastDamage(damageType, role, target, damageEx);
            }
        }

        public void OnCastHitting(string damageType, BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnCastHitting(damageType, role, target, damageEx);
            }
        }

        public void OnCastHit(string damageType, BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnCastHit(damageType, role, target, damageEx);
            }
        }

        public void OnStart(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnStart(role, target, damageEx);
            }
        }

        public void OnEnd(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnEnd(role, target, damageEx);
            }
        }

        public void OnRound1(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnRound1(role, target, damageEx);
            }
        }

        public void OnRound2(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnRound2(role, target, damageEx);
            }
        }
        public void OnKill1(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnKill1(role, target, damageEx);
            }
        }
        public void OnKill2(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnKill2(role, target, damageEx);
            }
        }
        /// <summary>
        /// Unlike the other events, this one carries no acting role.
        /// </summary>
        public void OnSkillDead(BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnSkillDead(target, damageEx);
            }
        }
        public void OnRebirth(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnRebirth(role, target, damageEx);
            }
        }
        public void OnHp1(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnHp1(role, target, damageEx);
            }
        }

        public void OnHp2(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnHp2(role, target, damageEx);
            }
        }

        public void OnJineng1(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnJineng1(role, target, damageEx);
            }
        }

        public void OnJineng2(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnJineng2(role, target, damageEx);
            }
        }

        public void OnJineng3(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnJineng3(role, target, damageEx);
            }
        }

        public void OnJineng4(BaseRole role, BaseRole target, float damageEx)
        {
            foreach (var equip in Equips)
            {
                equip.OnJineng4(role, target, damageEx);
            }
        }

        /// <summary>
        /// A bare-handed attack uses the role's own mode SkillData with a damageEx of 0.
        /// </summary>
        private void OnAttack0(BaseRole target)
        {
            Debug.Log("空手攻击");
            SkillData skill = this.Role.Config.mode;
            Role.OnAttackEx(skill, target, 0);
        }

        /// <summary>
        /// Reads slot 0's config.mode; OnAttack calls this only after HasEquip has confirmed slot
        /// 0.
        /// </summary>
        private void OnAttack1(BaseRole target)
        {
            Debug.Log("左手武器攻击");
            SkillData skill = this.Equips[0].config.mode;
            Role.OnAttackEx(skill, target, 0);
        }

        /// <summary>
        /// Reads slot 1's config.mode; it is reached only when slot 1 is equipped.
        /// </summary>
        private void OnAttack2(BaseRole target)
        {
            Debug.Log("右手武器攻击");
            SkillData skill = this.Equips[1].config.mode;
            Role.OnAttackEx(skill, target, 0);
        }

        /// <summary>
        /// Every stat getter sums the matching value over all five slots, empty ones included,
        /// starting from 0: attack values of 5, 3, 0, 0 and 2 total 10.
        /// </summary>
        public float GetAtt()
        {
            float att = 0;
            for (int i = 0; i < 5; i++)
            {
                att += Equips[i].GetAtt();
            }
            return att;
        }

        public float GetArmor()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetArmor();
            }
            return v;
        }

        public float GetPhysical_res()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetPhysical_res();
            }
            return v;
        }

        public float GetMagic_res()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetMagic_res();
            }
            return v;
        }

        public float GetDamage_res()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetDamage_res();
            }
            return v;
        }

        public float GetStrength()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetStrength();
            }
            return v;
        }

        public float GetAgility()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetAgility();
            }
            return v;
        }

        public float GetIntellect()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetIntellect();
            }
            return v;
        }

        public float GetLucky()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetLucky();
            }
            return v;
        }

        /// <summary>
        /// Health and shield are only the equipment share, summed as flat additions.
        /// </summary>
        public float GetHealth()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetHealth();
            }
            return v;
        }

        public float GetShield()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetShield();
            }
            return v;
        }

        public float GetHealth_regeneration()
        {
            float v = 0;
            for (int i = 0; i < 5; i++)
            {
                v += Equips[i].GetHealth_regeneration();
            }
            return v;
        }

        /// <summary>
        /// Summed like the other stats; Player's GetCurMana_regeneration adds its event bonus on
        /// top of the base getter's result.
        /// </summary>
        public float GetMana()
        {
            float mana = 0;
            for (int i = 0; i < 5; i++)
            {
                mana += Equips[i].GetMana();
            }
            return mana;
        }

        public float GetMana_regeneration()
        {
            float mana_regeneration = 0;
            for (int i = 0; i < 5; i++)
            {
                mana_regeneration += Equips[i].GetMana_regeneration();
            }
            return mana_regeneration;
        }

        /// <summary>
        /// Equipment speed is a plain sum, so a negative slot value lowers the total.
        /// </summary>
        public float GetSpeed()
        {
            float speed = 0;
            for (int i = 0; i < 5; i++)
            {
                speed += Equips[i].GetSpeed();
            }
            return speed;
        }

        /// <summary>
        /// Dodge adds up linearly with no upper bound, so five slots of 0.3 give 1.5.
        /// </summary>
        public float GetDodge()
        {
            float dodge = 0;
            for (int i = 0; i < 5; i++)
            {
                dodge += Equips[i].GetDodge();
            }
            return dodge;
        }

        /// <summary>
        /// Crit rates and damages are plain sums too: two slots with a crit rate of 0.1 give 0.2,
        /// with no cap applied here.
        /// </summary>
        public float GetCrit_rate()
        {
            float crit_rate = 0;
            for (int i = 0; i < 5; i++)
            {
                crit_rate += Equips[i].GetCrit_rate();
            }
            return crit_rate;
        }

        public float GetCrit_damage()
        {
            float crit_damage = 0;
            for (int i = 0; i < 5; i++)
            {
                crit_damage += Equips[i].GetCrit_damage();
            }
            return crit_damage;
        }

        public float GetCrit_rate2()
        {
            float crit_rate2 = 0;
            for (int i = 0; i < 5; i++)
            {
                crit_rate2 += Equips[i].GetCrit_rate2();
            }
            return crit_rate2;
        }

        public float GetCrit_damage2()
        {
            float crit_damage2 = 0;
            for (int i = 0; i < 5; i++)
            {
                crit_damage2 += Equips[i].GetCrit_damage2();
            }
            return crit_damage2;
        }

        /// <summary>
        /// Life steal is summed without any cap.
        /// </summary>
        public float GetLife_steal()
        {
            float life_steal = 0;
            for (int i = 0; i < 5; i++)
            {
                life_steal += Equips[i].GetLife_steal();
            }
            return life_steal;
        }

        /// <summary>
        /// Passes the same time value to each of the five slots' Update_1f in index order.
        /// </summary>
        public void Update_1f(float time)
        {
            for (int i = 0; i < 5; i++)
            {
                Equips[i].Update_1f(time);
            }
        }
    }
}
