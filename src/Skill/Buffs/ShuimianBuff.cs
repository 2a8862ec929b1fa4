/*
 * Uses DamageBuff's interval timing, but its DropHp only calls GetDamage and passes nothing to
 * DealDamage.
 */
using System.Collections.Generic;
using Data;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class ShuimianBuff : DamageBuff
    {
        public ShuimianBuff(BuffControl buffControl, List<BaseBuff> list, BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
        }

        public override void DropHp()
        {
            GetDamage();
        }
    }
}
