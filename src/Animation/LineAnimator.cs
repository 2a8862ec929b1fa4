using System.Collections.Generic;
using Data;
using Role.States;
using UnityEngine;

namespace Animation
{
    /// <summary>
    /// A line from the caster to the first target: it hands all its hits on at once and removes
    /// itself at the end of the frame.
    /// </summary>
    public class LineAnimator : BulletLizi
    {
        public override void InitBullet2(AnimatorData animatorData, List<StateData> damageList, Vector3 pos, Quaternion rot, TexiaoAnimatorData texiao)
        {
            foreach (var m in damageList)
            {
                Hit(m);
            }
            Destroy(gameObject);
        }
    }
}
