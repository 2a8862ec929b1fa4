/*
 * Makes the kuangbao specials scale with the role's missing HP: each OnCast recomputes a step
 * count from current and max HP and sets only the fields its type uses.
 */
using System;
using Game;
using Random = System.Random;

namespace Skill.Specials
{
	public class HpReduceSpecial : BaseSpecial
	{
		public HpReduceSpecial(SpecialControl specialControl, Data.SpecialData specialData, Skills.BaseSkill skill) : base(
			specialControl, specialData, skill)
		{
		}

		public override void OnCast()
		{
			var role = SpecialControl.Role;
			var maxhp = role.GetMaxHp();
			var curhp = role.GetCurHp();
			// Counts whole steps of missing HP fraction, e.g. max 1000, current 600 and step 0.25
			// give floor(0.4/0.25) = 1; full HP gives 0.
			var jibei = UnityEngine.Mathf.Floor((maxhp - curhp) / maxhp / SpecialData.Float["1"]);
			// Values are overwritten, not added, so healing between casts lowers the bonus.
			switch (SpecialData.Type)
			{
				case "kuangbao1": //能量化身（防）
					Armor = jibei * SpecialData.Float["2"];
					break;
				case "kuangbao": //钢铁殖装(速度)
					Speed = jibei * SpecialData.Float["2"];
					break;
				case "kuangbao2": //音速咆哮(攻击)
					Attack = jibei * SpecialData.Float["2"];
					break;
				case "kuangbao3": //不灭意志（回复）
					HpRecovery = jibei * SpecialData.Float["2"];
					break;
				case "kuangbao4": //会心一击（暴击）
					CritRate = jibei * SpecialData.Float["2"];
					CritDamage = jibei * SpecialData.Float["3"];
					break;
				case "kuangbao6": //钻石铜墙（抗性）
					PhyResPer = jibei * SpecialData.Float["2"];
					MagResPer = jibei * SpecialData.Float["3"];
					break;
			}
		}
	}
}
