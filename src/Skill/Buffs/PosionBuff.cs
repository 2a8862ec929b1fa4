/*
 * Stacking interval damage. A new poison buff inherits DamageEx from the first buff in its type's
 * list and drops that list's entries. Every SetTimer call, including refreshes, adds
 * BuffData.Float["2"].
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class PosionBuff : DamageBuff
    {
        public float DamageEx;

        public PosionBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
            DamageEx = 0;
            if (CurLists.Count <= 0)
            {
                return;
            }

            var buff = CurLists[0];
            DamageEx = buff.GetDamageEx();
            CurLists.Clear();
        }

        public override void DropHp()
        {
            // Example: inherited DamageEx 3 and Float["2"] 2 give 5 after creation, so 5 is passed
            // to GetDamage as the extra amount.
            var damage = GetDamage(DamageEx);
            BuffControl.Role.DealDamage(Target, damage);
        }

        public override float GetDamageEx()
        {
            return DamageEx;
        }

        public override void SetTimer(float time)
        {
            base.SetTimer(time);
            DamageEx += BuffData.Float["2"];
        }
    }
}
