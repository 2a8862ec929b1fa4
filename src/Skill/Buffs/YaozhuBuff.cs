/*
 * Deals DamageBuff's interval damage and links the yaozhu1 and yaozhu2 buffs: when one ends, both
 * lists on Target's BuffControl are emptied and its active buffs recomputed.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class YaozhuBuff : DamageBuff
    {
        public YaozhuBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
        }

        public override void End()
        {
            //end special
            base.End();
            //do
            var buffs = Target.BuffControl.Buffs;
            // Nothing is cleared when Target has no buff lists, and a type without a list is
            // skipped.
            if (buffs == null || buffs.Count <= 0)
            {
                return;
            }

            if (buffs.ContainsKey("yaozhu1"))
            {
                buffs["yaozhu1"].Clear();
            }

            if (buffs.ContainsKey("yaozhu2"))
            {
                buffs["yaozhu2"].Clear();
            }

            Target.BuffControl.UpdateActiveBuffs();
        }
    }
}
