/*
 * Idle state that eases the role back to its KeepPosition each frame and hands over to the next
 * state once it arrives.
 */
using UI;
using Data;
using UnityEngine;

namespace Role.States.State
{
    /// <summary>
    ///     空闲状态
    /// </summary>
    public class Idle : BaseState
    {
        /// <summary>
        ///  空闲状态
        /// </summary>
        /// <param name="role"></param>
        public Idle(BaseRole role) : base(role)
        {
            Type = StateType.idle;
        }

        public override bool InternalEvent(StateType key, RoleStateData data = null)
        {
            return true;
        }

        public override void Update(float time)
        {
            //回归原位
            if (Role.RoleUi == null)
            {
                return;
            }

            var transform = Role.RoleUi.transform.parent;
            var localPosition = transform.localPosition;

            // Within 0.5 units it snaps exactly onto KeepPosition and advances. Otherwise Lerp
            // with t = time × speed closes that fraction of the gap; for example, a t of 0.2
            // covers 20 percent of the remaining distance each frame.
            if (Vector3.Distance(localPosition, Role.KeepPosition) < 0.5)
            {
                transform.localPosition = Role.KeepPosition;
                Role.StateControl.NextState();
            }
            else
            {
                transform.localPosition = Vector3.Lerp(localPosition, Role.KeepPosition,
                    time * CommonConfig.roleAnimaMoveSpeed);
            }
        }
    }
}
