/*
 * Builds a role's skill list from configured skill names, then serves as the dispatcher that fires
 * those skills when combat events happen. The constructor resolves each name through JsonDataMgr,
 * wraps it with BaseSkill.Create and registers any special effect tags with SpecialControl. Each
 * event method scans a skill list for entries whose SkillData.Chufa_type matches that event's tag
 * and hands them to OnCast. OnCast applies the shared gate (seal check, target choice, probability
 * roll, open flag, cast readiness, cost) before calling Role.OnAttacking_skill. The remaining
 * members fan timer, update, shutdown and stat-sum calls out over Skills, skipping null slots
 * throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using UI;
using Scene;

using Role;
using Skill;
using Skill.Skills;

namespace Skill{
	public class SkillControl{

		public int Index;
		public BaseRole Role;
		/// <summary>
		/// Slots may be null: a null name in the constructor input is kept as a null entry, so
		/// every loop over this list skips nulls.
		/// </summary>
		public List<BaseSkill> Skills;
		public EffectControl EffectControl;
		public LeaderSkill CurLeaderSkill;
		public SpecialControl SpecialControl;


		/// <summary>
		/// A null name keeps its slot, but a name missing from the skill config is dropped
		/// entirely, so later entries sit one index earlier than their input position; CardIndex
		/// still records the original input index i.
		/// </summary>
		public SkillControl(BaseRole role, List<string> skills)
		{
			Index = 0;
			CurLeaderSkill = null;
			Role = role;
			Skills = new List<BaseSkill>();

			SpecialControl = new SpecialControl(Role);
			
			for(int i=0;i<skills.Count;i++){
				string value = skills[i];
				if(value == null){
					Skills.Add(null);
					continue;
				}

				SkillData data = JsonDataMgr.GetSkillDataByName(value);
				if(data == null){
					Debug.Log("skill_config没有这个角色:" + value);
					continue;
				}

				BaseSkill skill = BaseSkill.Create(this,data);
				skill.CardIndex = i;
				Skills.Add(skill);

				// Both effect slots are checked independently, so one skill can register two
				// specials; the literal "none" means no special for that slot.
				if(!data.Xiaoguo1.Special.Equals("none")){
					SpecialControl.AddSpecial(data.Xiaoguo1.Special, skill);
				}

				if(!data.Xiaoguo2.Special.Equals("none")){
					SpecialControl.AddSpecial(data.Xiaoguo2.Special, skill);
				}
			}

			// EffectControl is created only after the loop, so nothing during skill creation can
			// reach it through this control.
			EffectControl = new EffectControl(Role);
		}


		public void SetTimers(){
			foreach(BaseSkill skill in Skills){
				if(skill == null)
					continue;
				skill.SetTimer();
			}
		}

		/// <summary>
		/// Resets every skill except those whose Index equals s.Index, so the skill that triggered
		/// the reset keeps its timer; s must not be null.
		/// </summary>
		public void ResetTimers(BaseSkill s){
			foreach(BaseSkill skill in Skills){
				if(skill == null)
					continue;

				if(s.Index == skill.Index)
					continue;
					
				skill.ResetTimer();
			}
		}
		

		public void SetTimers2(float v){
			foreach(BaseSkill skill in Skills){
				if(skill == null)
					continue;
				skill.SetTimer2(v);
			}
		}


		/// <summary>
		/// Rebuilds the skill icons in the fight scene's portrait panel, but only when this role is
		/// the scene's current TargetHero or TargetEnemy; otherwise it returns without touching the
		/// UI.
		/// </summary>
		public void UpdateShowSkills()
		{
			if(FightScene.GetMe() == null){
				return;
			}

			Transform parent = null;

			if(FightScene.GetMe().TargetHero == Role){
				parent = FightScene.GetMe().heroInfo.Find("touxiang").Find("skill");
			}

			// Checked after the hero branch, so if the role is both the target hero and the target
			// enemy, the enemy panel wins.
			if(FightScene.GetMe().TargetEnemy == Role){
				parent = FightScene.GetMe().enemyInfo.Find("touxiang").Find("skill");
			}

			if(parent == null)
				return;

			// Old icons are destroyed before new ones are added; Unity's Object.Destroy takes
			// effect at the end of the frame, so the old children remain present for the rest of
			// this call.
			foreach(Transform child in parent.transform){
				Object.Destroy(child.gameObject);
			}

			foreach(BaseSkill skill in Skills){
				if(skill == null)
					continue;

				if(skill.SkillData == null)
					continue;

				// One icon per non-null skill with data, in list order; the prefab is loaded from
				// Resources on each iteration and placed at the parent's origin.
				GameObject obj = Object.Instantiate(Resources.Load("Profabs/skillicon"), parent, true) as GameObject;

				if(obj != null){
					obj.transform.localPosition = Vector3.zero;
					obj.AddComponent<SkillIconUI>();
					obj.GetComponent<SkillIconUI>().UpdateUi(skill.SkillData);
				}

			}

		}


		public void Shutdown()
		{
			for(int i=0;i<Skills.Count;i++){
				if(Skills[i] == null)
					continue;

				Skills[i].Shutdown();
			}
		}


		/// <summary>
		/// Sums one QualityData stat over all non-null skills, e.g. two skills with Strength 3 and
		/// 5 return 8; an empty or all-null list returns 0. GetAgility and GetIntellect follow the
		/// same pattern.
		/// </summary>
		public float GetStrength(){
			float total = 0f;
			foreach(BaseSkill skill in Skills){
				if(skill == null)
					continue;

				total += skill.QualityData.Strength;
			}
			return total;
		}

		public float GetAgility(){
			float total = 0f;
			foreach(BaseSkill skill in Skills){
				if(skill == null)
					continue;

				total += skill.QualityData.Agility;
			}

			return total;
		}

		public float GetIntellect(){
			float total = 0f;
			foreach(BaseSkill skill in Skills){
				if(skill == null)
					continue;

				total += skill.QualityData.Intellect;
			}

			return total;
		}

		public void Update_1f(float time)
		{
			if(Skills == null || Skills.Count == 0)
				return;
				
			foreach(BaseSkill skill in Skills){
				if(skill == null)
					continue;

				skill.Update_1f(time);
			}
		}

		/// <summary>
		/// Each trigger method takes the list to scan as a parameter rather than using Skills,
		/// while OnCast always checks seal, cost and targeting against this control's own Role.
		/// </summary>
		public void OnCastAtting(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("gongji1"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnCastAtt(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("gongji2"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void ByCastAtting(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("gongji3"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void ByCastAtt(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("gongji4"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		/// <summary>
		/// A "damage1" skill fires for any of the three damage kinds. Any other skill fires only if
		/// its Chufa_type contains damageType and is exactly "physical1" or "magic1": damageType
		/// "physical" fires a "physical1" skill, "magic" does not, and "pure" can never reach this
		/// branch. The other three damage handlers use suffixes 2, 4 and 3.
		/// </summary>
		public void OnCastDamaging(List<BaseSkill> skills,string damageType, BaseRole role, BaseRole target, float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("damage1")){
					if(damageType.Equals("physical") || damageType.Equals("magic") || damageType.Equals("pure")){
						OnCast(skills, skill, role, target, damageEx);
					}
				}else{
					if(skill.SkillData.Chufa_type.IndexOf(damageType, System.StringComparison.Ordinal) > -1){
						if(skill.SkillData.Chufa_type.Equals("physical1") || skill.SkillData.Chufa_type.Equals("magic1")){
							OnCast(skills, skill, role, target, damageEx);
						}
					}
				}
			}
		}

		public void OnCastDamage(List<BaseSkill> skills, string damageType, BaseRole role, BaseRole target, float damageEx){
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("damage2")){
					if(damageType.Equals("physical") || damageType.Equals("magic") || damageType.Equals("pure")){
						OnCast(skills, skill, role, target, damageEx);
					}
				}else{
					if(skill.SkillData.Chufa_type.IndexOf(damageType, System.StringComparison.Ordinal) > -1){
						if(skill.SkillData.Chufa_type.Equals("physical2") || skill.SkillData.Chufa_type.Equals("magic2")){
							OnCast(skills, skill, role, target, damageEx);
						}
					}
				}
			}
		}

		public void OnCastHit(List<BaseSkill> skills, string damageType, BaseRole role, BaseRole target, float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("damage4")){
					if(damageType.Equals("physical") || damageType.Equals("magic") || damageType.Equals("pure")){
						OnCast(skills, skill, role, target, damageEx);
					}
				}else{
					if(skill.SkillData.Chufa_type.IndexOf(damageType, System.StringComparison.Ordinal) > -1){
						if(skill.SkillData.Chufa_type.Equals("physical4") || skill.SkillData.Chufa_type.Equals("magic4")){
							OnCast(skills, skill, role, target, damageEx);
						}
					}
				}
			}
		}

		public void OnCastHitting(List<BaseSkill> skills,string damageType, BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("damage3")){
					if(damageType.Equals("physical") || damageType.Equals("magic") || damageType.Equals("pure")){
						OnCast(skills, skill, role, target, damageEx);
					}
				}else{
					if(skill.SkillData.Chufa_type.IndexOf(damageType, System.StringComparison.Ordinal) > -1){
						if(skill.SkillData.Chufa_type.Equals("physical3") || skill.SkillData.Chufa_type.Equals("magic3")){
							OnCast(skills, skill, role, target, damageEx);
						}
					}
				}
			}
		}

		public void OnStart(List<BaseSkill> skills, BaseRole role, BaseRole target, float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("start"))
					OnCast(skills, skill, role, target, damageEx);
			}
		}

		public void OnEnd(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("end"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnRound1(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("round1"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnRound2(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("round2"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnKill1(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("kill1")){

					OnCast(skills,skill,role,target,damageEx);
				}
			}
		}

		/// <summary>
		/// "kill2" and "kill3" are tested separately for each skill; a "kill3" skill is skipped
		/// when the passed role's config name is "z51", "z52" or "z53", so role must not be null
		/// for those skills.
		/// </summary>
		public void OnKill2(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("kill2")){
					OnCast(skills,skill,role,target,damageEx);
				}

				if(skill.SkillData.Chufa_type.Equals("kill3") &&
					!role.Config.name.Equals("z51") &&
					!role.Config.name.Equals("z52") &&
					!role.Config.name.Equals("z53")){
					OnCast(skills,skill,role,target,damageEx);
				}
			}
		}







		/// <summary>
		/// Passes null as the role, so OnCast must pick a target itself, either the trigger target
		/// or Role.GetAttTarget.
		/// </summary>
		public void OnSkillDead(List<BaseSkill> skills, BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("dead"))
					OnCast(skills,skill,null,target,damageEx);
			}
		}



		public void OnRebirth(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("rebirth"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnHp1(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("hp1"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnHp2(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			for(int i=0;i<skills.Count;i++){
				BaseSkill skill = skills[i];
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("hp2"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnJineng1(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("jineng1"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnJineng2(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("jineng2"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnJineng3(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("jineng3"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		public void OnJineng4(List<BaseSkill> skills,BaseRole role,BaseRole target,float damageEx)
		{
			if(skills == null)
				return;

			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Chufa_type.Equals("jineng4"))
					OnCast(skills,skill,role,target,damageEx);
			}
		}

		/// <summary>
		/// The checks run in a fixed order, and any failure stops the cast. If the role is sealed
		/// it stops before a target is chosen, and it stops before any cost is paid if the roll
		/// fails. A true result from Role.Cost_Skill stops the cast.
		/// </summary>
		public void OnCast(List<BaseSkill> skills,BaseSkill mode,BaseRole role,BaseRole target,float damageEx)
		{
			if(Role.BuffControl.IsFengyin()){
				Debug.Log("封印...");
				return;
			}

			// With Target_initial "trigger" the event's target becomes the cast target, overriding
			// the role argument.
			if(mode.SkillData.Target.Target_initial.Equals("trigger"))
				role = target;
				
			// Falls back to the role's own target search when there is no candidate or the
			// candidate fails CanUseTarget for this skill's target rules.
			if(role == null)
				role = Role.GetAttTarget(mode.SkillData.Target);
			else if(!Role.CanUseTarget(mode.SkillData.Target, role))
				role = Role.GetAttTarget(mode.SkillData.Target);

			if(role == null)
				return;

			// Unity's Random.Range(0f,1f) includes both ends, so a chance of 0.3 with a roll of
			// 0.5 aborts, and a chance of 1 never aborts.
			if(Random.Range(0f,1f) > Role.GetChufaGailv(target, mode.SkillData.Chufa_gailv)){
				Debug.Log("不够幸运,无法释放.");
				return;
			}

			if(skills.Count == 0)
				return;

			if(mode.IsOpen == false){
				Debug.Log("技能没有打开.");
				return;
			}

			// Skills with Chufa_type "start" bypass the readiness check, so they fire at battle
			// start even if GetCanCast is false.
			if(!mode.GetCanCast() && !mode.SkillData.Chufa_type.Equals("start"))
				return;

			if(Role.Cost_Skill(mode.SkillData.Cost2)){
				Debug.Log("所需消耗不足,无法释放");
				return;
			}

			// Readiness is cleared before the attack runs, so a skill retriggered by events raised
			// during OnAttacking_skill fails the GetCanCast check, unless it is a "start" skill.
			mode.SetCanCast(false);
			Role.OnAttacking_skill(mode, mode.SkillData, role, 0, damageEx, 0, false);
		}

		/// <summary>
		/// Returns the first non-null skill whose SkillData.Number equals name, or null when none
		/// match.
		/// </summary>
		public BaseSkill GetSkill(List<BaseSkill> skills,string name){
			foreach(BaseSkill skill in skills){
				if(skill == null)
					continue;

				if(skill.SkillData.Number.Equals(name))
					return skill;
			}
			return null;
		}
	}
}
