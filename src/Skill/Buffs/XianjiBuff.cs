/*
 * On creation, BuffControl.Role gains Target's current HP times BuffData.Float["1"]. Target's
 * attack and armor times Float["2"] and Float["3"] are fixed for GetValue2 and GetValue3.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class XianjiBuff : BaseBuff
    {
        public XianjiBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
            var hp = target.GetCurHp() * BuffData.Float["1"];
            buffControl.Role.AddHpOnTip(hp);
            // Example: attack 150 with Float["2"] 0.2 stores 30, which stays the same if attack
            // changes later.
            _att = target.GetCurAtt() * BuffData.Float["2"];
            _arm = target.GetCurArmor() * BuffData.Float["3"];
        }

        public override float GetValue2()
        {
            return _att;
        }

        public override float GetValue3()
        {
            return _arm;
        }

        private float _att;
        private float _arm;
    }
}
