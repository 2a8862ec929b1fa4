/*
 * Creates, times and ends status effects on a role. CreateBuff files each buff under BuffData.Type
 * in the BuffControl's Buffs. It either refreshes a buff with the same Number, or builds the
 * subclass picked by the type and then calls SetTimer, adds the buff to the per-type list, and
 * calls Actives and then Start. Update_1f counts Time down, and RemoveBuff runs End before
 * dropping the buff from its list. Subclasses override Start, End, SetTimer, DropHp and the
 * getters, reading coefficients from BuffData.Float.
 */
using System.Collections.Generic;
using Animation;
using Data;
using Game;
using Role;
using Scene;
using Skill.Skills;
using UnityEngine;

namespace Skill.Buffs
{
    public class BaseBuff
    {
        /// <summary>
        /// A refresh only calls SetTimer, so Start is not rerun and the duration is replaced rather
        /// than extended. A new buff is constructed before it joins curLists, so constructors
        /// reading CurLists see only earlier buffs of that type.
        /// </summary>
        public static void CreateBuff(BuffControl buffControl, BuffData buffData, BaseRole target, BaseSkill skill)
        {
            var id = buffData.Type;
            if (!buffControl.Buffs.ContainsKey(id))
            {
                buffControl.Buffs.Add(id, new List<BaseBuff>());
            }

            var curLists = buffControl.Buffs[id];

            var buff = buffControl.ExistBuffByName(curLists, buffData.Number);
            if (buff != null)
            {
                buff.SetTimer(buffData.Time);
            }
            else
            {
                BaseBuff newBuff;
                // Types not matched below fall through to a plain BaseBuff, which only shows its
                // effect and expires.
                if (id.Equals("fire") || id.Equals("blood"))
                {
                    newBuff = new DamageBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("mana"))
                {
                    newBuff = new ManaBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("stun") || id.Equals("silent"))
                {
                    newBuff = new DaduanBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("bianshen"))
                {
                    newBuff = new BianshenBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("bianyang"))
                {
                    newBuff = new BianYangBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("doom"))
                {
                    newBuff = new DoomBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("posion"))
                {
                    newBuff = new PosionBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("xianji"))
                {
                    newBuff = new XianjiBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("momian"))
                {
                    newBuff = new MomianBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("xuwu"))
                {
                    newBuff = new XuwuBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("jingxiang"))
                {
                    newBuff = new JingxiangBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("yaozhu1") || id.Equals("yaozhu2"))
                {
                    newBuff = new YaozhuBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("juedou1") || id.Equals("juedou2"))
                {
                    newBuff = new JuedouBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("fanbei"))
                {
                    newBuff = new XuliBuff(buffControl, curLists, buffData, target, skill);
                }
                else if (id.Equals("shuimian") || id.Equals("cure"))
                {
                    newBuff = new ShuimianBuff(buffControl, curLists, buffData, target, skill);
                }
                else
                {
                    newBuff = new BaseBuff(buffControl, curLists, buffData, target, skill);
                }

                // SetTimer runs after the constructor, so overrides such as PosionBuff's add to
                // state the constructor already set.
                newBuff.SetTimer(buffData.Time);
                Debug.Log("buff:" + buffData.Des_name);
                curLists.Add(newBuff);
                //active buff
                buffControl.Actives();
                newBuff.Start();
                if (FightScene.GetMe())
                {
                    FightScene.GetMe().UpdateRoleDesHero();
                    FightScene.GetMe().UpdateRoleDesEnemy();
                }
            }
        }

        public BaseRole Target;
        /// <summary>
        /// Remaining duration; Update_1f subtracts from it and removes the buff at zero or below.
        /// </summary>
        public float Time;
        public BuffData BuffData;
        /// <summary>
        /// While false, DamageBuff and ManaBuff skip their periodic ticks, but the duration still
        /// runs down.
        /// </summary>
        public bool IsActive = true;
        public BuffControl BuffControl;

        /// <summary>
        /// The Buffs list for this buff's type, shared by every buff of that type.
        /// </summary>
        public List<BaseBuff> CurLists;

        public int Count;

        public BaseSkill skill;

        public bool IsXuli = true;

        public BaseBuff(BuffControl buffControl, List<BaseBuff> list, BuffData buffData, BaseRole target, BaseSkill s)
        {
            BuffControl = buffControl;
            CurLists = list;
            Target = target;
            BuffData = buffData;
            skill = s;
        }

