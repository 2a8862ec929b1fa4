/*
 * Ties the juedou1 and juedou2 buffs together: when one ends, it empties both lists on Target's
 * BuffControl and has that control recompute its active buffs.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class JuedouBuff : BaseBuff
    {
        public JuedouBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
        }

        public override void End()
        {
            //end special
            base.End();
            //do
            var buffs = Target.BuffControl.Buffs;
            // Nothing is cleared when Target has no buff lists, and a missing key of either type
            // is skipped.
            if (buffs == null || buffs.Count <= 0)
            {
                return;
            }

            if (buffs.ContainsKey("juedou1"))
            {
                buffs["juedou1"].Clear();
            }

            if (buffs.ContainsKey("juedou2"))
            {
                buffs["juedou2"].Clear();
            }

            Target.BuffControl.UpdateActiveBuffs();
        }
    }
}
