/*
 * Counts charges. A new buff takes DamageEx from the first buff in its list and empties the list.
 * Each SetTimer call, including refreshes, adds 1 and sets IsXuli false.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class XuliBuff : BaseBuff
    {
        public float DamageEx;

        public XuliBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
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

        public override float GetDamageEx()
        {
            return DamageEx;
        }

        public override void SetTimer(float time)
        {
            base.SetTimer(time);
            IsXuli = false;
            // Example: replacing a buff holding 2 yields 3 after the first SetTimer.
            DamageEx += 1;
        }
    }
}
