/*
 * Wraps one equipped item for a role. It turns the item's two stat dictionaries into base and
 * extra Property blocks, builds a WeaponSkill for each named skill, and registers skills that
 * carry special effects. Combat events reach the item through its many forwarding methods, each
 * handing CurSkills and its own arguments to the owning role's SkillControl. Stat getters add the
 * base and extra blocks for each stat. SetTimers and Update_1f pass timer setup and frame time on
 * to every skill.
 */
using System;
using System.Collections.Generic;
using Entity;
using Role;
using Skill;
using Skill.Skills;
using UnityEngine;

namespace Equip
{
    public class BaseEquip
    {
        public EquipProperty config;
        /// <summary>
        /// Built from config.propertys, while PropertyEx is built from config.attachpropertys. Both
        /// exist even for an empty slot, so the getters return 0 instead of failing.
        /// </summary>
        public Property Property;
        public BaseRole Role;
        public Property PropertyEx;
        /// <summary>
        /// Stays null when the item data is null, which is why SetTimers and Update_1f check for
        /// null first.
        /// </summary>
        public List<BaseSkill> CurSkills;

        /// <summary>
        /// Does nothing for an empty slot. Null entries in the list are skipped.
        /// </summary>
        public void SetTimers()
        {
            if (CurSkills == null)
                return;

            foreach (BaseSkill baseSkill in CurSkills)
            {
                baseSkill?.SetTimer();
            }
        }

        /// <summary>
        /// Role and config are set and both Property blocks are created before the null check. So
        /// an empty slot still has zeroed stats, HasEquip returns false, and CurSkills is null.
        /// </summary>
        public BaseEquip(EquipProperty data, BaseRole role, SpecialControl specialControl)
        {
            Role = role;
            config = data;
            Property = new Property();
            PropertyEx = new Property();
            if (data == null)
            {
                return;
            }

            // Init overwrites every stat and sets any key missing from the dictionary to 0.
            Property.Init(data.propertys);
            PropertyEx.Init(data.attachpropertys);

            CurSkills = new List<BaseSkill>();
            // Names with no matching skill data are skipped without notice, so CurSkills can hold
            // fewer skills than config.skills names.
            foreach (var skillName in config.skills)
            {
                var skillData = Data.JsonDataMgr.GetSkillDataByName(skillName);
                if (skillData != null)
                {
                    // Reads Role.SkillControl, so a null role combined with non-null data throws
                    // here. The new skill also receives this equipment.
                    var weaponSkill = new WeaponSkill(Role.SkillControl, skillData, this);
                    CurSkills.Add(weaponSkill);

                    // Each of the two effect slots is checked on its own. A skill with specials in
                    // both slots is passed to AddSpecial twice, once per special. specialControl
                    // is used only when a special is not none.
                    if (!skillData.Xiaoguo1.Special.Equals("none"))
                    {
                        specialControl.AddSpecial(skillData.Xiaoguo1.Special, weaponSkill);
                    }

                    if (!skillData.Xiaoguo2.Special.Equals("none"))
                    {
                        specialControl.AddSpecial(skillData.Xiaoguo2.Special, weaponSkill);
                    }
                }
            }
        }

        /// <summary>
        /// Like every hook below, this has no logic of its own. It passes this item's CurSkills,
        /// which is null for an empty slot, to the matching SkillControl method with the arguments
        /// unchanged.
        /// </summary>
        public void OnCastAtting(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnCastAtting(CurSkills, role, target, damageEx);
        }

        public void OnCastAtt(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnCastAtt(CurSkills, role, target, damageEx);
        }

        public void ByCastAtting(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.ByCastAtting(CurSkills, role, target, damageEx);
        }

        public void ByCastAtt(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.ByCastAtt(CurSkills, role, target, damageEx);
        }

        /// <summary>
        /// The damage hooks add a damageType string in front of the role arguments.
        /// </summary>
        public void OnCastDamaging(string damageType, BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnCastDamaging(CurSkills, damageType, role, target, damageEx);
        }

        public void OnCastDamage(string damageType, BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnCastDamage(CurSkills, damageType, role, target, damageEx);
        }

        public void OnCastHit(string damageType, BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnCastHit(CurSkills, damageType, role, target, damageEx);
        }

        public void OnCastHitting(string damageType, BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnCastHitting(CurSkills, damageType, role, target, damageEx);
        }

        public void OnStart(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnStart(CurSkills, role, target, damageEx);
        }

        public void OnEnd(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnEnd(CurSkills, role, target, damageEx);
        }

