/*
 * Turns one SpecialData record into stat modifiers and flags. The constructor switches on Type and
 * copies numbered entries of the Float table ("1", "2", …) into the matching fields, and every
 * field it does not set stays zero or false. Create sends the HP-scaling kuangbao types to
 * HpReduceSpecial, whose OnCast recomputes its values. The class also shows and stops an effect
 * and holds damage and shield helpers, all acting from SpecialControl.Role.
 */
using System.Collections.Generic;
using Animation;
using Equip;
using Game;
using Role;
using Scene;
using Skill.Specials;
using UnityEngine;
using Object = System.Object;

namespace Skill.Specials
{
	public class BaseSpecial
	{
		public Data.SpecialData SpecialData;

		public SpecialControl SpecialControl;
		public Skills.BaseSkill Skill;
		public GameObject texiaoui_start;

		#region 属性GET

		public float Str = 0;
		public float Agi = 0;
		public float Int = 0;
		public float Luck = 0;
		public float StrPer = 0;
		public float AgiPer = 0;
		public float IntPer = 0;
		public float LuckPer = 0;
		public float HpMax = 0;
		public float HpMaxPer = 0;
		public float HpGain = 0;
		public float MpMax = 0;
		public float MpGain = 0;
		public float AttGain = 0;
		public float ArmorGain = 0;
		public float SpdGain = 0;
		public float Dod = 0;
		public float DodGain = 0;
		public float MpReduce = 0;
		public float MpReducePer = 0;
		public float BuffTime = 0;
		public float BuffTimePer = 0;

		public float Armor = 0;
		public float ArmorPer = 0;
		public float Speed = 0;
		public float SpeedPer = 0;
		public float Attack = 0; //攻击
		public float AttackPer = 0; //攻击
		public float HpRecovery = 0;
		public float MpRecovery = 0;
		public float CritRate = 0;
		public float CritDamage = 0; //暴击
		public float PhyResPer = 0;
		public float MagResPer = 0;
		public float DamageRes = 0;
		public float cd = 0;
		public float cdper = 0;
		public float jinbiPer = 0;
		public float zhaohuan = 0;

		public bool Isdebuff1 = false;
		public bool IsJianci = false;
		public bool Ismodun = false;
		public bool Isxuwu = false;
		public bool Isnone = false;
		public bool Isfudu = false;
		public bool IsSiyan = false;
		public bool Isfanshang = false;
		public bool Issiwang = false;
		public bool Isxianji = false;
		public bool Isxinyan = false;
		public bool Isp2m = false;
		public bool Ismomian = false;
		public bool Isjiqun = false;
		#endregion

		/// <summary>
		/// kuangbao5 is not listed, so it stays a BaseSpecial with a fixed Speed from the
		/// constructor.
		/// </summary>
		public static BaseSpecial Create(SpecialControl specialControl, Data.SpecialData specialData,
			Skills.BaseSkill skill)
		{
			switch (specialData.Type)
			{
				case "kuangbao1":
					return new HpReduceSpecial(specialControl, specialData, skill);
				case "kuangbao":
					return new HpReduceSpecial(specialControl, specialData, skill);
				case "kuangbao2":
					return new HpReduceSpecial(specialControl, specialData, skill);
				case "kuangbao3":
					return new HpReduceSpecial(specialControl, specialData, skill);
				case "kuangbao4":
					return new HpReduceSpecial(specialControl, specialData, skill);
				case "kuangbao6":
					return new HpReduceSpecial(specialControl, specialData, skill);
			}

			return new BaseSpecial(specialControl, specialData, skill);
		}

