/*
 * Models one castable skill owned by a SkillControl, with a cooldown countdown and a separate
 * interval timer for repeating effects. Create picks a subclass from the skill type. OnSkill gates
 * a cast through duel and silence checks, target choice, special conditions, cooldown and cost,
 * then starts the cooldown and hands the cast to the role. Update_1f is fed elapsed time each
 * tick: it drives the interval timer, whose DealContinued hook subclasses override, and counts the
 * cooldown down. Shutdown stops the effect objects the skill created.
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
	public class BaseSkill : ISkillContinued
	{
		public int Index = 0;

		public SkillControl SkillControl;

		public Data.SkillData SkillData;
		public Data.QualityData QualityData;
		public Data.SpecialData SpecialData;


		//技能目标
		public Role.BaseRole CurTarget;

		//技能开关
		public bool IsOpen = false;

		//可以释放技能
		private bool _canCast = false;

		//技能持续时间
		public float IntervalTime = 0;

		//倒计时
		private float _timer = 0;

		private float _intervalTimer = 0;

		public GameObject texiaoui_interval;

		public GameObject texiaoui_start;

		public GameObject CardUi;

		/// <summary>
		/// Leader and Change types get their own subclasses; every other type, Weapon included,
		/// gets a plain BaseSkill, so WeaponSkill is never built here.
		/// </summary>
		public static BaseSkill Create(SkillControl skillControl, Data.SkillData skillData)
		{
			switch (skillData.Skill_type)
			{
				case (int) Define.SKILL_TYPE.Leader:
					return new LeaderSkill(skillControl, skillData);
				case (int) Define.SKILL_TYPE.Change:
					return new ChangeSkill(skillControl, skillData);
			}

			return new BaseSkill(skillControl, skillData);
		}


		//卡牌id
		public int CardIndex = -1;

		public BaseSkill(SkillControl skillControl, Data.SkillData skillData)
		{
			// Takes the control's counter and then increments it, so skills built on the same
			// SkillControl get consecutive distinct indices.
			Index = skillControl.Index++;
			//技能状态
			IsOpen = true;

			SkillControl = skillControl;

			SkillData = skillData;

			IntervalTime = skillData.Xiaoguo1.Time_interval;

			var qualityData = Data.JsonDataMgr.GetQualityDataByName(skillData.Quality);
			if (qualityData == null)
			{
				Debug.Log("没有这个quality_config:" + skillData.Quality);
				// Falls back to zero stats so QualityData is never null after construction.
				qualityData = new Data.QualityData {Strength = 0, Agility = 0, Intellect = 0};
			}

			QualityData = qualityData;

			SpecialData = Data.JsonDataMgr.GetSpecialDataByName(skillData.Xiaoguo1.Special);

			// Only weapon skills show their Animator2 effect at construction, kept in
			// texiaoui_start; "none" or missing event data skips it.
			if (skillData.Skill_type == (int) Define.SKILL_TYPE.Weapon)
			{
				if (SkillData.Animator2.Equals("none")) return;
				var animationEventData = Data.JsonDataMgr.GetAnimatorEventDataByName(SkillData.Animator2);
				if (animationEventData == null) return;
				var animatorEventData = animationEventData.Texiao;

				var ParticalData = Data.JsonDataMgr.GetParticalData(animatorEventData.name);
				if (ParticalData != null)
				{
					texiaoui_start = SceneMgr.TexiaoUi(SkillControl.Role, ParticalData, animatorEventData);
				}
			}
		}

		public void Shutdown()
		{
			// Each effect is stopped and its field nulled, so a second Shutdown call does nothing.
			if (texiaoui_start != null)
			{
				texiaoui_start.GetComponent<LiziTexiaoDonghua>().Shutdown();
				texiaoui_start = null;
			}

			if (texiaoui_interval != null)
			{
				texiaoui_interval.GetComponent<LiziTexiaoDonghua>().Shutdown();
				texiaoui_interval = null;
			}
		}

		//设置一次冷却时间
		public void SetTimer()
		{
			_timer = GetMaxTimer();
			SetCanCast(false);
		}

		//最大倒计时
		public float GetMaxTimer()
		{
			// Flat bonuses are added before both multipliers apply, e.g. Cd 10, bonuses +2 and -1,
			// multipliers 0.8 and 1.0 give (10+2-1)*0.8*1.0 = 8.8 seconds.
			var max = SkillData.Cd;
			max += SkillControl.SpecialControl.Getcd();
			max += SkillControl.Role.RoleEquip.SpecialControl.Getcd();
			max *= SkillControl.SpecialControl.GetcdPer();
			max *= SkillControl.Role.RoleEquip.SpecialControl.GetcdPer();


			if (max < 0)
			{
				max = 0;
			}

			return max;
		}

		//重置倒计时
		public void ResetTimer()
		{
			_timer = 0;
			SetCanCast(true);
		}

		public void SetTimer2(float v)
		{
			// Shortens the remaining cooldown and enables casting once it reaches zero; the timer
			// is not clamped and can go negative.
			_timer -= v;
			if (_timer <= 0)
			{
				SetCanCast(true);
			}
		}

		//获得倒计时
		public float GetCurTimer()
		{
			return _timer;
		}

		public virtual void Update_1f(float time)
		{
			//响应倒计时
			UpdateContinueTimer(time);

			// At zero the countdown reloads a full cooldown and casting is enabled; _canCast then
			// stays true through later countdowns until a cast or SetTimer clears it.
			_timer -= time;
			if (_timer > 0)
			{
				return;
			}

			_timer = GetMaxTimer();
			SetCanCast(true);
		}

		public virtual bool OnSkill(Role.BaseRole role = null, int pos = 0, bool isHeroPos = false)
		{
			if (SkillControl.Role.BuffControl.IsJuedou())
			{
				if (SkillControl.Role is Player)
				{
					SceneMgr.MessageBox3Ui("决斗中");
				}

				return false;
			}

			if (SkillControl.Role.BuffControl.IsSilent())
			{
				if (SkillControl.Role is Player)
				{
					SceneMgr.MessageBox3Ui("沉默中");
				}

				return false;
			}

			// With no role given the caster picks one; a given role that fails the target rules is
			// silently replaced.
			if (role == null)
			{
				role = SkillControl.Role.GetAttTarget(SkillData.Target);
			}
			else
			{
				if (!SkillControl.Role.CanUseTarget(SkillData.Target, role))
				{
					role = SkillControl.Role.GetAttTarget(SkillData.Target);
				}
			}

			if (role == null) return false;


			//是否触发等级条件
			if (SkillData.Target.Teshu.Equals("MaxLv"))
			{
				if (role.Config.level > (SkillControl.Role.Config.level + SkillData.Target.TeshuNum))
				{
					Game.SceneMgr.MessageBox3Ui("条件不满足");
					return false;
				}
			}
			//是否满足血量条件
			else if (SkillData.Target.Teshu.Equals("MaxHpPer") && !isHeroPos &&
			         (role.GetCurHp() / role.GetMaxHp() > SkillData.Target.TeshuNum))
			{
				Game.SceneMgr.MessageBox3Ui("条件不满足");
				return false;
			}

			if (!GetCanCast())
			{
				if (SkillControl.Role is Player)
				{
					Game.SceneMgr.MessageBox3Ui("冷却中");
				}

				return false;
			}

			//消耗
			if (SkillControl.Role.Cost_Skill(SkillData.Cost))
			{
				if (SkillControl.Role is Player)
				{
					Game.SceneMgr.MessageBox3Ui("所需消耗不足");
				}

				return false;
			}

			//设置倒计时
			_timer = GetMaxTimer();
			// The cooldown is set before OnSkillEx; SetCanCast2 leaves casting enabled only when
			// the computed cooldown is zero.
			SetCanCast2();
			CurTarget = role;

			SkillControl.Role.OnSkillEx(this, SkillData, role, pos, isHeroPos: isHeroPos);

			// The cast effect is spawned but not kept; missing effect data still returns true
			// because the cast has already happened.
			if (!SkillData.Animator.Equals("none"))
			{
				var animationEventData = Data.JsonDataMgr.GetAnimatorEventDataByName(SkillData.Animator);
				if (animationEventData == null) return true;
				var animatorEventData = animationEventData.Texiao;

				var ParticalData = Data.JsonDataMgr.GetParticalData(animatorEventData.name);
				if (ParticalData != null)
				{
					SceneMgr.TexiaoUi(SkillControl.Role, ParticalData, animatorEventData);
				}
			}


			// Leader skills also get a lasting interval effect in texiaoui_interval, created only
			// when none exists.
			if (SkillData.Skill_type == (int) Define.SKILL_TYPE.Leader)
			{
				if (texiaoui_interval != null) return true;
				if (SkillData.Animator2.Equals("none")) return true;
				var animationEventData2 = Data.JsonDataMgr.GetAnimatorEventDataByName(SkillData.Animator2);
				if (animationEventData2 == null) return true;
				var animatorEventData2 = animationEventData2.Texiao;

				var ParticalData2 = Data.JsonDataMgr.GetParticalData(animatorEventData2.name);
				if (ParticalData2 != null)
				{
					texiaoui_interval = SceneMgr.TexiaoUi(SkillControl.Role, ParticalData2, animatorEventData2);
				}
			}

			return true;
		}

		//持续技能计时
		public void UpdateContinueTimer(float time)
		{
			// Accumulates time only while IsOpen and fires DealContinued once IntervalTime is
			// reached, resetting to zero; with IntervalTime 1 and ticks of 0.4, it fires on the
			// third tick and the 0.2 surplus is dropped.
			if (!IsOpen) return;

			_intervalTimer += time;
			if (_intervalTimer < IntervalTime) return;
			_intervalTimer = 0;
			DealContinued();
		}

		//处理间隔技能循环
		public virtual void DealContinued()
		{
		}

		public void SetCanCast(bool flag)
		{
			_canCast = flag;
		}

		public void SetCanCast2()
		{
			_canCast = _timer <= 0;
		}

		public bool GetCanCast()
		{
			return _canCast;
		}
	}
}
