using System.Collections.Generic;
using Data;
using Role;
using Role.States;
using UnityEngine;

namespace Animation
{
    /// <summary>
    /// A projectile: it flies from where it was placed to its targets in turn at the speed of its
    /// AnimatorData, hands each target the hit it carries on arrival, then removes itself.
    /// </summary>
    public class BulletLizi : MonoBehaviour
    {
        protected readonly List<StateData> Hits = new List<StateData>();
        private float _speed;

        public void Init(BaseRole role, ParticalData texiaoData, TexiaoAnimatorData texiao)
        {
        }

        public void InitBullet(StateData data, AnimatorData animatorData)
        {
            InitBullet2(animatorData, new List<StateData> {data}, transform.localPosition, transform.rotation, null);
        }

        public virtual void InitBullet2(AnimatorData animatorData, List<StateData> damageList, Vector3 pos, Quaternion rot, TexiaoAnimatorData texiao)
        {
            _speed = animatorData.speed;
            Hits.AddRange(damageList);
        }

        private void Update()
        {
            while (Hits.Count > 0)
            {
                var target = Hits[0].Target.RoleUi;
                if (target != null)
                {
                    var end = target.transform.position;
                    var step = _speed * Time.deltaTime;
                    if (_speed > 0 && Vector3.Distance(transform.position, end) > step)
                    {
                        transform.position = Vector3.Lerp(transform.position, end, step / Vector3.Distance(transform.position, end));
                        return;
                    }
                    transform.position = end;
                }
                Hit(Hits[0]);
                Hits.RemoveAt(0);
                if (Hits.Count == 0)
                {
                    Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// Queues the target's reaction to the hit, and its death after it for a killing blow.
        /// </summary>
        protected static void Hit(StateData m)
        {
            if (m == null || m.Animator == null)
            {
                return;
            }
            var damageList = new List<StateData> {new StateData(m)};
            m.Target.StateControl.AddStateList(new RoleStateData(StateType.hit, damageList, m.Animator));
            if (m.Animator.Equals("dead"))
            {
                m.Target.StateControl.AddStateList(new RoleStateData(StateType.dead, damageList, m.Animator));
            }
        }
    }
}
