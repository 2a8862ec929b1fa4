/*
 * Makes a toggle skill: OnSkill flips it open or closed without the base cast checks. While open,
 * BaseSkill's interval timer calls DealContinued every Cost_interval seconds to pay Cost1, closing
 * the skill when payment fails. Open and Close add and remove the interval effect, and in a fight
 * the scene UI is refreshed after each toggle.
 */
using Animation;
using Equip;
using Game;
using Role;
using Scene;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace Skill.Skills
{
	//变身技能
	public class ChangeSkill : BaseSkill
	{
		public ChangeSkill(SkillControl skillControl, Data.SkillData skillData) : base(skillControl, skillData)
		{
			IsOpen = false;
			// The interval becomes the upkeep period between Cost1 payments.
			IntervalTime = skillData.Cost_interval;
		}

		public override bool OnSkill(Role.BaseRole role = null, int pos = 0, bool isHeroPos = false)
		{
			if (IsOpen)
			{
				Close();
			}
			else
			{
				Open();
			}


			//战斗才执行一次刷新
			if (FightScene.GetMe())
			{
				FightScene.GetMe().UpdateUi();
				FightScene.GetMe().UpdateRoleDesHero();
				FightScene.GetMe().UpdateRoleDesEnemy();
			}

			// Returns the new state, so false means the skill was just closed, not that it failed.
			return IsOpen;
		}

		public void Open()
		{
			// The open state is set before the effect checks, so the toggle holds even when no
			// effect is shown.
			IsOpen = true;
			//加图标
			if (texiaoui_interval != null) return;
			if (SkillData.Animator2.Equals("none")) return;
			var animationEventData = Data.JsonDataMgr.GetAnimatorEventDataByName(SkillData.Animator2);
			if (animationEventData == null) return;
			var animatorEventData = animationEventData.Texiao;

			var ParticalData = Data.JsonDataMgr.GetParticalData(animatorEventData.name);
			if (ParticalData != null)
			{
				texiaoui_interval = SceneMgr.TexiaoUi(SkillControl.Role, ParticalData, animatorEventData);
			}
		}

		public void Close()
		{
			IsOpen = false;
			//去掉图标
			if (texiaoui_interval != null)
			{
				texiaoui_interval.GetComponent<LiziTexiaoDonghua>().Shutdown();
				texiaoui_interval = null;
			}
		}

		public override void DealContinued()
		{
			if (!IsOpen) return;
			// As in BaseSkill.OnSkill, true means the cost could not be paid, which ends the
			// transformation.
			if (SkillControl.Role.Cost_Skill(SkillData.Cost1))
			{
				Close();
			}
		}
	}
}
