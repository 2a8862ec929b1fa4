/*
 * Keeps the BaseSpecial objects attached to one role and turns them into stat modifiers and
 * triggered effects for that role. AddSpecial looks up a SpecialData config by name, builds a
 * special bound to a skill and appends it to Specials, and RemoveSpecial takes one off again by
 * card index. Each stat getter walks Specials and combines one field. Flat getters start from 0 so
 * their result can be added, and most percentage getters start from 1 so their result can be
 * multiplied. Every method except AddSpecial, RemoveSpecial and ShowSpecial first asks
 * Role.BuffControl.IsFengyin() and, when it is true, returns the neutral value (0, 1, null or
 * false) or does nothing.
 */
using System.Collections.Generic;
using Game;
using Skill.Buffs;
using Skill.Specials;
using Skill.Skills;
using UnityEngine;
using Data;
using Role;

namespace Skill
{
    public class SpecialControl
    {
        /// <summary>
        /// Owner of every special in this controller; it must already have a BuffControl before any
        /// getter or trigger runs, because almost all of them call Role.BuffControl.IsFengyin()
        /// first.
        /// </summary>
        public BaseRole Role;   // 角色

        /// <summary>
        /// List order matters: GetMpReducePer, GetSpeedPerEx, Getxuwu, Getnone, GetSiyan, Getp2m
        /// and RemoveSpecial all act on the first matching entry only.
        /// </summary>
        public List<BaseSpecial> Specials;  // 特殊技能

        public SpecialControl(BaseRole role)
        {
            Role = role;
            Specials = new List<BaseSpecial>();
        }

        // 增加一个特殊
        public BaseSpecial AddSpecial(string special, BaseSkill skill)
        {
            // The config is looked up by the given name; an unknown name yields null and nothing
            // is added.
            SpecialData config = JsonDataMgr.GetSpecialDataByName(special);

            if (config == null)
            {
                Debug.Log("special_config没有这个角色:" + special);
                // A null return means the list is unchanged, so callers must check the result
                // before using it.
                return null;
            }
            // There is no check for duplicates, so adding the same name twice gives two entries
            // and every getter counts both.
            var ns = BaseSpecial.Create(this, config, skill);
            Specials.Add(ns);
            return ns;
        }
        //卸下一个特殊
        public void RemoveSpecial(int cardIndex)
        {
            for (int i = 0; i < Specials.Count; i++)
            {
                BaseSpecial special = Specials[i];
                // The ?. makes an entry with a null Skill compare as not equal, so it is skipped
                // instead of throwing.
                if (special != null && special.Skill?.CardIndex == cardIndex)
                {
                    // Shutdown runs before the entry leaves the list, and the early return stops
                    // after the first match, so a second special on the same card index stays
                    // attached.
                    special.Shutdown();
                    Specials.Remove(special);
                    return;
                }
            }
        }

        //展示特殊
        public void ShowSpecial()
        {
            // Unlike the other methods, this runs even while IsFengyin() is true.
            foreach (var special in Specials)
            {
                special.ShowSpecial();
            }
        }

