/*
 * Combines DamageBuff's interval damage with closing the role's current leader skill, if any, once
 * the particle effect is shown at start.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class DoomBuff : DamageBuff
    {
        public DoomBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData, target,
            s)
        {
        }

        public override void Start()
        {
            //start special
            base.Start();
            //do
            BuffControl.Role.SkillControl.CurLeaderSkill?.CloseSkill();
        }
    }
}
