/*
 * When the buff ends, runs the role's OnDead handler, passing the role itself, after the particle
 * effect is shut down; Start keeps the base effect.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class JingxiangBuff : BaseBuff
    {
        public JingxiangBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
        }

        public override void End()
        {
            //end special
            base.End();
            //do
            BuffControl.Role.OnDead(BuffControl.Role);
        }
    }
}
