/*
 * Transforms a role. Start multiplies current HP by 1 + BuffData.Float["6"], refreshes the skill
 * bar for a Player and swaps the sprite. End restores the sprite, divides HP by the same factor
 * and puts the skill saved in EffectControl.tempSkill back into its card slot. Example: with 0.5,
 * HP 200 becomes 300, and HP 240 at End becomes 160.
 */
using System.Collections.Generic;
using Role;
using Scene;
using Skill.Skills;
using UnityEngine;

namespace Skill.Buffs
{
    public class BianshenBuff : BaseBuff
    {
        public BianshenBuff(BuffControl buffControl, List<BaseBuff> list, Data.BuffData buffData, BaseRole target, BaseSkill s) : base(buffControl, list, buffData,
            target, s)
        {
        }

        public override void Start()
        {
            //start special
            base.Start();
            //do
            var role = BuffControl.Role;
            var hp = role.GetCurHp();
            role.SetCurHp(hp * (1 + BuffData.Float["6"]));
            if (BuffControl.Role is Player)
            {
                FightScene.GetMe().UpdateCurSkills();
            }

            // 切换UI
            // The old sprite is kept so End can put it back; if the texture is missing nothing is
            // swapped.
            _sprite = BuffControl.Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>().sprite;
            var tex = Resources.Load("Image/" + BuffData.String["1"]) as Texture2D;
            if (tex == null)
            {
                return;
            }

            var sprite = Sprite.Create(tex, new(0, 0, tex.width, tex.height), new(0.5f, 0));
            BuffControl.Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>().sprite = sprite;
        }

        public override void End()
        {
            //end special
            base.End();
            //do
            BuffControl.Role.RoleUi.roleUI.Find("role").GetComponent<SpriteRenderer>().sprite = _sprite;
            var role = BuffControl.Role;
            // If skill, role, tempSkill or the skill in its slot is null, End stops here, leaving
            // HP and skills as they are and skipping the UI refresh.
            if (skill == null)
            {
                return;
            }

            if (role == null)
            {
                return;
            }

            var control = BuffControl.Role?.SkillControl;
            var cur = control?.EffectControl.tempSkill;
            if (cur == null)
            {
                return;
            }

            var s = control?.Skills?[cur.CardIndex];
            if (s == null)
            {
                return;
            }

            var hp = role.GetCurHp();
            role.SetCurHp(hp / (1 + BuffData.Float["6"]));
            // The slot's current skill has its special removed and is shut down before tempSkill
            // replaces it, and tempSkill is then cleared.
            control.SpecialControl.RemoveSpecial(cur.CardIndex);
            control.Skills[cur.CardIndex].Shutdown();
            control.Skills[cur.CardIndex] = cur;
            control.EffectControl.tempSkill = null;

            // 恢复UI
            if (BuffControl.Role is Player && FightScene.GetMe())
            {
                FightScene.GetMe().UpdateCurSkills();
                FightScene.GetMe().UpdateRoleIconHero();
                FightScene.GetMe().UpdateRoleIconEnemy();
                FightScene.GetMe().UpdateRoleDesHero();
                FightScene.GetMe().UpdateRoleDesEnemy();
            }
        }

        private Sprite _sprite;
    }
}