		public BaseSpecial(SpecialControl specialControl, Data.SpecialData specialData, Skills.BaseSkill skill)
		{
			SpecialControl = specialControl;
			SpecialData = specialData;
			Skill = skill;
			
			// Unmatched types, including the kuangbao ones routed to HpReduceSpecial, leave every
			// field at its default until OnCast.
			switch (SpecialData.Type)
			{
				case "kuangbao5": //金钢石之体（速度）
					Speed = SpecialData.Float["1"];
					break;
				case "gongji": //增加攻击力
					Attack = SpecialData.Float["1"];
					break;
				case "gongji2": //增加攻击力比率
					AttackPer = SpecialData.Float["1"];
					break;
				case "baoji2": //增加暴击伤害
					CritDamage = SpecialData.Float["1"];
					break;
				case "huixue": //恢复
					HpRecovery = SpecialData.Float["1"];
					break;
				case "hujia": //防御力
					Armor = SpecialData.Float["1"];
					break;
				case "huimo": //恢复魔法
					MpRecovery = SpecialData.Float["1"];
					break;
				case "sudu": //速度
					Speed = SpecialData.Float["1"];
					break;
				case "sudu3": //攻战速度
					SpeedPer = SpecialData.Float["1"];
					break;
				case "hujia3": //指定比率增加物防
					ArmorPer = SpecialData.Float["1"];
					break;
				case "buff1": //增加buff时间比率
					BuffTimePer = SpecialData.Float["1"];
					break;
				case "buff2": //增加buff时间
					BuffTime = SpecialData.Float["1"];
					break;
				case "debuff1": //debuff
					Isdebuff1 = true;
					break;
				case "jianci": //荆棘
					// jianci sets both a flat Armor value and its flag.
					Armor = SpecialData.Float["1"];
					IsJianci = true;
					break;
				case "fanshang": //反击
					Isfanshang = true;
					break;
				case "modun": //魔盾
					Ismodun = true;
					break;
				case "p2m": //物攻转法攻
					Isp2m = true;
					break;
				case "momian": //魔免疫
					Ismomian = true;
					break;
				case "xuwu": //虚无
					Isxuwu = true;
					break;
				case "none": //不可选中
					Isnone = true;
					break;
				case "fudu": //hp吸收
					Isfudu = true;
					break;
				case "siyan": //死亡吟唱
					IsSiyan = true;
					break;
				case "fangyu": //守护
					// fangyu reads three keys: armor, damage reduction and speed percentage.
					Armor = SpecialData.Float["1"];
					DamageRes = SpecialData.Float["2"];
					SpeedPer = SpecialData.Float["3"];
					break;
				case "siwang": //死亡凋零
					Issiwang = true;
					break;
				case "xianji": //献祭
					Isxianji = true;
					break;
				case "xinyan": //心眼
					Isxinyan = true;
					break;
				case "jiqun": //激群
					Isjiqun = true;
					break;
				case "shuxing1": //比率增加属性
					StrPer = SpecialData.Float["1"];
					AgiPer = SpecialData.Float["2"];
					IntPer = SpecialData.Float["3"];
					break;
				case "shuxing2": //属性增加
					Str = SpecialData.Float["1"];
					Agi = SpecialData.Float["2"];
					Int = SpecialData.Float["3"];
					Luck = SpecialData.Float["4"];
					break;
				case "shuxing3":
					StrPer = SpecialData.Float["1"];
					AgiPer = SpecialData.Float["2"];
					IntPer = SpecialData.Float["3"];
					LuckPer = SpecialData.Float["4"];
					break;
				case "shengming":
					HpMax = SpecialData.Float["1"];
					HpGain = SpecialData.Float["2"];
					break;
				case "gongji3":
					Attack = SpecialData.Float["1"];
					AttGain = SpecialData.Float["2"];
					break;
				case "hujia2":
					Armor = SpecialData.Float["1"];
					ArmorGain = SpecialData.Float["2"];
					break;
				case "sudu2":
					Speed = SpecialData.Float["1"];
					SpdGain = SpecialData.Float["2"];
					break;
				case "shanbi":
					Dod = SpecialData.Float["1"];
					DodGain = SpecialData.Float["2"];
					break;
				case "moli":
					MpMax = SpecialData.Float["1"];
					MpGain = SpecialData.Float["2"];
					break;
				case "shuxing4":
					HpGain = SpecialData.Float["1"];
					ArmorGain = SpecialData.Float["2"];
					AttGain = SpecialData.Float["3"];
					SpdGain = SpecialData.Float["4"];
					DodGain = SpecialData.Float["5"];
					MpGain = SpecialData.Float["6"];
					break;
				case "cd1":
					cdper = SpecialData.Float["1"];
					break;
				case "cd2":
					cd = SpecialData.Float["1"];
					break;
				case "jinbi":
					jinbiPer = SpecialData.Float["1"];
					break;
				case "zhaohuan":
					zhaohuan = SpecialData.Float["1"];
					break;
				case "shifa1":
					MpReducePer = SpecialData.Float["1"];
					break;
				case "shifa2":
					MpReduce = SpecialData.Float["1"];
					break;
				case "hpmax":
					HpMaxPer = SpecialData.Float["1"];
					break;
				case "wukang":
					PhyResPer = SpecialData.Float["1"];
					break;
				case "mokang":
					MagResPer = SpecialData.Float["1"];
					break;
				case "nandu":
					// nandu reuses key 1 for all three attribute percentages, then reads keys 2 to
					// 4 for the two resistances and damage reduction.
					StrPer = SpecialData.Float["1"];
					AgiPer = SpecialData.Float["1"];
					IntPer = SpecialData.Float["1"];
					PhyResPer = SpecialData.Float["2"];
					MagResPer = SpecialData.Float["3"];
					DamageRes = SpecialData.Float["4"];
					break;
			}
		}

