/*
 * Swaps the role's displayed sprite for an image while the buff lasts and restores it on End.
 * Start keeps the current sprite of the "role" child's SpriteRenderer, then loads Image/ plus
 * BuffData.String["1"]. Neither override calls base, so no particle effect is shown.
 */
using System.Collections.Generic;
using Role;
using Skill.Skills;
using UnityEngine;

namespace Skill.Buffs
{
    public class BianYangBuff : BaseBuff
    {
        public BianYangBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
        }

        public override void Start()
        {
            // 切换UI
            _sprite = BuffControl.Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>().sprite;
            var tex = Resources.Load("Image/" + BuffData.String["1"]) as Texture2D;
            if (tex == null)
            {
                return;
            }

            // The sprite covers the whole texture, with its pivot at bottom centre.
            var sprite = Sprite.Create(tex, new(0, 0, tex.width, tex.height), new(0.5f, 0));
            BuffControl.Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>().sprite = sprite;
        }

        public override void End()
        {
            // Start saved the sprite before the texture check, so a missing texture puts back the
            // unchanged image.
            BuffControl.Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>().sprite = _sprite;
        }

        private Sprite _sprite;
    }
}
