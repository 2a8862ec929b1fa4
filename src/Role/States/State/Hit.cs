/*
 * Hit state of a role. On entry it passes the first damage entry to DropHpMgr and hands each
 * animation event's effect to Texiao. When the animation's effect has a non-zero scale, it also
 * tints the role sprite and scales the role UI by that effect. Each Update pushes the role back,
 * or up for a dodge, and the state completes once Timer passes 2. Whichever of ExternalEvent or
 * Complete runs first undoes the tint and scale.
 */
using Data;
using UI;
using UnityEngine;

namespace Role.States.State
{
    /// <summary>
    /// 受击状态
    /// </summary>
    public class Hit : BaseState
    {
        private bool _isMiss;
        private AnimatorDataTexiao _texiao = new AnimatorDataTexiao();
        private bool _noMove;
        /// <summary>
        /// Set once the effect has been undone, so ExternalEvent and Complete cannot divide it out
        /// twice; cleared each time a new effect is applied.
        /// </summary>
        private bool _once;

        /// <summary>
        /// 受击状态
        /// </summary>
        /// <param name="role"></param>
        public Hit(BaseRole role) : base(role)
        {
            Type = StateType.hit;
        }

        public override bool InternalEvent(StateType key, RoleStateData roleStateData = null)
        {
            // Base handling runs before the null check, so it happens even when no state data
            // arrives.
            base.InternalEvent(key, roleStateData);
            if (roleStateData == null)
            {
                return false;
            }

            var animatorData = JsonDataMgr.GetAnimatorDataByName(roleStateData.Animation);
            if (animatorData == null)
            {
                return false;
            }

            foreach (var keyValuePair in animatorData.Event)
            {
                var animatorEventData = JsonDataMgr.GetAnimatorEventDataByName(keyValuePair.Value);
                if (animatorEventData != null)
                {
                    Texiao(animatorEventData.Texiao);
                }
            }

            // Animations whose Move is att0 get no displacement in UpdatePos, and the dodge
            // animation moves the role up instead of back.
            _noMove = animatorData.Move.Equals("att0");
            _isMiss = roleStateData.Animation.Equals("dodge");

            Event_DropHp();
            // A zero Scale means no visual effect; returning here skips applying it, and the same
            // check in ExternalEvent and Complete skips undoing it.
            if (animatorData.Texiao.Scale == 0)
            {
                return true;
            }

            _once = false;
            var cur = animatorData.Texiao;
            _texiao = cur;
            var roleSpriteRenderer = Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>();
            var color = roleSpriteRenderer.color;
            // This multiply is reversed by the divides in ExternalEvent and Complete using the
            // same _texiao, so the two must stay paired.
            roleSpriteRenderer.color = new
            Color(color.r * cur.R, color.g * cur.G, color.b * cur.B, color.a * cur.A);
            var transform = Role.RoleUi.roleUI;
            var scale = transform.localScale;
            transform.localScale = new
                Vector3(scale.x * cur.Scale, scale.y * cur.Scale, scale.z * cur.Scale);

            return true;
        }

        public override void Update(float time)
        {
            UpdatePos(time);

            // Timer counts Update calls, not seconds, so the state's length does not follow frame
            // time.
            Timer++;
            if (Timer > 2)
            {
                Complete();
            }
        }

        public override bool ExternalEvent(StateType key)
        {
            // This reads _texiao from the last entry that had an effect; before any such entry it
            // holds Scale 0, so nothing is undone.
            if (_texiao.Scale == 0)
            {
                return true;
            }

            if (_once)
            {
                return true;
            }

            _once = true;
            var roleSpriteRenderer = Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>();
            var color = roleSpriteRenderer.color;
            roleSpriteRenderer.color = new
            Color(color.r / _texiao.R, color.g / _texiao.G, color.b / _texiao.B, color.a / _texiao.A);

            var transform = Role.RoleUi.roleUI;
            var scale = transform.localScale;
            transform.localScale = new
                Vector3(scale.x / _texiao.Scale, scale.y / _texiao.Scale, scale.z / _texiao.Scale);
            return true;
        }


        /// <summary>
        /// Runs base.Complete first, then undoes the effect unless ExternalEvent already did.
        /// </summary>
        public override void Complete()
        {
            base.Complete();
            if (_texiao.Scale == 0)
            {
                return;
            }

            if (_once)
            {
                return;
            }

            _once = true;
            var roleSpriteRenderer = Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>();
            var color = roleSpriteRenderer.color;
            roleSpriteRenderer.color = new
            Color(color.r / _texiao.R, color.g / _texiao.G, color.b / _texiao.B, color.a / _texiao.A);
            var transform = Role.RoleUi.roleUI;
            var scale = transform.localScale;
            transform.localScale = new
                Vector3(scale.x / _texiao.Scale, scale.y / _texiao.Scale, scale.z / _texiao.Scale);
        }

        private void UpdatePos(float time)
        {
            if (_noMove)
            {
                return;
            }

            if (Role.RoleUi == null)
            {
                return;
            }

            if (RoleStateData.DamageList.Count == 0)
            {
                return;
            }

            var transform = Role.RoleUi.transform.parent;
            var localPosition = transform.localPosition;
            if (_isMiss)
            {
                localPosition.y += CommonConfig.roleAnimaDodgeSpeed * time;
            }
            else
            {
                // The knockback pushes away from the facing direction. Speed grows with the square
                // root of the damage fraction and shrinks with the role's scale. For example, 25
                // damage on 100 max HP gives sqrt(0.25) = 0.5 of the base speed.
                localPosition.x += Role.RoleUi.Direct * -(CommonConfig.roleAnimaHitSpeed *
                                                          Mathf.Sqrt(RoleStateData.DamageList[0].Damage /
                                                                     Role.GetMaxHp()) / Role.Config.scale * time);
            }

            // A step that would leave the role more than 2 units from KeepPosition is dropped, so
            // the push stops short of that radius instead of clamping to it.
            if (Vector3.Distance(localPosition, Role.KeepPosition) > 2)
            {
                return;
            }

            transform.localPosition = localPosition;
        }


        /// <summary>
        /// 掉血
        /// </summary>
        public void Event_DropHp()
        {
            if (RoleStateData != null)
                if (RoleStateData.DamageList.Count > 0)
                {
                    // Only the first damage entry is shown; UpdatePos reads this same entry for
                    // the knockback strength.
                    var statedata = RoleStateData.DamageList[0];
                    DropHp.DropHpMgr.DropHp(Role.RoleUi.dropHp, statedata.Damage, statedata.Type);
                }
        }
    }
}
