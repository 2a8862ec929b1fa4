/*
 * Carries damage results between combat code and the state machine. StateData is one hit from Role
 * to Target. RoleStateData is one queued state entry holding its animation and its hits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Role.States
{
    public class StateData
    {
        public Role.BaseRole Role;
        public Role.BaseRole Target;
        public DropHp.DropHpType Type;
        public string Animator;
        public float Damage;

        public static void SetDamage(StateData stateData, Transform ui, DropHp.DropHpType type, string animator, float damage = 0)
        {
            // Miss and dead force the dodge and dead animators, whatever animator was passed in.
            if (type == DropHp.DropHpType.miss)
            {
                animator = "dodge";
            }
            else if(type == DropHp.DropHpType.dead) {
                animator = "dead";
            }
            // With a StateData the result is recorded for the state machine to play later; without
            // one, the floating number is shown at once over ui.
            if (stateData != null)
            {
                stateData.SetDamage(type, damage, animator);
                return;
            }
            DropHp.DropHpMgr.DropHp(ui, damage, type);
        }

        public StateData(Role.BaseRole role, Role.BaseRole target)
        {
            Role = role;
            Target = target;
        }
        public void SetDamage(DropHp.DropHpType type, float damage, string animator)
        {
            Animator = animator;
            Type = type;
            Damage = damage;

        }
        /// <summary>
        /// Swaps Role and Target and leaves Animator uncopied, turning the attacker's record into
        /// the target's view of the hit.
        /// </summary>
        public StateData(StateData data)
        {
            Role = data.Target;
            Target = data.Role;
            Type = data.Type;
            Damage = data.Damage;
        }
    }
    public class RoleStateData
    {
        public StateType Type;
        public string Animation;
        public List<StateData> DamageList;
        public RoleStateData(StateType type, List<StateData> damageList, string animation)
        {
            Type = type;
            DamageList = damageList;
            this.Animation = animation;
        }
    }
}
