/*
 * Adds to BaseSkill a reference to the equipment the skill belongs to; BaseSkill.Create never
 * builds it, so it must be constructed directly with its BaseEquip.
 */
using Animation;
using Equip;
using Game;
using Role;
using Scene;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Skill.Skills
{
	//武器技能
	public class WeaponSkill : BaseSkill
	{
		public Equip.BaseEquip BaseEquip;

		public WeaponSkill(SkillControl skillControl, Data.SkillData skillData, BaseEquip baseEquip) : base(
			skillControl, skillData)
		{
			BaseEquip = baseEquip;
		}
	}
}
