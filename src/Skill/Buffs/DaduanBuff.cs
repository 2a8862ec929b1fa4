/*
 * When the buff starts, shows the buff's effect and then closes the role's current leader skill,
 * if one is active; End keeps the base behaviour.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class DaduanBuff : BaseBuff
    {
        public DaduanBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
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
