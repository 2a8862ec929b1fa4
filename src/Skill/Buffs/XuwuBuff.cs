/*
 * Makes the role's "role" sprite partly transparent while the buff lasts. Start sets its alpha to
 * 0.7 and End sets it to 1, keeping the colour channels, with the base particle effect shown and
 * shut down around them.
 */
using System.Collections.Generic;
using Data;
using Role;
using Skill.Skills;
using UnityEngine;

namespace Skill.Buffs
{
    public class XuwuBuff : BaseBuff
    {
        public XuwuBuff(BuffControl buffControl, List<BaseBuff> list, BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
        }

        public override void Start()
        {
            //start special
            base.Start();
            //do
            var render = BuffControl.Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>();
            var col = render.color;
            col.a = 0.7f;
            render.color = col;
        }

        public override void End()
        {
            //end special
            base.End();
            //do
            var render = BuffControl.Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>();
            var col = render.color;
            // End writes full opacity, not the alpha the sprite had before Start.
            col.a = 1;
            render.color = col;
        }
    }
}
