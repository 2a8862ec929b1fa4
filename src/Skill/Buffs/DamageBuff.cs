/*
 * Deals damage at a fixed interval while the buff lasts. BuffData.Float["1"] is the interval, and
 * each tick calls DropHp, which has BuffControl.Role deal GetDamage's amount to Target.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class DamageBuff : BaseBuff
    {
        public DamageBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
            _time = BuffData.Float["1"];
        }

        public override bool Update_1f(float time)
        {
            var ret = base.Update_1f(time);
            if (!ret)
            {
                if (!IsActive)
                {
                    return true;
                }

                _timer += time;
                // The timer resets to 0, dropping any excess: with interval 1 and steps of 0.4, it
                // ticks at 1.2 and restarts from 0.
                if (_timer > _time)
                {
                    _timer = 0;
                    Update_buff();
                }
            }

            return true;
        }

        public void Update_buff()
        {
            DropHp();
        }

        public override void DropHp()
        {
            var damage = GetDamage();
            BuffControl.Role.DealDamage(Target, damage);
        }

        private float _timer;

        private readonly float _time;
    }
}