        // 当受到攻击红颜触发
        public void OnCastByHpChange()
        {
            if (Role.BuffControl.IsFengyin()) { return; }
            foreach (var special in Specials)
            {
                // Only instances of the HpReduceSpecial type react to an HP change; other specials
                // are ignored here.
                if (special is HpReduceSpecial)
                {
                    special.OnCast();
                }
            }
        }
        //永久增加力量
        public float GetStr()
        {
            // Flat-bonus pattern shared by the additive getters below: start at 0 and add each
            // special's field, so Str values 5 and 3 give 8, and an empty list gives 0.
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach(var special in Specials)
            {
                ret += special.Str;
            }
            return ret;
        }
        //永久增加敏捷
        public float GetAgi()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.Agi;
            }
            return ret;
        }
        //永久增加智力
        public float GetInt()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.Int;
            }
            return ret;
        }
        //永久增加幸运
        public float GetLuck()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.Luck;
            }
            return ret;
        }
        //力量百分比
        public float GetStrPer()
        {
            // Percentage pattern: start at 1 and add each fraction, so StrPer values 0.1 and 0.2
            // give 1.3. Returning 1 when IsFengyin() is true keeps a multiplication by this result
            // neutral.
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1.0f;
            foreach (var special in Specials)
            {
                ret += special.StrPer;
            }
            return ret;
        }
        //敏捷百分比
        public float GetAgiPer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1.0f;
            foreach (var special in Specials)
            {
                ret += special.AgiPer;
            }
            return ret;
        }
        //智力百分比
        public float GetIntPer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1.0f;
            foreach (var special in Specials)
            {
                ret += special.IntPer;
            }
            return ret;
        }
        //幸运百分比
        public float GetLuckPer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1.0f;
            foreach (var special in Specials)
            {
                ret += special.LuckPer;
            }
            return ret;
        }
        //永久增加血量上线
        public float GetHpMax()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.HpMax;
            }
            return ret;
        }
        //血量上限百分比
        public float GetHpMaxPer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1.0f;
            foreach (var special in Specials)
            {
                ret += special.HpMaxPer;
            }
            return ret;
        }
        //永久增加生命恢复
        public float GetHpGain()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.HpGain;
            }
            return ret;
        }
        //永久增加攻击力
        public float GetAttGain()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.AttGain;
            }
            return ret;
        }
        //永久增加护甲
        public float GetArmorGain()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.ArmorGain;
            }
            return ret;
        }
        //永久增加移动速度
        public float GetSpdGain()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.SpdGain;
            }
            return ret;
        }
        //永久增加闪避
        public float GetDod()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                // GetDod sums the Dod field and GetDodGain below sums DodGain, which is a
                // different field even though both carry the same label.
                ret += special.Dod;
            }
            return ret;
        }
        //永久增加闪避
        public float GetDodGain()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.DodGain;
            }
            return ret;
        }
        //永久减少魔法消耗
        public float GetMpReduce()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach(var special in Specials)
            {
                // The sum is negated, so MpReduce values 5 and 3 give -8, and the caller can add
                // the result directly to the cost.
                ret -= special.MpReduce;
            }
            return ret;
        }
        //减少魔法消耗百分比
        public float GetMpReducePer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            // This does not stack. The first special with a positive MpReducePer decides the
            // result, so values 0, 0.8 and 0.5 in list order give 0.8.
            foreach (var special in Specials)
            {
                if (special.MpReducePer > 0.0f)
                {
                    return special.MpReducePer;
                }
            }

            // When no special has a positive value, 1 is returned as the neutral multiplier.
            return 1.0f;
        }
        //永久增加魔法上限
        public float GetMpMax()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.MpMax;
            }
            return ret;
        }
        //永久增加魔法恢复
        public float GetMpGain()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.MpGain;
            }
            return ret;
        }
        //增加护甲
        public float GetArmor()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                // Only specials whose skill IsOpen contribute. Here Skill is dereferenced without
                // a null check, unlike in RemoveSpecial, so every entry reaching this loop needs a
                // Skill.
                if (special.Skill.IsOpen)
                {
                    ret += special.Armor;
                }
            }
            return ret;
        }
        //增加护甲百分比
        public float GetArmorPer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1f;
            foreach (var special in Specials)
            {
                if (special.Skill.IsOpen)
                {
                    ret += special.ArmorPer;
                }
            }
            return ret;
        }
        //移动速度增加
        public float GetSpeed()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                if (special.Skill.IsOpen)
                {
                    ret += special.Speed;
                }
            }
            return ret;
        }
        //移动速度增加百分比
        public float GetSpeedPer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1f;
            foreach (var special in Specials)
            {
                if (special.Skill.IsOpen)
                {
                    ret += special.SpeedPer;
                }
            }
            return ret;
        }
        //移动速度增加百分比ex
        public float GetSpeedPerEx()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1f;
            BaseSpecial special = null;

            // Only the first special flagged Isjiqun is used; any later ones with the flag add
            // nothing.
            foreach (var spe in Specials)
            {
                if (spe.Isjiqun)
                {
                    special = spe;
                    break;
                }
            }

            if (special != null)
            {
                // Both the String and Float tables of that special's SpecialData must contain the
                // key "1", or the indexer fails.
                string roleName = special.SpecialData.String["1"];
                float rate = special.SpecialData.Float["1"];
                // Every entry in RoleMgr.GetMe().Roles whose config name matches adds the rate
                // once. With a rate of 0.1 and two matching roles, the result is 1 + 0.1 + 0.1 =
                // 1.2.
                foreach (var item in RoleMgr.GetMe().Roles)
                {
                    if (item.Value.Config.name.Equals(roleName))
                    {
                        ret += rate;
                    }
                }
            }
            return ret;
        }
        //增加攻击力
        public float GetAtt()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                // Attack and AttackPer count regardless of whether the skill is open, unlike Armor
                // and Speed.
                ret += special.Attack;
            }
            return ret;
        }
        //增加攻击力百分比
        public float GetAttPer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1f;
            foreach (var special in Specials)
            {
                ret += special.AttackPer;
            }
            return ret;
        }
        //增加生命恢复
        public float GetHpRecovery()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.HpRecovery;
            }
            return ret;
        }
        //增加魔法恢复
        public float GetMpRecovery()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.MpRecovery;
            }
            return ret;
        }
        //增加暴击率
        public float GetCritRate()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.CritRate;
            }
            return ret;
        }
        //增加暴击伤害
        public float GetCritDamage()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.CritDamage;
            }
            return ret;
        }
        //增加物理韧性
        public float GetPhyRes()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                if (special.Skill.IsOpen)
                {
                    // This sum starts from 0, not 1, even though the field is a percentage, so the
                    // caller gets only the summed fraction.
                    ret += special.PhyResPer;
                }
            }
            return ret;
        }
        //增加魔法韧性
        public float GetMagRes()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                if (special.Skill.IsOpen)
                {
                    ret += special.MagResPer;
                }
            }
            return ret;
        }
        //增加减伤
        public float GetDamageRes()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                if (special.Skill.IsOpen)
                {
                    // Damage reduction is summed only from specials with an open skill, and the
                    // total is not capped here.
                    ret += special.DamageRes;
                }
            }
            return ret;
        }
        //Buff时间增加
        public float GetBuffTime()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                ret += special.BuffTime;
            }
            return ret;
        }
        //Buff时间增加百分比
        public float GetBuffTimePer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1f;
            foreach (var special in Specials)
            {
                ret += special.BuffTimePer;
            }
            return ret;
        }
        //冷却时间减少
        public float Getcd()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach(var special in Specials)
            {
                // The total is negated like GetMpReduce, so cd values 1 and 2 give -3.
                ret -= special.cd;
            }
            return ret;
        }
        //冷却时间减少百分比
        public float GetcdPer()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1f;
            foreach (var special in Specials)
            {
                // Reductions stack multiplicatively: cdper values 0.2 and 0.5 give 1 × 0.8 × 0.5 =
                // 0.4. A cdper of 1 makes the result 0, and a value above 1 makes it negative.
                ret *= (1-special.cdper);
            }
            return ret;
        }
        //技能选中概率减少百分比
        public float GetDebuff1()
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1f;
            foreach (var special in Specials)
            {
                // This keeps the smallest Float["1"] among specials flagged Isdebuff1. Values 0.7
                // and 0.5 give 0.5, and a value above 1 never changes the starting 1.
                if(special.Isdebuff1 && ret > special.SpecialData.Float["1"])
                {
                    ret = special.SpecialData.Float["1"];
                }
            }
            return ret;
        }
        //处理减刺特殊效果
        public void DealJianci(BaseRole target, float value)
        {
            if (Role.BuffControl.IsFengyin()) { return; }

            foreach (var special in Specials)
            {
                if (special.IsJianci)
                {
                    // Each special flagged IsJianci computes its own damage from the target and
                    // the incoming value, then deals it to the target with Role as the source. Two
                    // such specials therefore hit twice.
                    float damage = special.GetDamage(target, value);
                    target.DealDamage(Role, damage, false);
                }
            }
        }
        //处理反伤特殊效果
        public void Dealfanshang(BaseRole target, float value)
        {
            if (Role.BuffControl.IsFengyin()) { return; }

            foreach (var special in Specials)
            {
                if (special.Isfanshang)
                {
                    // This uses the same flow as DealJianci, but for specials flagged Isfanshang;
                    // both methods can fire for one special if both flags are set.
                    float damage = special.GetDamage(target, value);
                    target.DealDamage(Role, damage, false);
                }
            }
        }
        //附毒特殊效果
        public void Dealfudu(BaseRole target)
        {
            if (Role.BuffControl.IsFengyin()) { return; }

            foreach (var special in Specials)
            {
                if (special.Isfudu)
                {
                    // The buff named by String["1"] is added to the target with Role as its
                    // source, once for each special flagged Isfudu.
                    target.BuffControl.AddBuff(special.SpecialData.String["1"], Role, null);
                }
            }
        }

        //检测护盾
        public void UpdateShield()
        {
            if (Role.BuffControl.IsFengyin()) { return; }

            foreach(var special in Specials)
            {
                if (special.Ismodun)
                {
                    // The per-frame shield work is delegated to each special flagged Ismodun; this
                    // controller keeps no shield state itself.
                    special.Update_Sheild();
                }
            }
        }

        //反击（弗莫格）
        public void Updatesiwang()
        {
            if (Role.BuffControl.IsFengyin()) { return; }

            foreach (var special in Specials)
            {
                if (special.Issiwang)
                {
                    // This delegates to the special flagged Issiwang; any timing or state lives
                    // inside the special.
                    special.Updatesiwang();
                }
            }
        }
        //吸蓝 (王者亚提斯)
        public void Updatexianji()
        {
            if (Role.BuffControl.IsFengyin()) { return; }

            foreach (var special in Specials)
            {
                if (special.Isxianji)
                {
                    // This delegates to the special flagged Isxianji in the same way as
                    // Updatesiwang.
                    special.Updatexianji();
                }
            }
        }

        /// <summary>
        /// Returns the first special flagged Isxuwu whose skill is open, or null when none
        /// qualifies or IsFengyin() is true, so callers must check for null.
        /// </summary>
        public BaseSpecial Getxuwu()
        {
            if (Role.BuffControl.IsFengyin()) { return null; }

            foreach (var special in Specials)
            {
                if (special.Isxuwu && special.Skill.IsOpen)
                {
                    return special;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first special flagged Isnone; unlike Getxuwu, this does not check whether
        /// the skill is open.
        /// </summary>
        public BaseSpecial Getnone()
        {
            if (Role.BuffControl.IsFengyin()) { return null; }

            foreach (var special in Specials)
            {
                if (special.Isnone)
                {
                    return special;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first special flagged IsSiyan, or null when there is none or IsFengyin() is
        /// true.
        /// </summary>
        public BaseSpecial GetSiyan()
        {
            if (Role.BuffControl.IsFengyin()) { return null; }

            foreach (var special in Specials)
            {
                if (special.IsSiyan)
                {
                    return special;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first special flagged Isp2m, or null when there is none or IsFengyin() is
        /// true.
        /// </summary>
        public BaseSpecial Getp2m() 
        {
            if (Role.BuffControl.IsFengyin()) { return null; }

            foreach (var special in Specials)
            {
                if (special.Isp2m)
                {
                    return special;
                }
            }
            return null;
        }

        #region 虫子的特殊
        //蒴果特殊的天赋
        public float GetjinbiPer() 
        {
            if (Role.BuffControl.IsFengyin()) { return 1f; }

            var ret = 1f;
            foreach (var special in Specials)
            {
                // Each jinbiPer is subtracted from 1, so values 0.1 and 0.15 give 0.75. Large
                // totals can push the result to 0 or below, since nothing clamps it.
                ret -= special.jinbiPer;
            }
            return ret;
        }
        public float Getzhaohuan()
        {
            if (Role.BuffControl.IsFengyin()) { return 0f; }

            var ret = 0f;
            foreach (var special in Specials)
            {
                // This is an additive total starting from 0; the neutral result when IsFengyin()
                // is true is also 0.
                ret += special.zhaohuan;
            }
            return ret;
        }

        public bool Isxinyan()
        {
            if (Role.BuffControl.IsFengyin()) { return false; }

            foreach (var special in Specials)
            {
                // True as soon as any special carries the Isxinyan flag, checked in list order.
                if (special.Isxinyan)
                {
                    return true;
                }
            }
            return false;
        }

        public bool Ismomian()
        {
            if (Role.BuffControl.IsFengyin()) { return false; }
            foreach (var special in Specials)
            {
                // True as soon as any special carries the Ismomian flag; it returns false when the
                // list is empty or IsFengyin() is true.
                if (special.Ismomian)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
