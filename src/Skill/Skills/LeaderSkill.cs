/*
 * Makes a channelled skill: a successful base cast opens it, registers it as the control's
 * CurLeaderSkill and shows a channel bar with the skill's name. DealContinued then attacks
 * CurTarget Cishu times, the first after Time_first and the rest every Time_interval, then closes.
 * Update_1f shrinks the bar before running the base timers.
 */
using Animation;
using Equip;
using Game;
using Role;
using Scene;
using UnityEngine;

namespace Skill.Skills
{
	//领导力技能
	public class LeaderSkill : BaseSkill
	{
		//领导力持续次数
		private int _count = 0;

		//领导力技能持续时间
		private float _cur = 0;
		private float _max = 0;

		public LeaderSkill(SkillControl skillControl, Data.SkillData skillData) : base(skillControl, skillData)
		{
			IsOpen = false;
		}

		/// <summary>
		/// Clears the control's CurLeaderSkill, hides the channel bar and stops the interval
		/// effect.
		/// </summary>
		public void CloseSkill()
		{
			IsOpen = false;
			SkillControl.CurLeaderSkill = null;
			SkillControl.Role.RoleUi.yindao.gameObject.SetActive(false);
			if (texiaoui_interval != null)
			{
				texiaoui_interval.GetComponent<LiziTexiaoDonghua>().Shutdown();
				texiaoui_interval = null;
			}
		}

		//使用领导力技能
		public override bool OnSkill(Role.BaseRole role = null, int pos = 0, bool isHeroPos = false)
		{
			// Only the active leader skill channels. Starting another closes the current one, so at
			// most one per SkillControl runs.
			var flag = base.OnSkill(role, pos, isHeroPos);
			if (flag)
			{
				// The first attack waits Time_first; DealContinued switches the interval to
				// Time_interval afterwards.
				IntervalTime = SkillData.Xiaoguo1.Time_first;
				IsOpen = true;
				_count = 0;
				if (SkillControl.CurLeaderSkill != null && SkillControl.CurLeaderSkill != this)
				{
					SkillControl.CurLeaderSkill.CloseSkill();
				}

				SkillControl.CurLeaderSkill = this;

				var ui = SkillControl.Role.RoleUi;
				ui.yindao.gameObject.SetActive(true);
				ui.yindaoName.text = SkillData.Des_name;


				// Bar length covers Cishu intervals and leaves out Time_first, e.g. 5 hits every
				// 0.5 s gives 2.5 s, and the bar scale _cur/_max falls from 1 to 0.
				_max = SkillData.Xiaoguo1.Cishu * SkillData.Xiaoguo1.Time_interval;
				_cur = _max;
			}

			return flag;
		}

		//处理持续伤害
		public override void DealContinued()
		{
			if (!IsOpen) return;
			// The count is raised before the check, so with Cishu 3, calls one to three attack and
			// the fourth closes the skill.
			_count++;
			if (_count > SkillData.Xiaoguo1.Cishu)
			{
				CloseSkill();
				return;
			}

			IntervalTime = SkillData.Xiaoguo1.Time_interval;

			SkillControl.Role.OnAttacking_skill(this, SkillData, CurTarget);
		}

		public override void Update_1f(float time)
		{
			if (_cur > 0)
			{
				_cur -= time;
				if (_max == 0) return;
				var amount = _cur / _max;
				SkillControl.Role.RoleUi.yindaoBar.transform.localScale = new Vector3(amount, 1, 1);
			}

			base.Update_1f(time);
		}
	}
}
