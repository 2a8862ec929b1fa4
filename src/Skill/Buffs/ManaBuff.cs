/*
 * Restores mana at a fixed interval. Each time the accumulated step time passes
 * BuffData.Float["1"], the timer returns to 0 and BuffControl.Role gains BuffData.Float["2"] MP.
 * Ticks are skipped while IsActive is false.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;

namespace Skill.Buffs
{
    public class ManaBuff : BaseBuff
    {
        public ManaBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
            // Float["1"] is the tick interval here, which is also what the base GetValue returns.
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
            BuffControl.Role.AddMp(BuffData.Float["2"]);
        }

        private float _timer;

        private readonly float _time;
    }
}
