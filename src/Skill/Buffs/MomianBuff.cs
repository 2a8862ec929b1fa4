/*
 * On construction, clears the receiving BuffControl's buffs; CreateBuff adds the new buff to its
 * list only afterwards.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class MomianBuff : BaseBuff
    {
        public MomianBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
            buffControl.ClearBuff();
        }
    }
}