		public void ShowSpecial()
		{
			// Skips quietly when the event data is missing; the effect kept in texiaoui_start is
			// what Shutdown stops.
			var animationEventData = Data.JsonDataMgr.GetAnimatorEventDataByName(SpecialData.Texiao);
			if (animationEventData == null) return;
			var animatorEventData = animationEventData.Texiao;

			var ParticalData = Data.JsonDataMgr.GetParticalData(animatorEventData.name);
			if (ParticalData != null)
			{
				texiaoui_start = SceneMgr.TexiaoUi(SpecialControl.Role, ParticalData, animatorEventData);
			}
		}

		public void Shutdown()
		{
			if (texiaoui_start != null)
			{
				texiaoui_start.GetComponent<LiziTexiaoDonghua>().Shutdown();
				texiaoui_start = null;
			}
		}

		/// <summary>
		/// Empty in the base class; HpReduceSpecial overrides it.
		/// </summary>
		public virtual void OnCast()
		{
		}

		public float GetDamage(Role.BaseRole target, float value = 0)
		{
			// Looks up the damage entry named by String["1"] and returns 0 when there is none;
			// otherwise the target computes the damage from the caster, that entry's Damage1 and
			// the extra value.
			var beishu = Data.JsonDataMgr.GetDamageDataByName(SpecialData.String["1"]);
			if (beishu == null) return 0;
			return target.GetDamage(SpecialControl.Role, beishu.Damage1, 1, 1, false, null, value);
		}

		//增加护盾
		public void Update_Sheild()
		{
			var role = SpecialControl.Role;
			// Each call adds Float["2"] to the caster's current shield.
			role.SetCurSheild(role.GetCurSheild() + SpecialData.Float["2"]);
		}

		//死亡凋零
		public void Updatesiwang()
		{
			var bili = SpecialData.Float["1"];
			// Iterates a copy, so the loop is not affected if dealing damage changes the enemy
			// dictionary.
			var roles = new Dictionary<int, Role.BaseRole>(SpecialControl.Role.GetEnemys());
			foreach (var role in roles)
			{
				var r = role.Value;
				// The extra value scales with each enemy's max HP, e.g. Float["1"] 0.05 on 2000
				// max HP passes 100.
				var dmghp = r.GetMaxHp() * bili;
				var dmg = GetDamage(r, dmghp);
				r.DealDamage(SpecialControl.Role, dmg, false);
			}
		}

		//全体献祭
		public void Updatexianji()
		{
			var bili = SpecialData.Float["1"];
			var roles = SpecialControl.Role.GetEnemys();
			// Keys are copied and each one is rechecked for presence and null before damage, and
			// the raw Float["1"] is passed instead of an HP-scaled amount.
			var keys = new List<int>(roles.Keys);
			for (var i = 0; i < keys.Count; i++)
			{
				var key = keys[i];
				if (roles.ContainsKey(key))
				{
					var r = roles[key];
					if (r != null)
					{
						var dmg = GetDamage(r, bili);
						r.DealDamage(SpecialControl.Role, dmg, false);
					}
				}
			}
		}
	}
}