        /// <summary>
        /// Example: base 5, bonus 1 and factor 1.2 give 7.2; if BuffControl.Role counts Target as
        /// an enemy and its debuff factor is 0.5, Time becomes 3.6. The first two modifiers come
        /// from Target's SpecialControl.
        /// </summary>
        public virtual void SetTimer(float time)
        {
            time += Target.SkillControl.SpecialControl.GetBuffTime();
            time *= Target.SkillControl.SpecialControl.GetBuffTimePer();
            if (BuffControl.Role.IsEnemy(Target))
            {
                time *= BuffControl.Role.SkillControl.SpecialControl.GetDebuff1();
            }

            // A negative computed time is stored as 0.
            if (time < 0)
            {
                time = 0;
            }

            Time = time;
        }

        /// <summary>
        /// Scales the remaining time, bypassing SetTimer's modifiers and the zero clamp.
        /// </summary>
        public void SetTime2Per(float per)
        {
            Time *= per;
        }

        public void SetTime2(float value)
        {
            Time += value;
        }

        /// <summary>
        /// Returns true only on the call that removes the buff: with Time 0.5 and steps of 0.3 it
        /// returns false at 0.2, then reaches -0.1, removes the buff and returns true.
        /// </summary>
        public virtual bool Update_1f(float time)
        {
            Time -= time;
            if (Time > 0)
            {
                return false;
            }

            RemoveBuff();
            return true;
        }

        /// <summary>
        /// End runs while the buff is still in CurLists.
        /// </summary>
        public void RemoveBuff()
        {
            End();
            BuffControl.RemoveBuff(CurLists, this);
        }

        /// <summary>
        /// Nothing is spawned when BuffData.Texiao has no animator event data or its effect lacks
        /// particle data, which leaves _special null.
        /// </summary>
        public virtual void Start()
        {
            //start special
            var animatorEventData = JsonDataMgr.GetAnimatorEventDataByName(BuffData.Texiao);
            if (animatorEventData == null)
            {
                return;
            }

            var animatorData = animatorEventData.Texiao;

            var particalData = JsonDataMgr.GetParticalData(animatorData.name);
            if (particalData != null)
            {
                _special = SceneMgr.TexiaoUi(BuffControl.Role, particalData, animatorData);
            }
        }

        public UnityEngine.GameObject _special;

        public virtual void End()
        {
            if (_special != null)
            {
                _special.GetComponent<LiziTexiaoDonghua>().Shutdown();
                _special = null;
            }
        }

        // 检查buff类型
        public bool IsType(string type)
        {
            return BuffData.Type.Equals(type);
        }

        #region 处理数值

        /// <summary>
        /// Subclasses such as XianjiBuff override these getters to return amounts computed at
        /// creation instead of the raw keys.
        /// </summary>
        public virtual float GetValue()
        {
            return BuffData.Float["1"];
        }

        public virtual float GetValue2()
        {
            return BuffData.Float["2"];
        }

        public virtual float GetValue3()
        {
            return BuffData.Float["3"];
        }

        public virtual float GetValue4()
        {
            return BuffData.Float["4"];
        }

        public virtual void DropHp()
        {
        }

        /// <summary>
        /// New PosionBuff and XuliBuff instances read this from the first buff in the list to carry
        /// the stack over.
        /// </summary>
        public virtual float GetDamageEx()
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 when the damage entry named by BuffData.String["1"] is missing. Otherwise
        /// BuffControl.Role computes damage against Target, with value passed as an extra amount,
        /// which PosionBuff fills with DamageEx.
        /// </summary>
        public float GetDamage(float value = 0)
        {
            var damageData = JsonDataMgr.GetDamageDataByName(BuffData.String["1"]);
            if (damageData == null)
            {
                return 0;
            }

            var damage = BuffControl.Role.GetDamage(Target, damageData.Damage1, 1, 1, false, null, value);
            return damage;
        }
        /// <summary>
        /// Like GetDamage, but with the entry named by BuffData.String["2"].
        /// </summary>
        public float GetDamage2(float value)
        {
            var damageData = JsonDataMgr.GetDamageDataByName(BuffData.String["2"]);
            if (damageData == null)
            {
                return 0;
            }

            var damage = BuffControl.Role.GetDamage(Target, damageData.Damage1, 1, 1, false, null, value);
            return damage;
        }
        #endregion
    }
}
