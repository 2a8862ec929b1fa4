/*
 * Fades a dead role's sprite out, then removes the role through RoleMgr; it refuses every later
 * state change.
 */
using Data;
using Game;
using UnityEngine;

namespace Role.States.State
{
    public class Dead : BaseState
    {
        private float _alpha = 1f;

        public Dead(BaseRole role) : base(role)
        {
            Type = StateType.dead;
        }

        public override bool InternalEvent(StateType key, RoleStateData data = null)
        {
            base.InternalEvent(key, data);
            return true;
        }

        public override void Update(float time)
        {
            if (Role.RoleUi == null)
            {
                return;
            }
            if (_alpha < 0)
            {
                Complete();
            }
            else
            {
                SpriteRenderer e = Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>();
                Color c = e.color;
                // Alpha drops by time on each call, so at 0.02 per call the sprite is gone after
                // about 50 calls; the first call that finds alpha below 0 completes.
                e.color = new Color(c.r, c.g, c.b, _alpha -= time);
            }

        }

        public override void Complete()
        {
            RoleMgr.GetMe().RemoveDeadRole(Role);
        }

        /// <summary>
        /// Returning false makes ChangeState report failure, so no queued state can leave dead.
        /// </summary>
        public override bool ExternalEvent(StateType key)
        {
            return false;
        }
    }
}