        public void OnRound1(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnRound1(CurSkills, role, target, damageEx);
        }

        public void OnRound2(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnRound2(CurSkills, role, target, damageEx);
        }

        public void OnKill1(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnKill1(CurSkills, role, target, damageEx);
        }

        public void OnKill2(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnKill2(CurSkills, role, target, damageEx);
        }

        /// <summary>
        /// Takes only a target, with no acting role.
        /// </summary>
        public void OnSkillDead(BaseRole target, float damageEx)
        {
            Role.SkillControl.OnSkillDead(CurSkills, target, damageEx);
        }

        public void OnRebirth(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnRebirth(CurSkills, role, target, damageEx);
        }

        public void OnHp1(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnHp1(CurSkills, role, target, damageEx);
        }

        public void OnHp2(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnHp2(CurSkills, role, target, damageEx);
        }

        public void OnJineng1(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnJineng1(CurSkills, role, target, damageEx);
        }

        public void OnJineng2(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnJineng2(CurSkills, role, target, damageEx);
        }

        public void OnJineng3(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnJineng3(CurSkills, role, target, damageEx);
        }

        public void OnJineng4(BaseRole role, BaseRole target, float damageEx)
        {
            Role.SkillControl.OnJineng4(CurSkills, role, target, damageEx);
        }

        /// <summary>
        /// True whenever the item was built from non-null data, even if none of its skills
        /// resolved.
        /// </summary>
        public bool HasEquip()
        {
            return config != null;
        }

        /// <summary>
        /// Sums the base and extra blocks: Att 10 in propertys and 5 in attachpropertys give 15.
        /// The other getters below add the same two sources for their own stat.
        /// </summary>
        public float GetAtt()
        {
            return Property.GetAtt() + PropertyEx.GetAtt();
        }

        public float GetArmor()
        {
            return Property.GetArmor() + PropertyEx.GetArmor();
        }

        public float GetStrength()
        {
            return Property.GetStrength() + PropertyEx.GetStrength();
        }

        public float GetAgility()
        {
            return Property.GetAgility() + PropertyEx.GetAgility();
        }

        public float GetIntellect()
        {
            return Property.GetIntellect() + PropertyEx.GetIntellect();
        }

        public float GetLucky()
        {
            return Property.GetLucky() + PropertyEx.GetLucky();
        }

        public float GetHealth()
        {
            return Property.GetHealth() + PropertyEx.GetHealth();
        }

        public float GetShield()
        {
            return Property.GetShield() + PropertyEx.GetShield();
        }

        public float GetHealth_regeneration()
        {
            return Property.GetHealth_regeneration() + PropertyEx.GetHealth_regeneration();
        }

        public float GetMana()
        {
            return Property.GetMana() + PropertyEx.GetMana();
        }

        public float GetMana_regeneration()
        {
            return Property.GetMana_regeneration() + PropertyEx.GetMana_regeneration();
        }

        public float GetSpeed()
        {
            return Property.GetSpeed() + PropertyEx.GetSpeed();
        }

        public float GetDodge()
        {
            return Property.GetDodge() + PropertyEx.GetDodge();
        }

        public float GetCrit_rate()
        {
            return Property.GetCrit_rate() + PropertyEx.GetCrit_rate();
        }

        public float GetCrit_damage()
        {
            return Property.GetCrit_damage() + PropertyEx.GetCrit_damage();
        }

        public float GetCrit_rate2()
        {
            return Property.GetCrit_rate2() + PropertyEx.GetCrit_rate2();
        }

        public float GetCrit_damage2()
        {
            return Property.GetCrit_damage2() + PropertyEx.GetCrit_damage2();
        }

        public float GetDamage_res()
        {
            return Property.GetDamage_res() + PropertyEx.GetDamage_res();
        }

        public float GetPhysical_res()
        {
            return Property.GetPhysical_res() + PropertyEx.GetPhysical_res();
        }

        public float GetMagic_res()
        {
            return Property.GetMagic_res() + PropertyEx.GetMagic_res();
        }

        public float GetLife_steal()
        {
            return Property.GetLife_steal() + PropertyEx.GetLife_steal();
        }

        /// <summary>
        /// Also returns early on an empty list. Null entries are skipped by the null-conditional
        /// call.
        /// </summary>
        public void Update_1f(float time)
        {
            if (CurSkills == null || CurSkills.Count == 0)
                return;

            foreach (BaseSkill baseSkill in CurSkills)
            {
                baseSkill?.Update_1f(time);
            }
        }
    }
}
