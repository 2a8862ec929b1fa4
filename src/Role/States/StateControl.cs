/*
 * Registers the idle, attack, hit and dead states for a role, then starts it in idle, which needs
 * no veto because no state is current yet.
 */
using Data;
using Game;
using UnityEngine;

namespace Role.States
{
    public class StateControl : BaseStateControl
    {
        public StateControl(BaseRole role) : base(role)
        {
            AddState(new States.State.Idle(role));
            AddState(new States.State.Att(role));
            AddState(new States.State.Hit(role));
            AddState(new States.State.Dead(role));
            ChangeState(StateType.idle);
        }
    }
}
