/*
 * Models one combatant in a turn-based battle: it holds current hp, mana and shield, and builds
 * its combat stats by stacking base Property values, equipment (RoleEquip), skill and equipment
 * specials, effects and buffs (BuffControl), weighted through quality_config. An action flows from
 * DealAi or a skill into OnAttackEx or OnSkillEx, after which OnAttacking_att or OnAttacking_skill
 * pick targets with OnAttackingTargets and call OnEffect, OnDamage and OnBuff on each target.
 * OnDamage settles the damage type, GetDamage builds the raw number and passes it to
 * Damage_Physical, Damage_Magic, Damage_Pure or Damage_Cure for the defender's checks, and
 * DealDamage takes shield before hp through AddHpNoTip, which fires the hp and death triggers. The
 * event methods near the end (OnCastAtt, OnKill1, OnJineng1 and the like) each forward to
 * SkillControl and then to RoleEquip. StateControl and RoleUi are not created by the constructor,
 * and the setters, ticks and attacks write to them directly.
 */
using System.Collections.Generic;
using Animation;
using DropHp;
using Entity;
using Game;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Role.States;
using Skill;
using Skill.Buffs;
using Skill.Skills;
using Skill.Specials;
using UnityEngine;
using UnityEngine.UI;
using Data;

namespace Role
{
    public class BaseRole
    {
        public bool isCalled = false;
        /// <summary>
        /// Holds permanent costs paid through Cost(); GetMaxHp, GetMaxMp and the four attribute
        /// getters subtract its totals, so a paid Hp or Strength cost keeps lowering those values
        /// until Xiaohao itself changes.
        /// </summary>
        public Cost Xiaohao = new Cost();

        /// <summary>
        /// Board position; used as the index into SkillMgr.PosProperties for "close" targeting and
        /// "area" scopes, and matched against the fanwei and difang position lists.
        /// </summary>
        public int Pos;
        /// <summary>
        /// Side of this role, read by IsEnemy.
        /// </summary>
        public Camp Camp;
        /// <summary>
        /// Identity used wherever roles are compared (removing self from friends, CanUseTarget,
        /// excluding the previous target) and the key GetTargetsMe writes; GetTargetsNoTarget
        /// removes by this value as a dictionary key, so it has to match the role's key in the
        /// pools.
        /// </summary>
        public int RoleIndex;
        public RoleProperty Config;
        public IReadOnlyList<EquipProperty> EquipProperties;
        public Property Property;
        public RoleUI RoleUi;
        /// <summary>
        /// Written through SetCurHp so the hp bar and the hp-change specials stay in step;
        /// assigning the field directly skips both.
        /// </summary>
        public float CurHp;
        public float CurMp;
        /// <summary>
        /// Absorbs damage before hp in DealDamage; UpdateShield shows an effect while it is
        /// positive.
        /// </summary>
        public float CurSheild;
        /// <summary>
        /// Set at the end of OnDead; once true, each UpdateSiwang call advances DeadTime.
        /// </summary>
        public bool IsDead;
        /// <summary>
        /// Counts UpdateSiwang calls since death, one per call; once it passes 10 the role is
        /// removed from RoleMgr.
        /// </summary>
        public float DeadTime;

        public RoleEquip RoleEquip;
        public SkillControl SkillControl;
        public BuffControl BuffControl;
        /// <summary>
        /// Not created here; it has to be set before attacks, skills, a death without isCur (all of
        /// which add state lists to it) or Update_texiao.
        /// </summary>
        public StateControl StateControl;
        /// <summary>
        /// Local position written back to the UI parent in Shutdown.
        /// </summary>
        public Vector3 KeepPosition;

        /// <summary>
        /// Scene objects tied to this role; Shutdown destroys each one that still exists.
        /// </summary>
        public List<GameObject> specials = new List<GameObject>();
        /// <summary>
        /// Shield effect object, created once by UpdateShield while the shield is positive and
        /// released by ShutdownSheild.
        /// </summary>
        private GameObject _sheildTexiao;
        
        /// <summary>
        /// Builds the stat source (Property) from config first, then the skill, buff and equipment
        /// controls, each given this role; timers are set only after all three controls exist.
        /// </summary>
        public BaseRole(RoleProperty data,IReadOnlyList<EquipProperty> curEquips)
        {
            // A fresh list copied from the config, so SkillControl never holds the config's own
            // skills collection.
            List<string> skills = new List<string>(data.skills);
            Config = data;
            EquipProperties = curEquips;
            Property = new Property(data);
            SkillControl = new SkillControl(this, skills);
            BuffControl = new BuffControl(this);
            RoleEquip = new RoleEquip(this,curEquips);
            SkillControl.SetTimers();
            RoleEquip.SetTimers();
        }
        /// <summary>
        /// Tears down the role's scene presence: restores the position, destroys specials, ends the
        /// shield effect, then shuts down skills, buffs and finally the UI.
        /// </summary>
        public void Shutdown()
        {
            // A role that was never bound to a UI returns here without shutting down its skill or
            // buff controls either.
            if (RoleUi == null) return;

            RoleUi.transform.parent.localPosition = KeepPosition;
            // Unity's null check is also true for objects already destroyed elsewhere, so those
            // entries are passed over.
            foreach (var special in specials)
            {
                if (special != null)
                {
                    GameObject.Destroy(special);
                }
            }

            ShutdownSheild();
            SkillControl.Shutdown();
            BuffControl.Shutdown();
            RoleUi.Shutdown();
        }

        /// <summary>
        /// Picks and casts skills for an AI-controlled role. Config.ai entries are tried in order,
        /// and the first whose hp and mana ranges both contain the current fractions wins; lower
        /// bounds are exclusive and upper bounds inclusive, so hp 0.4 matches (0.3, 0.5] but not
        /// (0.4, 0.6]. If no entry matches, nothing is cast.
        /// </summary>
        public void DealAi()
        {
            // Fractions of maximum; a zero maximum gives NaN or infinity, and NaN fails every
            // range comparison below.
            float hpPer = GetCurHp() / GetMaxHp();
            float mpPer = GetCurMp() / GetMaxMp();
            foreach (var roleAiData in Config.ai)
            {
                if(hpPer > roleAiData.hpPerMin 
                    && hpPer <= roleAiData.hpPerMax 
                    && mpPer > roleAiData.mpPerMin
                    && mpPer <= roleAiData.mpPerMax)
                {
                    // The int overload of Random.Range excludes its upper bound: skillNum 3 yields
                    // 1 or 2 casts, and skillNum 1 or less yields exactly 1.
                    int skillNum = Random.Range(1, roleAiData.skillNum);
                    // Buckets 0 to 5 keyed by each skill's Skill_ai; DealSkill's weight keys
                    // select a bucket, so they must parse to one of these six numbers.
                    Dictionary<int,List<BaseSkill>> writeTable = new Dictionary<int, List<BaseSkill>>();
                    for (int i = 0; i < 6; i++)
                    {
                       writeTable.Add(i, new List<BaseSkill>()); 
                    }
                    // Skills whose Skill_ai lies outside 0 to 5 go into no bucket and can never be
                    // chosen by the AI.
                    foreach (var skill in SkillControl.Skills)
                    {
                        if (skill != null && writeTable.ContainsKey(skill.SkillData.Skill_ai))
                        {
                           writeTable[skill.SkillData.Skill_ai].Add(skill); 
                        }
                    }
                    // Each pass is an independent weighted roll over the same buckets.
                    for (int i = 0; i < skillNum; i++)
                    {
                        DealSkill(roleAiData.skills, writeTable);
                    }
                    // Returning here is what limits the AI to the first matching entry.
                    return;
                }
            }
        }
        /// <summary>
        /// Roulette-wheel choice over weight keys. With {"0":2, "3":1, "5":1} the sum is 4; a roll
        /// of 2.5 passes cumulative 2 and lands on key 3 at cumulative 3. A random skill from that
        /// bucket is cast and the method returns.
        /// </summary>
        public void DealSkill(Dictionary<string, float> data,Dictionary<int,List<BaseSkill>> map)
        {
            //记录总权重
            float weightSum = 0;
            // Non-positive weights are summed too but skipped below, so a negative weight shrinks
            // the range the roll is drawn from.
            foreach (KeyValuePair<string, float> kvp in data)
            {
                weightSum += kvp.Value;
            }

            //已完成的权重
            float finishedWeight = 0;
            // The float overload includes both ends; with weightSum 0 the roll is 0 and there is
            // no positive weight to catch it, so nothing is cast.
            float randomValue = Random.Range(0.0f, weightSum);
            foreach (KeyValuePair<string, float> kvp in data)
            {
                //如果没有权重，跳过
                if(kvp.Value <= 0) continue;

                finishedWeight += kvp.Value;


                // When the chosen bucket yields nothing castable, the continue statements below
                // move to the next key; its cumulative weight is still at least the roll, so the
                // next positive-weight bucket is tried instead.
                if (randomValue <= finishedWeight)
                {
                    // Keys must be integer strings; Convert.ToInt32 throws on anything else, and a
                    // number outside 0 to 5 is not a key of map.
                    int type = System.Convert.ToInt32(kvp.Key);
                    var skills = map[type];
                    if (skills.Count == 0) continue;
                    int skillIndex =Random.Range(0, skills.Count);
                    var skill = skills[skillIndex];
                    if ( skill == null) continue;
                    // An already open ChangeSkill and the current leader skill are not cast again
                    // by the AI.
                    if (skill is ChangeSkill && skill.IsOpen) continue;
                    if (SkillControl.CurLeaderSkill == skill) continue;
                    skill.OnSkill();
                    return;
                }
            }
        }
        public virtual void Action()
        {
            // Round-start triggers on skills and equipment fire with no role or target.
            OnRound1(null, null, 0);
            Debug.Log("该"+RoleIndex+"行动了!!!");
            // A xuli buff held at the start of the turn is flagged; the damage handlers read the
            // attacker's xuli buff on normal attacks and remove it.
            BaseBuff xuli = BuffControl.GetXuli();
            if (xuli != null)
            {
                xuli.IsXuli = true;
            }
        }

        /// <summary>
        /// Fires the round-end triggers on skills and equipment.
        /// </summary>
        public void ActionEnd()
        {
            OnRound2(null, null, 0);
        }
        /// <summary>
        /// Per-tick update of skills, equipment and buffs, in that order; the UI gets its own tick
        /// through Update_1f2.
        /// </summary>
        public virtual void Update_1f(float time)
        {
            SkillControl.Update_1f(time);
            RoleEquip.Update_1f(time);
            BuffControl.Update_1f(time);
        }

        public virtual void Update_1f2(float time)
        {
            RoleUi.Update_1f(time);
        }
        /// <summary>
        /// Runs the siwang and xianji updates on both the skill and the equipment special controls.
        /// </summary>
        public void Update_1()
        {
            SkillControl.SpecialControl.Updatesiwang();
            SkillControl.SpecialControl.Updatexianji();
            
            RoleEquip.SpecialControl.Updatesiwang();
            RoleEquip.SpecialControl.Updatexianji();
        }



        /// <summary>
        /// Returns true on the call that removes a dead role: DeadTime goes 1, 2, and so on, and
        /// the eleventh call after IsDead is set sees 11 &gt; 10 and calls RemoveDeadRole. A living
        /// role gets false.
        /// </summary>
        public bool UpdateSiwang()
        {
            if (IsDead)
            {
                DeadTime++;
                if (DeadTime > 10)
                {
                    RoleMgr.GetMe().RemoveDeadRole(this);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Regeneration tick: a tenth of each rate is applied per call, so hp regen 5 heals 0.5.
        /// Healing goes through AddHpNoTip, so no floating number appears, but its below-half check
        /// still fires OnHp1 on every call while hp is under 50%.
        /// </summary>
        public void Update_01()
        {
            AddHpNoTip(GetCurHealth_regeneration() *0.1f);
            AddMp(GetCurMana_regeneration() *0.1f);
            
            SkillControl.SpecialControl.UpdateShield();
            RoleEquip.SpecialControl.UpdateShield();

            // Checked after both special controls' UpdateShield calls, so the effect follows the
            // shield value as it stands after them.
            UpdateShield();
        }

        /// <summary>
        /// Keeps the shield effect in step with CurSheild: created once when the shield turns
        /// positive (only if its particle data exists) and removed when it drops to zero or below.
        /// </summary>
        public void UpdateShield()
        {
            if (GetCurSheild() > 0)
            {
                // Guarded so that only one effect object exists at a time; without it a new effect
                // would spawn on every tick.
                if (_sheildTexiao == null)
                {
                    var ani = JsonDataMgr.GetAnimatorEventDataByName("texiao29").Texiao;
                    var par = JsonDataMgr.GetParticalData(ani.name);
                    if (par != null)
                    {
                        _sheildTexiao =  SceneMgr.TexiaoUi(SkillControl.Role, par, ani);
                    }
                }
            }
            else
            {
                ShutdownSheild();
            }
        }

        /// <summary>
        /// The stored object must carry a LiziTexiaoDonghua component; the reference is cleared so
        /// the next positive shield creates a fresh effect.
        /// </summary>
        public void ShutdownSheild()
        {
            if (_sheildTexiao != null)
            {
                _sheildTexiao.GetComponent<LiziTexiaoDonghua>().Shutdown();
                _sheildTexiao = null;
            }
        }
        /// <summary>
        /// A stunned role returns true at once and skips the UI round update; otherwise the UI
        /// decides.
        /// </summary>
        public bool Update_round(float time)
        {
            if (BuffControl.IsStun()) return true;
            return RoleUi.Update_round(time);
        }

        /// <summary>
        /// Advances the state animations and always reports true.
        /// </summary>
        public bool Update_texiao(float time)
        {
            StateControl.Update(time);
            return true;
        }
        /// <summary>
        /// The setters store the value and refresh the matching bar; none of them clamp, so callers
        /// keep values in range.
        /// </summary>
        public virtual void SetCurSheild(float hp)
        {
            CurSheild = hp;
            RoleUi.SetSheildBar(CurSheild,GetShield());
        }
        /// <summary>
        /// After the bar, both special controls re-evaluate hp-dependent specials, so every path
        /// that changes hp (damage, healing, costs, regeneration, Recovery) can set them off.
        /// </summary>
        public virtual void SetCurHp(float hp)
        {
            CurHp = hp;
            RoleUi.SetHpBar(CurHp, GetMaxHp());
            SkillControl.SpecialControl.OnCastByHpChange();
            RoleEquip.SpecialControl.OnCastByHpChange();
        }
        public virtual void SetCurMp(float mp)
        {
            CurMp = mp;
            RoleUi.SetMpBar(CurMp, GetMaxMp());
        }

        public float GetCurSheild()
        {
            return CurSheild;
        }
        public virtual float GetCurHp()
        {
            return CurHp;
        }
        public virtual float GetCurMp()
        {
            return CurMp;
        }


        /// <summary>
        /// Maximum hp: flat health plus each attribute times its quality_config Health weight,
        /// minus paid Xiaohao hp, plus jianren, all times the buff multiplier. Example: health 100,
        /// strength 10 at weight 5 plus gain 1, agility 4 at weight 1, Xiaohao 20 and multiplier
        /// 1.2 give (100 + 60 + 4 - 20) * 1.2 = 172.8.
        /// </summary>
        public float GetMaxHp()
        {
            float health = GetHealth();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            // Skill and equipment hp gains scale with strength only; agility and intellect use
            // their plain weights.
            health += GetStrength() * (q1.Health + SkillControl.SpecialControl.GetHpGain() + RoleEquip.SpecialControl.GetHpGain());
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            health += GetAgility() * q2.Health;
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            health += GetIntellect() * q3.Health;
            health -= Xiaohao.GetHp();
            health += SkillControl.EffectControl.jianren;
            // The buff multiplier comes last, so it also scales the Xiaohao reduction and jianren.
            health *= BuffControl.GetHpPer();
            return health;
        }
        /// <summary>
        /// Same shape as GetMaxHp, but the mana gains add to the intellect weight, and there is no
        /// buff multiplier or jianren term.
        /// </summary>
        public float GetMaxMp()
        {
            float mana = GetMana();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            mana += GetStrength() * q1.Mana;
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            mana += GetAgility() * q2.Mana;
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            mana += GetIntellect() * (q3.Mana + SkillControl.SpecialControl.GetMpGain() + RoleEquip.SpecialControl.GetMpGain());
            mana -= Xiaohao.GetMana();
            return mana;
        }
        /// <summary>
        /// Flat sources are summed first, then five multipliers apply; 20 flat with a buff
        /// multiplier of 0.5 and the rest at 1 gives 10.
        /// </summary>
        public virtual float GetCurSpeed()
        {
           float speed = GetSpeed();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            speed += GetStrength() * q1.Speed;
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            speed += GetAgility() * (q2.Speed + SkillControl.SpecialControl.GetSpdGain() + RoleEquip.SpecialControl.GetSpdGain());
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            speed += GetIntellect() * q3.Speed;
            speed += SkillControl.SpecialControl.GetSpeed();
            speed += RoleEquip.SpecialControl.GetSpeed();
            speed += BuffControl.GetSpeed();
            
            // The multipliers compound: 0.5 and 1.2 together give 0.6.
            speed *= BuffControl.GetSpeedPer();
            speed *= SkillControl.SpecialControl.GetSpeedPer();
            speed *= SkillControl.SpecialControl.GetSpeedPerEx();
            speed *= RoleEquip.SpecialControl.GetSpeedPer();
            speed *= RoleEquip.SpecialControl.GetSpeedPerEx();
            // Floored at 0, unlike attack and armor, so large slows never give negative speed.
            if (speed < 0) speed = 0;
            return speed;
        }
        /// <summary>
        /// Mirrors GetCurSpeed with the attack gains on the strength weight; three multipliers and
        /// no floor, so negative flat buffs can push attack below zero.
        /// </summary>
        public virtual float GetCurAtt()
        {
            float att = GetAtt();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            att += GetStrength() * (q1.Att + SkillControl.SpecialControl.GetAttGain() + RoleEquip.SpecialControl.GetAttGain());
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            att += GetAgility() * q2.Att;
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            att += GetIntellect() * q3.Att;
            att += SkillControl.SpecialControl.GetAtt();
            att += RoleEquip.SpecialControl.GetAtt();
            att += BuffControl.GetAtt();
            
            att *= BuffControl.GetAttPer();
            att *= SkillControl.SpecialControl.GetAttPer();
            att *= RoleEquip.SpecialControl.GetAttPer();
            return att;
        }
        /// <summary>
        /// Armor gains add to the strength weight; flat buffs and specials are summed before the
        /// three multipliers. Damage_Physical subtracts this value from each hit.
        /// </summary>
        public virtual float GetCurArmor()
        {
            float armor = GetArmor();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            armor += GetStrength() * (q1.Armor + SkillControl.SpecialControl.GetArmorGain() + RoleEquip.SpecialControl.GetArmorGain());
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            armor += GetAgility() * q2.Armor;
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            armor += GetIntellect() * q3.Armor;
            armor += BuffControl.GetArmor();
            armor += SkillControl.SpecialControl.GetArmor();
            armor += RoleEquip.SpecialControl.GetArmor();
            
            armor *= SkillControl.SpecialControl.GetArmorPer();
            armor *= RoleEquip.SpecialControl.GetArmorPer();
            armor *= BuffControl.GetArmorPer();
            return armor;
        }
        
        /// <summary>
        /// Used by IsMiss as a probability, so 0.25 means a one-in-four miss chance; agility
        /// carries the dodge gains and there are no multipliers.
        /// </summary>
        public float GetCurDodge()
        {
            float dodge = GetDodge();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            dodge += GetStrength() * (q1.Dodge);
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            dodge += GetAgility() * (q2.Dodge + SkillControl.SpecialControl.GetDodGain() + RoleEquip.SpecialControl.GetDodGain());
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            dodge += GetIntellect() * (q3.Dodge);
            return dodge;
        }
        /// <summary>
        /// Hp regeneration that Update_01 applies at a tenth per call; only a buff multiplier
        /// scales it.
        /// </summary>
        public float GetCurHealth_regeneration()
        {
            float health_regeneration = GetHealth_regeneration();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            health_regeneration += GetStrength() * (q1.Health_regeneration);
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            health_regeneration += GetAgility() * (q2.Health_regeneration);
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            health_regeneration += GetIntellect() * (q3.Health_regeneration);
            health_regeneration += SkillControl.SpecialControl.GetHpRecovery();
            health_regeneration += RoleEquip.SpecialControl.GetHpRecovery();
            health_regeneration += BuffControl.GetHealth_regeneration();
            health_regeneration *= BuffControl.GetHealth_regenerationPer();
            return health_regeneration;
        }
        /// <summary>
        /// Mana counterpart of GetCurHealth_regeneration, with no buff terms.
        /// </summary>
        public virtual float GetCurMana_regeneration()
        {
            float mana_regeneration = GetMana_regeneration();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            mana_regeneration += GetStrength() * (q1.Mana_regeneration);
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            mana_regeneration += GetAgility() * (q2.Mana_regeneration);
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            mana_regeneration += GetIntellect() * (q3.Mana_regeneration);
            mana_regeneration += SkillControl.SpecialControl.GetMpRecovery();
            mana_regeneration += RoleEquip.SpecialControl.GetMpRecovery();
            return mana_regeneration;
        }
        /// <summary>
        /// Used in Damage_Physical as damage *= 1 - value: 0.3 keeps 70%, and a value of 1 or more
        /// makes the result zero or negative, which the later floor turns into 0.
        /// </summary>
        public virtual float GetCurPhysical_res()
        {
            float physical_res = GetPhysical_res();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            physical_res += GetStrength() * (q1.Physical_res);
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            physical_res += GetAgility() * (q2.Physical_res);
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            physical_res += GetIntellect() * (q3.Physical_res);
            physical_res+=SkillControl.SpecialControl.GetPhyRes();
            physical_res += RoleEquip.SpecialControl.GetPhyRes();
            
            physical_res += BuffControl.GetCurPhysical_res();
            return physical_res;
        }
        /// <summary>
        /// Used by Damage_Magic the same way physical resistance is used: damage *= 1 - value.
        /// </summary>
        public virtual float GetCurMagic_res()
        {
            float magic_res = GetMagic_res();
            Qulity q1 = JsonDataMgr.RoleConfig.quality_config.Strength;
            magic_res += GetStrength() * (q1.Magic_res);
            Qulity q2 = JsonDataMgr.RoleConfig.quality_config.Agility;
            magic_res += GetAgility() * (q2.Magic_res);
            Qulity q3 = JsonDataMgr.RoleConfig.quality_config.Intellect;
            magic_res += GetIntellect() * (q3.Magic_res);
            magic_res += SkillControl.SpecialControl.GetMagRes();
            magic_res += RoleEquip.SpecialControl.GetMagRes();
            magic_res += BuffControl.GetMagic_resPer();
            return magic_res;
        }
        
        /// <summary>
        /// Base attack before attributes: Property plus equipment; the short getters below follow
        /// the same sum.
        /// </summary>
        public float GetAtt()
        {
            return Property.GetAtt() + RoleEquip.GetAtt();
        }

        public float GetArmor()
        {
            return Property.GetArmor() + RoleEquip.GetArmor();
        }
        public float GetPhysical_res()
        {
            return Property.GetPhysical_res() + RoleEquip.GetPhysical_res();
        }
        public float GetMagic_res()
        {
            return Property.GetMagic_res() + RoleEquip.GetMagic_res();
        }
        /// <summary>
        /// Overall damage reduction, applied to physical, magic and pure hits as damage *= 1 -
        /// value after any type resistance.
        /// </summary>
        public virtual float GetDamage_res()
        {
            float damage_res = Property.GetDamage_res() + RoleEquip.GetDamage_res() + SkillControl.SpecialControl.GetDamageRes() +  RoleEquip.SpecialControl.GetDamageRes();
            damage_res += BuffControl.GetCurDamage_res();
            return damage_res;
        }
        /// <summary>
        /// Strength: base plus level times per-level growth, minus paid Xiaohao strength, plus
        /// skill, buff, equipment, special and effect flat bonuses, then four multipliers. Example:
        /// base 10, growth 2 at level 5, Xiaohao 3 and a single multiplier of 1.1 give (10 + 10 -
        /// 3) * 1.1 = 18.7.
        /// </summary>
        public virtual float GetStrength()
        {
            float strength = Property.GetStrength() + Config.level* Property.GetStrength_add() - Xiaohao.GetStrength() + SkillControl.GetStrength() + BuffControl.GetStrength() + RoleEquip.GetStrength();
            strength += SkillControl.SpecialControl.GetStr();
            strength += RoleEquip.SpecialControl.GetStr();
            strength += SkillControl.EffectControl.Strength;

            // Xiaohao is subtracted before the multipliers, so they scale the reduced value.
            strength *= BuffControl.GetStrengthPer();
            strength *= SkillControl.SpecialControl.GetStrPer();
            strength *= RoleEquip.SpecialControl.GetStrPer();
            strength *= SkillControl.EffectControl.StrengthPer;
            return strength;
        }
        /// <summary>
        /// Same shape as GetStrength, for agility.
        /// </summary>
        public virtual float GetAgility()
        {
            float agility = Property.GetAgility() + Config.level* Property.GetAgility_add() - Xiaohao.GetAgility() + SkillControl.GetAgility() + BuffControl.GetAgility() + RoleEquip.GetAgility();
            agility += SkillControl.SpecialControl.GetAgi();
            agility += RoleEquip.SpecialControl.GetAgi();
            agility += SkillControl.EffectControl.Agility;

            agility *= BuffControl.GetAgilityPer();
            agility *= SkillControl.SpecialControl.GetAgiPer();
            agility *= RoleEquip.SpecialControl.GetAgiPer();
            agility *= SkillControl.EffectControl.AgilityPer;
            return agility;
        }
        /// <summary>
        /// Same shape as GetStrength, for intellect.
        /// </summary>
        public virtual float GetIntellect()
        {
            float intellect = Property.GetIntellect() + Config.level* Property.GetIntellect_add() - Xiaohao.GetIntellect() + SkillControl.GetIntellect() + BuffControl.GetIntellect() + RoleEquip.GetIntellect();
            intellect += SkillControl.SpecialControl.GetInt();
            intellect += RoleEquip.SpecialControl.GetInt();
            intellect += SkillControl.EffectControl.Intellect;

            intellect *= BuffControl.GetIntellectPer();
            intellect *= SkillControl.SpecialControl.GetIntPer();
            intellect *= RoleEquip.SpecialControl.GetIntPer();
            intellect *= SkillControl.EffectControl.IntellectPer;
            return intellect;
        }
        /// <summary>
        /// Luck has no level growth; GetChufaGailv turns it into a percentage bonus on trigger
        /// chances.
        /// </summary>
        public virtual float GetLucky()
        {
            float lucky = Property.GetLucky()- Xiaohao.GetLucky() + BuffControl.GetLucky() + RoleEquip.GetLucky();
            lucky += SkillControl.SpecialControl.GetLuck();
            lucky += RoleEquip.SpecialControl.GetLuck();
            lucky += SkillControl.EffectControl.Luck;
            lucky *= BuffControl.GetLuckyPer();
            lucky *= SkillControl.SpecialControl.GetLuckPer();
            lucky *= RoleEquip.SpecialControl.GetLuckPer();
            lucky *= SkillControl.EffectControl.LuckPer;
            return lucky;
        }
        /// <summary>
        /// Flat health before attribute contributions; special flat bonuses are added before their
        /// multipliers, so 100 base plus 20 at a 1.1 multiplier gives 132.
        /// </summary>
        public float GetHealth()
        {
            float health = Property.GetHealth() + RoleEquip.GetHealth();
            health += SkillControl.SpecialControl.GetHpMax();
            health += RoleEquip.SpecialControl.GetHpMax();
            health *= SkillControl.SpecialControl.GetHpMaxPer();
            health *= RoleEquip.SpecialControl.GetHpMaxPer();
            return health;
        }
        /// <summary>
        /// Used as the maximum of the shield bar; CurSheild itself is not clamped to it.
        /// </summary>
        public float GetShield()
        {
           return Property.GetShield() + RoleEquip.GetShield();
        }
        public float GetHealth_regeneration()
        {
            return Property.GetHealth_regeneration() + RoleEquip.GetHealth_regeneration();
        }
        public float GetMana()
        {
            float mana = Property.GetMana() + RoleEquip.GetMana();
            mana += SkillControl.SpecialControl.GetMpMax();
            mana += RoleEquip.SpecialControl.GetMpMax();
            return mana;
        }
        public float GetMana_regeneration()
        {
            return Property.GetMana_regeneration() + RoleEquip.GetMana_regeneration();
        }
        public float GetSpeed()
        {
            return Property.GetSpeed() + RoleEquip.GetSpeed();
        }
        public float GetDodge()
        {
            float dodge = Property.GetDodge() + RoleEquip.GetDodge();
            dodge += SkillControl.SpecialControl.GetDod();
            dodge += RoleEquip.SpecialControl.GetDod();
            return dodge;
        }
        /// <summary>
        /// Physical crit chance and multiplier, read from the attacker in Damage_Physical; the "2"
        /// variants below serve Damage_Magic.
        /// </summary>
        public float GetCrit_rate()
        {
            float crit_rate = Property.GetCrit_rate() + RoleEquip.GetCrit_rate();
            crit_rate += SkillControl.SpecialControl.GetCritRate();
            crit_rate += RoleEquip.SpecialControl.GetCritRate();
            return crit_rate;
        }
        public float GetCrit_damage()
        {
            float crit_damage = Property.GetCrit_damage() + RoleEquip.GetCrit_damage();
            crit_damage += SkillControl.SpecialControl.GetCritDamage();
            crit_damage += RoleEquip.SpecialControl.GetCritDamage();
            return crit_damage;
        }
        public float GetCrit_rate2()
        {
            return Property.GetCrit_rate2() + RoleEquip.GetCrit_rate2();
        }
        public float GetCrit_damage2()
        {
            return Property.GetCrit_damage2() + RoleEquip.GetCrit_damage2();
        }
        /// <summary>
        /// Share of dealt physical damage returned as hp by Xixue, which caps it at 1.
        /// </summary>
        public float GetLife_steal()
        {
            return Property.GetLife_steal() + RoleEquip.GetLife_steal();
        }

        /// <summary>
        /// Empty hooks for subclasses.
        /// </summary>
        public virtual void OnAttack()
        {
            
        }
        public virtual void OnAttackEx(BaseRole target)
        {
            
        }
        /// <summary>
        /// Default sides; virtual so a subclass can return other dictionaries, and the enemy and
        /// friend targeting paths read these rather than RoleMgr's lists directly.
        /// </summary>
        public virtual Dictionary<int, BaseRole> GetEnemys()
        {
            return RoleMgr.GetMe().Enemys;
        }
        public virtual Dictionary<int, BaseRole> GetFriends()
        {
            return RoleMgr.GetMe().Heroes;
        }

        /// <summary>
        /// Copy of GetFriends without this role, matched by RoleIndex; the keys are kept, so
        /// lookups by key still work on the result.
        /// </summary>
        public Dictionary<int, BaseRole> GetFriendsNotMe()
        {
            Dictionary<int, BaseRole> targets = new Dictionary<int, BaseRole>();
            foreach (var role in GetFriends())
            {
                if (role.Value.RoleIndex != RoleIndex)
                {
                    targets.Add(role.Key, role.Value);
                }
            }
            return targets;
        }

        /// <summary>
        /// A friend sees only enemy-camp roles as enemies, while an enemy treats every non-enemy
        /// camp as hostile; any other camp value of this role sees no enemies at all.
        /// </summary>
        public bool IsEnemy(BaseRole role)
        {
            switch (Camp)
            {
                case Camp.friend :
                    if (role.Camp ==  Camp.enemy) return true; 
                    break;
                case Camp.enemy :
                    if (role.Camp !=  Camp.enemy) return true; 
                    break;
            }
            return false;
        }
        /// <summary>
        /// One-entry dictionary keyed by RoleIndex, so "self" targets share the shape of the other
        /// target sets.
        /// </summary>
        public Dictionary<int, BaseRole> GetTargetsMe()
        {
            Dictionary<int, BaseRole> targets = new Dictionary<int, BaseRole>();
            targets.Add(RoleIndex, this);
            return targets;
        }


        /// <summary>
        /// Heals with a ceiling at max hp but runs no low-hp or death handling and shows no number;
        /// Damage_Cure and Xixue use it.
        /// </summary>
        public void AddHp(float value)
        {
            float curHp = GetCurHp() + value;
            float maxHp = GetMaxHp();
            // Only the top is clamped; a negative value reaches SetCurHp as is.
            if (curHp > maxHp)
            {
                curHp = maxHp;
            }
            SetCurHp(curHp);
        }
        /// <summary>
        /// 显示加血、扣血，ui表现。
        /// </summary>
        public void AddHpOnTip(float value, BaseRole role = null)
        {
            // Shows a floating number of the drop or add type for any non-zero value, then applies
            // it through AddHpNoTip; zero shows nothing but still runs AddHpNoTip's checks.
            if (value < 0)
            {
                DropHpMgr.DropHp(RoleUi.dropHp, value, DropHpType.drop);
            }
            if (value > 0)
            {
                DropHpMgr.DropHp(RoleUi.dropHp, value, DropHpType.add);
            }
            AddHpNoTip(value, role);
        }
        /// <summary>
        /// 不显示加血、扣血，无ui表现
        /// </summary>
        /// <returns>角色是否死亡</returns>
        public bool AddHpNoTip(float value, BaseRole role = null,bool isCur = false)
        {
            // Applies a signed hp change and reports death: add and cap at max, fire OnHp1 if
            // below half, and at zero or below clamp to 0 and fire OnHp2 before deciding. Example:
            // max 200, hp 90 and value -120 give -30, so OnHp1 fires, hp is set to 0 and OnHp2
            // runs.
            float curHp = GetCurHp() + value;
            float maxHp = GetMaxHp();
            if (curHp > maxHp)
            {
                curHp = maxHp;
            }
            // Fires on every call while below half, healing included, not only when hp first
            // crosses the line.
            if (curHp / maxHp < 0.5)
            {
                OnHp1(this, role, 0);
            }
            // Zero counts as death as well as negative hp.
            if (curHp <= 0)
            {
                curHp = 0;
                SetCurHp(curHp);
                OnHp2(this, role, 0);
                // Re-read because an OnHp2 trigger may have restored hp; if it did, the role
                // survives and false is returned.
                if (GetCurHp() > 0)
                {
                    return false;
                }
                else
                {
                    OnDead(role, 0, 0);
                    // With isCur the caller shows the death itself (OnDamage marks its own
                    // StateData dead), so no separate dead state list is queued.
                    if (isCur) return true;
                    var list = new List<StateData>();
                    StateData data = new StateData(this, null);
                    list.Add(data);
                    RoleStateData d = new RoleStateData(StateType.dead, list, "dead");
                   // The dead state carries one StateData for this role with no target.
                   StateControl.AddStateList(d);
                    return true;
                }
            }
            SetCurHp(curHp);
            return false;
        }
        /// <summary>
        /// Ignores zero and negative values; Cost lowers mana through SetCurMp instead.
        /// </summary>
        public void AddMp(float value)
        {
            if(value <= 0) return;
            float curMp = GetCurMp() + value;
            float maxMp = GetMaxMp();
            if (curMp > maxMp)
            {
                curMp = maxMp;
            }
            SetCurMp(curMp);
        }
        /// <summary>
        /// Clears buffs, then sets hp and mana to fractions of their maxima taken from keys "1" and
        /// "2"; 0.5 of 300 max hp gives 150. Both keys have to be present in floats.
        /// </summary>
        public void Recovery(Dictionary<string, float> floats)
        {
            Debug.Log(RoleIndex+"......is Recovery!!!");
            BuffControl.ClearBuff();
            // Read after the buff clear, so GetMaxHp reflects the buff state that remains.
            SetCurHp(GetMaxHp() * floats["1"]);
            SetCurMp(GetMaxMp() * floats["2"]);
            OnRebirth(this, null, 0);
        }

        /// <summary>
        /// Death sequence: the killer's OnKill1, then OnKill2 on every other friend of this role,
        /// then this role's own OnSkillDead, and only then IsDead. A null killer skips only
        /// OnKill1.
        /// </summary>
        public virtual void OnDead(BaseRole role,float lv = 0,float damageEx = 0)
        {
            role?.OnKill1(this,role,damageEx);
            foreach (var friend in GetFriendsNotMe())
            {
                friend.Value.OnKill2(this,role,damageEx);
            }

            OnSkillDead(role,damageEx);
            Debug.Log(RoleIndex+"......is dead!!!");
            // Set last, so the kill triggers above run while IsDead is still false.
            IsDead = true;
        }
        /// <summary>
        /// Normal attack entry. It stops silently on a null mode, a jiaoxie buff or a failed attack
        /// roll; a preset target is used as given, and a null one is resolved from mode.Target.
        /// </summary>
        public void OnAttackEx(SkillData mode,BaseRole presetTarget,float damageEx)
        {
            if (mode == null) return;

            // Jiaoxie blocks normal attacks here; skills go through OnSkillEx, which has no such
            // check.
            if (BuffControl.IsJiaoxie())
            {
                Debug.Log("缴械...");
                return; 
            }

            // Miss chance from buffs: at 0.2 a roll below 0.2 cancels about one attack in five,
            // and 0 never cancels.
            float att = BuffControl.GetAttMiss();
            if (att > 0 && Random.Range(0f,1f) < att)
            {
                Debug.Log("攻击失误...");
                return; 
            }
            Debug.Log(RoleIndex+"发动攻击" + mode.Des_name);
            BaseRole target = presetTarget;
            if(target == null)
            {
                target = GetAttTarget(mode.Target);
            }

            // A null resolution cancels the attack; otherwise the hit runs with a null skill as a
            // normal attack.
            if (target == null) return;
            //发送伤害指令
            OnAttacking_att(null, mode, target, damageEx, 0);
        }
        //释放技技
        public void OnSkillEx(BaseSkill skill,SkillData mode,BaseRole target,int pos,float damageEx = 0,bool isHeroPos = false)
        {
            // Looks up the effect of the skill's first Xiaoguo; unless it is of type
            // "duochongshifa", this cast is stored as EffectControl.PreSkill, so that effect type
            // leaves the earlier recorded cast in place.
            EffectData effectData = JsonDataMgr.GetEffectDataByName(mode.Xiaoguo1.Effect);
            if (effectData == null || !effectData.Type.Equals("duochongshifa"))
            {
                SkillControl.EffectControl.PreSkill = new PreSkill(skill, mode, target, pos,damageEx,isHeroPos,this);
            }

            // The skill name is shown for every skill type, including those that stop right after.
            DropHpMgr.GetSkillNameUi(RoleUi.dropHp, mode.Des_name);
            
            // 不是对敌技能
            if (mode.Skill_type != 0) return;

            // Only Skill_type 0 gets here. Trigger order around the cast: each enemy's OnJineng4,
            // own OnJineng3, the cast itself, own OnJineng1, then each enemy's OnJineng2.
            Dictionary<int, BaseRole> rs = GetEnemys();
            foreach (var role in rs)
            {
                role.Value.OnJineng4(this, target, damageEx);
            }

            OnJineng3(this, target, damageEx);
            OnAttacking_skill(skill,mode, target, pos, damageEx, 0, isHeroPos);
            OnJineng1(this, target, damageEx);
            
            foreach (var role in rs)
            {
                role.Value.OnJineng2(this, target, damageEx);
            }
        }

        /// <summary>
        /// Resolves the target of a normal attack from config. A xinyan special on skills or
        /// equipment forces "weak1", the lowest current hp. For "all", Target_moren picks friends
        /// or enemies; an unhandled Target_type returns null.
        /// </summary>
        public BaseRole GetAttTarget(Target config)
        {
            BaseRole target = null;
            string initial = config.Target_initial;
            // Both checks set the same value, so either source alone is enough.
            if (SkillControl.SpecialControl.Isxinyan())
            {
                initial = "weak1";
            }
            if (RoleEquip.SpecialControl.Isxinyan())
            {
                initial = "weak1";
            }
            switch (config.Target_type)
            {
                case "self":
                        target = this;
                    break;
                case "all":
                    if (config.Target_moren.Equals("friend"))
                        target = GetTargetByType(GetFriends(), initial);
                    else
                        target = GetTargetByType(GetEnemys(), initial);
                    break;
                case "enemy":
                        target = GetTargetByType(GetEnemys(),initial);
                    break;
                case "friend":
                        target = GetTargetByType(GetFriends(), initial);
                    break;
                case "friend1":
                        target = GetTargetByType(GetFriendsNotMe(), initial);
                    break;
            }
            return target;
        }

        /// <summary>
        /// True when role is in the set that Target_type names, compared by RoleIndex. Target_type
        /// has to be one of the five handled cases, since targets is otherwise left null.
        /// </summary>
        public bool CanUseTarget(Target config,BaseRole role)
        {
            Dictionary<int,BaseRole> targets = null;
            switch (config.Target_type)
            {
                case "all":
                    targets = RoleMgr.GetMe().Roles;
                    break;
                case "enemy":
                    targets = GetEnemys();
                    break;
                case "friend":
                    targets = GetFriends();
                    break;
                case "self":
                    targets = GetTargetsMe();
                    break;
                case "friend1":
                    targets = GetFriendsNotMe();
                    break;
            }

            foreach (var target in targets)
            {
                if (target.Value.RoleIndex == role.RoleIndex)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs on the receiving role, with role as the caster. Xiaoguo1's effect applies unless it
        /// is "none"; for a friend-special skill during an active buzhuo round, a hero-position
        /// cast uses Xiaoguo2's effect instead. A missing effect config is logged and skipped.
        /// </summary>
        public void OnEffect(BaseSkill skill,BaseRole role,SkillData skillData,int pos,float damageEx,bool isHeroPos)
        {
            string effectDataName = skillData.Xiaoguo1.Effect;
            // "none" skips the effect entirely, including the Xiaoguo2 swap below.
            if (effectDataName.Equals("none"))
            {
                return;
            }
            if (skillData.Target.Special_target.Equals("friend"))
            {
                string bu = FileMgr.GameData.CurGameRoundData.buzhuo;
                // buzhuo counts as active when it is neither null nor "none".
                if (bu != null && !bu.Equals("none"))
                {
                    if (isHeroPos)
                    {
                        effectDataName = skillData.Xiaoguo2.Effect;
                    }
                }
            }
            
            var effectData = JsonDataMgr.GetEffectDataByName(effectDataName);
            if (effectData == null)
            {
                Debug.Log("没有这个effect_config:"+effectDataName);
                return;
            }

            // Run by this role's EffectControl, with role as the caster.
            SkillControl.EffectControl.OnEffect(skill,effectData, role, pos,damageEx);
        }

        /// <summary>
        /// Applies a skill's buffs to this role with role as their source. A boss-special skill on
        /// a role whose config type is "boss" applies only Xiaoguo2.buff1; every other case applies
        /// Xiaoguo1.buff1 and buff2.
        /// </summary>
        public void OnBuff(BaseRole role, SkillData data)
        {
            // Momian blocks every buff here, whatever its source.
            if (BuffControl.IsMomian()) return;
            if (data.Target.Special_target.Equals("boss") && Config.type.Equals("boss"))
            {
                BuffControl.AddBuff(data.Xiaoguo2.buff1, role);
                return;
            }
            BuffControl.AddBuff(data.Xiaoguo1.buff1, role);
            BuffControl.AddBuff(data.Xiaoguo1.buff2, role);
        }

        /// <summary>
        /// Applies one hit to this role from attacker role; a missing or "none" damage config does
        /// nothing. Trigger order: the attacker's OnCastDamaging and this role's OnCastHitting with
        /// damageEx before the number exists, then GetDamage and DealDamage, then OnCastDamage and
        /// OnCastHit with the final damage.
        /// </summary>
        public void OnDamage(BaseRole role,string damageStr,StateData stateData, int hitIndex,float damagePer,bool isAtt,float damageEx)
        {
            if (damageStr.Equals("none")) return;
            var damageData = JsonDataMgr.GetDamageDataByName(damageStr);
            if (damageData == null)
            {
                return;
            }
            // The type is converted here for the triggers only: physical becomes magic if the
            // attacker has p2m on skills or equipment. GetDamage repeats the same conversion for
            // the math, so both places have to change together.
            string damage_type = damageData.Damage1.Damage_type;
            
            //攻击方攻击变成魔法
            if (role.SkillControl.SpecialControl.Getp2m() != null && damage_type.Equals("physical"))
            {
                damage_type = "magic";
            }

            if (role.RoleEquip.SpecialControl.Getp2m() != null
                && damage_type.Equals("physical"))
            {
                damage_type = "magic";
            }
            
            // Checked after p2m, so a converted hit can still become pure.
            if (role.BuffControl.IsDestory())
            {
                if (damage_type.Equals("physical") || damage_type.Equals("magic"))
                {
                    damage_type = "pure";
                }
            }
            
            role.OnCastDamaging(damage_type,this, role, damageEx);
            OnCastHitting(damage_type, this, role, damageEx);
            float damage = GetDamage(role, damageData.Damage1, hitIndex, damagePer, isAtt,stateData,damageEx);
            // isCur true: a kill is shown through this hit's StateData as a dead entry rather than
            // through a separate dead state list.
            if (DealDamage(role, damage,true))
            {
                StateData.SetDamage(stateData,RoleUi.dropHp, DropHpType.dead,"dead",damage);
            }
            // These receive the final damage, which is 0 after a cure or any cancelling check.
            role.OnCastDamage(damage_type,this, role, damage);
            OnCastHit(damage_type, this, role, damage);
        }

        /// <summary>
        /// Adds or multiplies an extra term. Maxhp and Hplose read this role, the defender; Armor
        /// and Hplose2 read role, the attacker; any other Extra_quality uses damageEx. Example:
        /// Hplose with max 500 and hp 300 gives 200, times Extra_per 0.1 is 20, so damage 80
        /// becomes 100, or 1600 when Extra_type is true.
        /// </summary>
        public float GetDamageEx(BaseRole role,float damage,Damage config2,float damageEx)
        {
            float ex = damageEx;
            switch (config2.Extra_quality)
            {
                case "Maxhp":
                    ex = GetMaxHp();
                    break;
                case "Armor":
                    ex = role.GetCurArmor();
                    break;
                case "Hplose":
                    ex = GetMaxHp() - GetCurHp();
                    break;
                case "Hplose2":
                    ex = role.GetMaxHp() - role.GetCurHp();
                    break;
            }
            ex *= config2.Extra_per;
            if (config2.Extra_type)
            {
                damage *= ex;
            }
            else
            {
                damage += ex;
            }
            return damage;
        }

        /// <summary>
        /// Builds the hit on this role from attacker role and returns what DealDamage should
        /// subtract. Raw damage is Damage_base plus attack, strength, agility and intellect times
        /// their per-values, then GetDamageEx, then falloff; base 10 with attack 50 at 1.2 and
        /// strength 20 at 0.5 gives 80.
        /// </summary>
        public float GetDamage(BaseRole role,Damage config2,int hitIndex,float damagePer,bool isAtt, StateData stateData = null, float damageEx = 0)
        {
            // No attacker, no damage; every defender check and StateData update is skipped too.
            if (role == null)
            {
                return 0;
            }

            float damage = config2.Damage_base;
            float damage_att = role.GetCurAtt() * config2.att_per;
            float damage_strength = role.GetStrength()* config2.Strength_per;
            float damage_agility = role.GetAgility()* config2.Agility_per;
            float damage_intellect = role.GetIntellect() * config2.Intellect_per;
            damage += damage_att;
            damage += damage_strength;
            damage += damage_agility;
            damage += damage_intellect;

            damage = GetDamageEx(role,damage,config2,damageEx);
            // Falloff per hit: damagePer 0.8 keeps 100% at hitIndex 0, 80% at 1 and 64% at 2.
            damage*= Mathf.Pow(damagePer, hitIndex);
            string damage_type = config2.Damage_type;
            //攻击方攻击转魔法
            var sp = role.SkillControl.SpecialControl.Getp2m();
            // p2m turns physical into magic and scales the number by its Float["1"]. If skills and
            // equipment both have p2m, the equipment check sees magic already and adds nothing.
            if (sp != null && damage_type.Equals("physical"))
            {
                damage_type = "magic";
                damage *= sp.SpecialData.Float["1"];
            }

            sp = role.RoleEquip.SpecialControl.Getp2m();
            if (sp != null
                && damage_type.Equals("physical"))
            {
                damage_type = "magic";
                damage *= sp.SpecialData.Float["1"];
            }
            

            // Destory on the attacker turns physical or magic into pure, which skips dodge, crit
            // and type resistance.
            if (role.BuffControl.IsDestory())
            {
                if (damage_type.Equals("physical") || damage_type.Equals("magic"))
                {
                    damage_type = "pure";
                }
            }
            
            string animator = config2.animator;
            // Each handler can zero or reduce damage through ref; an unrecognised type falls
            // through untouched, with no StateData update.
            switch (damage_type)
            {
                case "cure": Damage_Cure(role,stateData,ref damage,isAtt,animator);
                    break;
                case "physical": Damage_Physical(role,stateData,ref damage,isAtt,animator);
                    break;
                case "magic":
                    Damage_Magic(role, stateData, ref damage, isAtt,animator);
                    break;
                case "pure":
                    Damage_Pure(role, stateData, ref damage, isAtt,animator);
                    break;
            }
            
            // For physical, magic and pure this is the reduced number; Damage_Cure leaves 0.
            return damage;
        }
        /// <summary>
        /// Heals this role by the amount and zeroes it, so DealDamage does nothing afterwards.
        /// </summary>
        public void Damage_Cure(BaseRole role,StateData stateData, ref float damage,bool isAtt,string animator)
        {
            AddHp(damage);
            StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.add, animator, damage);
            damage = 0;
        }
        /// <summary>
        /// Physical hit on this role from attacker role. Zero-damage exits come first, in this
        /// order: shanbi buff, xuwu on this role's skills and equipment, on the attacker's skills
        /// and equipment, this role's xuwu buff, wudi, then the dodge roll. Each exit zeroes damage
        /// and records a miss or none entry.
        /// </summary>
        public void Damage_Physical(BaseRole role,StateData stateData, ref float damage, bool isAtt,string animator)
         {
            //闪避
            if (BuffControl.IsShanbi())
            {
                Debug.Log("闪避...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.miss, "dodge", 0);
                return; 
            }
            //虚无
            if (SkillControl.SpecialControl.Getxuwu() != null)
            {
                 Debug.Log("虚无...");
                 damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return; 
            }
            //虚无
            if (RoleEquip.SpecialControl.Getxuwu() != null)
            {
                Debug.Log("虚无...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return; 
            }
            
            //虚无
            if (role.SkillControl.SpecialControl.Getxuwu() != null)
             {
                 Debug.Log("虚无...");
                 damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return; 
             }
            //虚无
            if (role.RoleEquip.SpecialControl.Getxuwu() != null)
            {
                Debug.Log("虚无...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return; 
            }
            //虚无
            if (BuffControl.GetXuwu() != null)
            {
                Debug.Log("虚无...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return; 
            }
            //无敌
            if (BuffControl.IsWudi())
            {
                Debug.Log("无敌...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return; 
            }

            
            // Dodge roll on this role's GetCurDodge.
            if (IsMiss())
            {
                Debug.Log("闪避...");
                damage = 0;
                StateData.SetDamage(stateData,RoleUi.dropHp, DropHpType.miss, animator, 0);
                return; 
            }

            // From here damage is first raised by the attacker's bonuses and then reduced by this
            // role's defences.
            DropHpType dropType = DropHpType.drop;
            // Attacker's crit roll; a crit damage of 1.5 turns 100 into 150.
            if (role.IsCrit())
            {
                dropType = DropHpType.crit;
                damage *= role.GetCrit_damage();
            }
            // Only normal attacks (OnAttacking_att) get bibao and xuli; xuli multiplies by
            // GetDamageEx times its Float["1"].
            if (isAtt)
            {
                var bibao = role.BuffControl.GetBibao();
                if (bibao != null)
                {
                    dropType = DropHpType.crit;
                    damage *= bibao.BuffData.Float["1"];
                }
                // RemoveBuff runs right after the first hit that reads the xuli buff.
                var bu = role.BuffControl.GetXuli();
                if (bu != null)
                {
                    damage = damage*(bu.GetDamageEx()*bu.BuffData.Float["1"]);
                    bu.RemoveBuff();
                }
            }
            
            // control holds the attacker's effects; SkillControl.EffectControl is this role's own.
            var control = role.SkillControl.EffectControl;
            // A defender shanbi effect still cancels the hit after crit and xuli were applied, and
            // any xuli buff read above has already been removed.
            var effect = SkillControl.EffectControl.UseEffect("shanbi");
            if (effect != null)
            {
                Debug.Log("闪避...");
                damage = 0;
                StateData.SetDamage(stateData,RoleUi.dropHp, DropHpType.miss, animator, 0);
                return; 
            }
            
            // baoji3 adds a flat amount before baoji1 multiplies, so 100 + 20 at 1.5 is 180.
            effect = control.UseEffect("baoji3");
            if (effect != null)
            {
                damage += effect.Float["1"];
            }
            effect = control.UseEffect("baoji1");
            if (effect != null)
            {
                dropType = DropHpType.crit;
                damage *= effect.Float["1"];
            }

            // jingxiang on this role scales incoming damage.
            var buff = BuffControl.GetJingxiang();
            if (buff != null)
            {
                Debug.Log("镜像...");
                damage *= buff.BuffData.Float["1"];
            }
            
            //伤害添加
            BaseSpecial sp = role.SkillControl.SpecialControl.GetSiyan();
            // siyan on the attacker's skills adds flat damage.
            if (sp != null)
            {
                damage = damage + sp.SpecialData.Float["1"];
            }

            // Armor after breaks: flat pojia1 first, then pojia2 as a fraction; armor 20, pojia1 5
            // and pojia2 0.2 give (20 - 5) * 0.8 = 12.
            float curArmor = GetCurArmor();
            
                effect = control.UseEffect("pojia1");
            if (effect != null)
            {
                curArmor -= effect.Float["1"];
            }
            
                effect = control.UseEffect("pojia2");
            if (effect != null)
            {
                curArmor *= 1 - effect.Float["1"];
            }
            
            // zheshe splits off a share of the hit. The share is dealt to a random role from this
            // role's enemies, computed as if this role attacked with the named damage config with
            // the share as damageEx, and it is removed from this hit.
            effect = SkillControl.EffectControl.UseEffect("zheshe");
            if (effect != null)
            {
                Debug.Log("折射...");
                // 100 damage and a 0.3 share send 30 away and leave 70.
                float ex = damage * effect.Float["1"];
                var d = JsonDataMgr.GetDamageDataByName(effect.String["1"]);
                if (d != null)
                {
                    Dictionary<int, BaseRole> rs = GetEnemys();
                    if (rs.Count > 0)
                    {
                        List<int> keys = new List<int>(rs.Keys);
                        // An empty enemy set means the share is dealt to nobody, yet it is still
                        // taken off below.
                        BaseRole ro = rs[keys[Random.Range(0, rs.Count)]];
                        float da = ro.GetDamage(this, d.Damage1, 1, 1, false,null,ex);
                        ro.DealDamage(this, da);
                    }
                }
                damage -= ex;
            }
             // Armor comes off before the percentage reductions: 100 damage, armor 12, physical
             // res 0.25 and damage res 0.1 give (100 - 12) * 0.75 * 0.9 = 59.4.
             damage -= curArmor;
            damage *= 1 - GetCurPhysical_res();
            //抗性
            damage *= 1 - GetDamage_res();
            //伤害上限
            BaseSpecial neverDie = SkillControl.SpecialControl.Getnone();
            // The skill-special cap, the equipment-special cap and the gangyi effect each limit
            // the hit to a fraction of max hp; with max 400 and 0.1 the hit is held at 40. Each
            // cap only lowers, so the smallest one decides.
            if (neverDie != null)
            {
                Debug.Log("刚毅...");
                float maxValue = GetMaxHp() * neverDie.SpecialData.Float["1"];
                    if (damage > maxValue)
                    {
                        damage = maxValue;
                    }
            }
            
            //伤害上限
            neverDie = RoleEquip.SpecialControl.Getnone();
            if (neverDie != null)
            {
                Debug.Log("刚毅...");
                float maxValue = GetMaxHp() * neverDie.SpecialData.Float["1"];
                if (damage > maxValue)
                {
                    damage = maxValue;
                }
            }
            
            {
                effect = SkillControl.EffectControl.UseEffect("gangyi");
                if (effect != null)
                {
                    Debug.Log("刚毅...");
                    float maxValue = GetMaxHp() * effect.Float["1"];
                    if (damage > maxValue)
                    {
                        damage = maxValue;
                    }
                }
            }

            // The floor catches negative results from armor larger than the damage.
            if (damage < 0)
            {
                damage = 0;
            }

            // The recorded number is the final damage after the caps, the same value DealDamage
            // applies.
            StateData.SetDamage(stateData,RoleUi.dropHp, dropType, animator, damage);
            // Life steal uses the final damage after all reductions.
            role.Xixue(damage);


            //添加火焰盾
            var bf = BuffControl.GetFireshield();
            // GetFireshield and GetIceshield give a buff name or "none"; a named buff goes on the
            // attacker with this role as its source.
            if (!bf.Equals("none"))
            {
                role.BuffControl.AddBuff(bf, this);
            }
            //添加寒冰盾
            
            var bi = BuffControl.GetIceshield();
            if (!bi.Equals("none"))
            {
                role.BuffControl.AddBuff(bi, this);
            }
            
            //反伤;
            SkillControl.SpecialControl.Dealfanshang(role,damage);
            // Reflect, jianci and fudu on both this role's skills and equipment react to the
            // attacker once the hit is settled.
            RoleEquip.SpecialControl.Dealfanshang(role,damage);
            
            //减持
            SkillControl.SpecialControl.DealJianci(role,damage);
            //腐毒
            SkillControl.SpecialControl.Dealfudu(role);
            RoleEquip.SpecialControl.DealJianci(role,damage);
            RoleEquip.SpecialControl.Dealfudu(role);
            // fanji hits the attacker back with the named damage config, passing this hit's final
            // damage as damageEx.
            effect = SkillControl.EffectControl.UseEffect("fanji");
            if (effect != null)
            {
                var d = JsonDataMgr.GetDamageDataByName(effect.String["1"]);
                if (d != null)
                {
                    float da = role.GetDamage(this,d.Damage1,1,1,false,null,damage);
                    role.DealDamage(this, da);
                }
            }
        }
        /// <summary>
        /// Magic hit on this role. Momian from buffs, skill specials or equipment specials cancels
        /// it; xuwu here scales damage rather than cancelling, and wudi and the dodge roll can
        /// still cancel afterwards.
        /// </summary>
        public void Damage_Magic(BaseRole role,StateData stateData, ref float damage, bool isAtt,string animator)
        {
            
            //魔免
            if (BuffControl.IsMomian())
            {
                Debug.Log("魔免...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return;
            }
            //魔免
            if (SkillControl.SpecialControl.Ismomian())
            {
                Debug.Log("魔免...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return;
            }
            
            //魔免
            if (RoleEquip.SpecialControl.Ismomian())
            {
                Debug.Log("魔免...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return;
            }
            //虚无
            BaseSpecial spe =  SkillControl.SpecialControl.Getxuwu();
            // Xuwu multiplies here; at 0.5 a hit of 100 becomes 50 before the other checks.
            if (spe != null)
            {
                Debug.Log("虚无...");
                damage *= spe.SpecialData.Float["1"]; 
            }
            //装备虚无
            spe = RoleEquip.SpecialControl.Getxuwu();
            if (spe != null)
            {
                Debug.Log("虚无...");
                damage *= spe.SpecialData.Float["1"]; 
            }

            // The buff form scales by GetValue rather than by Float["1"].
            var bf = BuffControl.GetXuwu();
            if (bf != null)
            {
                Debug.Log("虚无...");
                damage *= bf.GetValue(); 
            }
            //无敌
            if (BuffControl.IsWudi())
            {
                Debug.Log("无敌...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return; 
            }

            // Dodge applies to magic as it does to physical hits.
            if (IsMiss())
            {
                Debug.Log("闪避...");
                damage = 0;
                StateData.SetDamage(stateData,RoleUi.dropHp, DropHpType.miss, animator, 0);
                return; 
            }
            
            DropHpType dropType = DropHpType.drop;
            // Magic crits use the attacker's second crit rate and damage.
            if (role.IsCrit2())
            {
                dropType = DropHpType.crit;
                damage *= role.GetCrit_damage2();
            }

            if (isAtt)
            {
                var bibao = role.BuffControl.GetBibao();
                if (bibao != null)
                {
                    dropType = DropHpType.crit;
                    damage *= bibao.BuffData.Float["1"];
                }
                var bu = role.BuffControl.GetXuli();
                if (bu != null)
                {
                    damage = damage*(bu.GetDamageEx()*bu.BuffData.Float["1"]);
                    bu.RemoveBuff();
                }
            }


            var control = role.SkillControl.EffectControl;
            var effect = SkillControl.EffectControl.UseEffect("shanbi");
            if (effect != null)
            {
                Debug.Log("闪避...");
                damage = 0;
                StateData.SetDamage(stateData,RoleUi.dropHp, DropHpType.miss, animator, 0);
                return; 
            }
            
            // Only baoji2 applies to magic; magic skips armor, pojia, siyan and life steal.
            effect = control.UseEffect("baoji2");
            if (effect != null)
            {
                dropType = DropHpType.crit;
                damage *= effect.Float["1"];
            }
            
            var buff = BuffControl.GetJingxiang();
            if (buff != null)
            {
                Debug.Log("镜像...");
                damage *= buff.BuffData.Float["1"];
            }
            
            effect = SkillControl.EffectControl.UseEffect("zheshe");
            if (effect != null)
            {
                Debug.Log("折射...");
                float ex = damage * effect.Float["1"];
                var d = JsonDataMgr.GetDamageDataByName(effect.String["1"]);
                if (d != null)
                {
                    Dictionary<int, BaseRole> rs = GetEnemys();
                    if (rs.Count > 0)
                    {
                        List<int> keys = new List<int>(rs.Keys);
                        BaseRole ro = rs[keys[Random.Range(0, rs.Count)]];
                        float da = ro.GetDamage(this, d.Damage1, 1, 1, false,null,ex);
                        ro.DealDamage(this, da);
                    }
                }
                damage -= ex;
            }
            
            // Magic resistance, then overall resistance: 100 at 0.2 and 0.1 gives 72.
            damage *= 1 - GetCurMagic_res();
   
            //抗性
            damage *= 1 - GetDamage_res();
   
            //伤害上限
            BaseSpecial neverDie = SkillControl.SpecialControl.Getnone();
            if (neverDie != null)
            {
                Debug.Log("刚毅...");
                
                float maxValue = GetMaxHp() * neverDie.SpecialData.Float["1"];
                if (damage > maxValue)
                {
                    damage = maxValue;
                }
            }
            
            //伤害上限
            neverDie = RoleEquip.SpecialControl.Getnone();
            if (neverDie != null)
            {
                Debug.Log("刚毅...");
                
                float maxValue = GetMaxHp() * neverDie.SpecialData.Float["1"];
                if (damage > maxValue)
                {
                    damage = maxValue;
                }
            }

            {
                effect = SkillControl.EffectControl.UseEffect("gangyi");
                if (effect != null)
                {
                    Debug.Log("刚毅...");
                    float maxValue = GetMaxHp() * effect.Float["1"];
                    if (damage > maxValue)
                    {
                        damage = maxValue;
                    }
                }
            }
            if (damage < 0)
            {
                damage = 0;
            }

            // Unlike physical hits, no fire or ice shield, reflect or jianci follows; only fudu
            // and fanji do.
            StateData.SetDamage(stateData,RoleUi.dropHp, dropType, animator, damage);
            
            //腐毒
            SkillControl.SpecialControl.Dealfudu(role);
            RoleEquip.SpecialControl.Dealfudu(role);
            effect = SkillControl.EffectControl.UseEffect("fanji");
            if (effect != null)
            {
                var d = JsonDataMgr.GetDamageDataByName(effect.String["1"]);
                if (d != null)
                {
                    float da = role.GetDamage(this,d.Damage1,1,1,false,null,damage);
                    role.DealDamage(this, da);
                }
            }
        }
        /// <summary>
        /// Pure hit: only wudi cancels it. No dodge, crit, armor or type resistance applies; bibao
        /// and xuli still apply to normal attacks, then jingxiang, zheshe, overall resistance and
        /// the caps.
        /// </summary>
        public void Damage_Pure(BaseRole role,StateData stateData, ref float damage, bool isAtt,string animator)
        {
            //无敌
            if (BuffControl.IsWudi())
            {
                Debug.Log("无敌...");
                damage = 0;
                StateData.SetDamage(stateData, RoleUi.dropHp, DropHpType.none, animator, 0);
                return; 
            }
            
            // Pure has no crit roll; only bibao can mark it as a crit.
            DropHpType dropType = DropHpType.drop;
            if (isAtt)
            {
                var bibao = role.BuffControl.GetBibao();
                if (bibao != null)
                {
                    dropType = DropHpType.crit;
                    damage *= bibao.BuffData.Float["1"];
                }
                var bu = role.BuffControl.GetXuli();
                if (bu != null)
                {
                    damage = damage*(bu.GetDamageEx()*bu.BuffData.Float["1"]);
                    bu.RemoveBuff();
                }
            }
            
            
            var buff = BuffControl.GetJingxiang();
            if (buff != null)
            {
                Debug.Log("镜像...");
                damage *= buff.BuffData.Float["1"];
            }
            
            var effect = SkillControl.EffectControl.UseEffect("zheshe");
            if (effect != null)
            {
                Debug.Log("折射...");
                float ex = damage * effect.Float["1"];
                var d = JsonDataMgr.GetDamageDataByName(effect.String["1"]);
                if (d != null)
                {
                    Dictionary<int, BaseRole> rs = GetEnemys();
                    if (rs.Count > 0)
                    {
                        List<int> keys = new List<int>(rs.Keys);
                        BaseRole ro = rs[keys[Random.Range(0, rs.Count)]];
                        float da = ro.GetDamage(this, d.Damage1, 1, 1, false,null,ex);
                        ro.DealDamage(this, da);
                    }
                }

                damage -= ex;
            }
            
            //抗性
            damage *= 1 - GetDamage_res();
            
            //伤害上限
            BaseSpecial neverDie = SkillControl.SpecialControl.Getnone();
            if (neverDie != null)
            {
                Debug.Log("刚毅...");
                
                float maxValue = GetMaxHp() * neverDie.SpecialData.Float["1"];
                if (damage > maxValue)
                {
                    damage = maxValue;
                }
            }
            
            //伤害上限
            neverDie = RoleEquip.SpecialControl.Getnone();
            if (neverDie != null)
            {
                Debug.Log("刚毅...");
                
                float maxValue = GetMaxHp() * neverDie.SpecialData.Float["1"];
                if (damage > maxValue)
                {
                    damage = maxValue;
                }
            }

            {
                effect = SkillControl.EffectControl.UseEffect("gangyi");
                if (effect != null)
                {
                    Debug.Log("刚毅...");
                    float maxValue = GetMaxHp() * effect.Float["1"];
                    if (damage > maxValue)
                    {
                        damage = maxValue;
                    }
                }
            }
            
            if (damage < 0)
            {
                damage = 0;
            }

            StateData.SetDamage(stateData,RoleUi.dropHp, dropType, animator, damage);
            
            //腐毒
            SkillControl.SpecialControl.Dealfudu(role);
            RoleEquip.SpecialControl.Dealfudu(role);
            effect = SkillControl.EffectControl.UseEffect("fanji");
            if (effect != null)
            {
                var d = JsonDataMgr.GetDamageDataByName(effect.String["1"]);
                if (d != null)
                {
                    float da = role.GetDamage(this,d.Damage1,1,1,false,null,damage);
                    role.DealDamage(this, da);
                }
            }
        }

        /**
     *true 表示目标死亡
     **/
        public bool DealDamage(BaseRole role, float damage,bool isCur = false)
        {
            // Takes damage from the shield first, then from hp, and returns whether the role died.
            // Zero or negative damage does nothing.
            bool isDie = false;
            //伤害为0、负数时，不受到伤害，不死亡
            if(damage <= 0) return isDie;
            
            float curSheild = GetCurSheild();
            if (curSheild > 0)
            {
                // Shield 30 and damage 50 leave -20, so 20 goes to hp and the shield ends at 0;
                // damage 20 leaves a shield of 10 and hp untouched.
                curSheild -= damage;
                //伤害大于盾值，盾伤完，受伤
                if (curSheild < 0)
                {
                    //该值为负数，直接作为伤害值
                    isDie = AddHpNoTip(curSheild, role,isCur);
                    curSheild = 0;
                }
                //伤害小于盾值，受伤为0
                SetCurSheild(curSheild);
                
                return isDie;
            }
            // Without a shield the full amount hits hp; the shield is still set to 0, which
            // refreshes the bar.
            isDie =  AddHpNoTip(-damage, role,isCur);
            SetCurSheild(0);

            return isDie;
        }
        
        /// <summary>
        /// 连续追加攻击
        /// </summary>
	    public void OnAttacking_att(BaseSkill skill,SkillData data, BaseRole target,float damageEx, int timer)
        {
            // Normal attack resolution, run once per pass up to Xiaoguo1.Time. Targets come from
            // OnAttackingTargets unless chaofeng or juedou replace them with the buff's own
            // target; juedou is checked last and wins.
            Target config = data.Target;
            Xiaoguo config1 = data.Xiaoguo1;
            List<BaseRole> targets = OnAttackingTargets(config, data, target, false);
            //嘲讽
            var buff = BuffControl.GetChaofeng();
            if (buff != null)
            {
                targets = new List<BaseRole>();
                targets.Add(buff.Target);
            }
            
            //决斗
            buff = BuffControl.GetJuedou();
            if (buff != null)
            {
                targets = new List<BaseRole>();
                targets.Add(buff.Target);
            }
            
            // hitIndex drives GetDamage's falloff: 0 for the first target, then 1 for the rest
            // unless the scope contains "chain", where it keeps rising. With damagePer 0.8, three
            // targets take 100%, 80%, 80%, or 100%, 80%, 64% in a chain.
            int hitIndex = 0;
            var list = new List<StateData>();
            // The list is given to StateControl first and filled in the loop, one StateData per
            // target.
            StateControl.AddStateList(new RoleStateData(StateType.att, list, data.Xiaoguo1.Animator));

            foreach (var role in targets)
            {
                // Per target: attack-start triggers on both sides, then effect, damage as a normal
                // attack, buffs, then attack-end triggers.
                OnCastAtting(this, role, damageEx);
                role.ByCastAtting(this, role, damageEx);

                StateData stateData = new StateData(this, role);
                list.Add(stateData);
                // No skill and pos 0 with isHeroPos false, so the buzhuo swap in OnEffect never
                // applies to normal attacks.
                role.OnEffect(skill,this, data, 0,damageEx,false);
                role.OnDamage(this, config1.Damage, stateData, hitIndex, config.Damage_per, true, damageEx);
                role.OnBuff(this, data);
                role.ByCastAtt(this, role, damageEx);
                OnCastAtt(this, role, damageEx);
                hitIndex++;
                //只有一个目标时，受多次伤害处理
                if (hitIndex > 1 && config.Target_scope.IndexOf("chain", System.StringComparison.Ordinal) == -1)
                {
                    hitIndex = 1;
                }
            }
            
            // Recurses with the same preset target: Time 3 gives three passes, each re-resolving
            // targets and adding its own state list; Time 1 or less gives one.
            timer++;
            if (timer < config1.Time)
            {
                OnAttacking_att(skill, data, target,damageEx, timer);
            }
        }

        /// <summary>
        /// 连续施法
        /// </summary>
        public void OnAttacking_skill(BaseSkill skill,SkillData data,BaseRole target,int pos = 0,float damageEx = 0,int timer = 0,bool isHeroPos = false)
        {
            // Skill resolution, repeated like OnAttacking_att up to Xiaoguo1.Time passes, but
            // without taunt or duel redirection and without attack triggers. Damage here is not a
            // normal attack, so bibao and xuli do not apply.
            Target config = data.Target;
            Xiaoguo config1 = data.Xiaoguo1;
            List<BaseRole> targets = OnAttackingTargets(config, data, target, isHeroPos);

            // hitIndex is never reset here, so falloff compounds across all targets whatever the
            // scope.
            int hitIndex = 0;
            string damageString = config1.Damage;
            var list = new List<StateData>();
            StateControl.AddStateList(new RoleStateData(StateType.att, list, data.Xiaoguo1.Animator));

            foreach (var role in targets)
            {
                // For enemy-special skills, hostile targets take Xiaoguo2's damage and the others
                // Xiaoguo1's.
                if (data.Target.Special_target.Equals("enemy"))
                {
                    damageString = IsEnemy(role) ? data.Xiaoguo2.Damage : config1.Damage;
                }

                // Null entries from target selection are skipped.
                if (role != null)
                {
                    StateData stateData = new StateData(this, role);
                    list.Add(stateData);
                    role.OnEffect(skill,this, data, pos,damageEx,isHeroPos);
                    role.OnDamage(this, damageString, stateData, hitIndex, config.Damage_per, false, damageEx);
                    role.OnBuff(this, data);
                    hitIndex++;
                }
            }

            timer++;
            if (timer < config1.Time)
            {
                OnAttacking_skill(skill,data, target, pos,damageEx, timer, isHeroPos);
            }
        }
        /// <summary>
        /// Builds the ordered hit list for an attack or skill; the preset target is normally first,
        /// which gives it hitIndex 0. Target_type picks the pool, then Target_scope picks from it.
        /// </summary>
        public List<BaseRole> OnAttackingTargets(Target config, SkillData skillData,BaseRole target,bool isHeroPos)
        {
            Dictionary<int,BaseRole> targets = null;
            //返回的目标列表
            List<BaseRole> rs = new List<BaseRole>();

            // An unhandled Target_type leaves targets null; single and the default still work from
            // the preset target, while all and area skip the pool.
            switch (config.Target_type)
            {
                case "all":
                    targets = RoleMgr.GetMe().Roles;
                    break;
                case "enemy":
                    targets = GetEnemys();
                    break;
                case "friend":
                    targets = GetFriends();
                    break;
                case "self":
                    // self ignores both scope and special target.
                    rs.Add(this);
                    return rs;
                case "friend1":
                    targets = GetFriendsNotMe();
                    break;
            }

            // After the self case, friend-special skills always hit one role: this role when
            // buzhuo is active and the cast comes from a hero position, otherwise the preset
            // target.
            if (skillData.Target.Special_target.Equals("friend"))
            {
                string bu = FileMgr.GameData.CurGameRoundData.buzhuo;
                if (bu != null && !bu.Equals("none"))
                {
                    
                    if (isHeroPos)
                    {
                        rs.Add(this);
                        return rs;
                    }
                    else
                    {
                        rs.Add(target);
                        return rs;
                    }
                }

                rs.Add(target);
                return rs;
            }

            switch (config.Target_scope)
            {
                case "single":
                    //返回指定目标：注意检测目标的死活和keep状态
                    rs.Add(target);
                    break;
                case "all":
                    //返回作用对象下的所有目标
                    if (targets != null)
                    {
                        // The preset target first, then every other pool member by RoleIndex, so
                        // the target is hit once even though it is in the pool.
                        rs.Add(target);
                        foreach (var role in targets)
                        {
                            if (role.Value.RoleIndex != target.RoleIndex)
                            {
                                rs.Add(role.Value);
                            }
                        }
                    }
                    break;
                // random and chain run the same code: up to Number roles, each next one chosen by
                // Target_initial2 from the pool minus only the previous pick, so with Number 3 and
                // two roles the list is A, B, A.
                case "random":
                    //指定为随机数量，返回作用对象的库中某部分目标数量
                    for (int i = 0; i < config.Number; i++)
                    {
                        rs.Add(target);
                        target = GetTargetByTypeNotMe(targets, config.Target_initial2,target);
                        if (target == null) break;
                    }
                    break;
                case "chain":
                    //与目标相邻目标数量
                    for (int i = 0; i < config.Number; i++)
                    {
                        rs.Add(target);
                        target = GetTargetByTypeNotMe(targets, config.Target_initial2, target);
                        if (target == null) break;
                    }

                    break;
                // chain1 takes each pick out of the pool before choosing the next, so no role
                // repeats, and it stops when the pool empties.
                case "chain1":
                    //以此目标为圆心开始确定目标数量，
                    for (int i = 0; i < config.Number; i++)
                    {
                        rs.Add(target);
                        targets = GetTargetsNoTarget(targets, target);
                        if (targets == null || targets.Count == 0) break;
                        target = GetTargetByTypeNotMe(targets, config.Target_initial2,target);
                        if (target == null) break;
                    }

                    break;
                // area: Number 1 to 4 selects the fanwei list of the target's position, and pool
                // roles standing on those positions follow the target; other Number values or
                // missing data add nothing, not even the target.
                case "area":
                    //以此目标为圆心开始确定目标数量，
                    int pos = target.Pos;
                    // PosProperties is indexed by Pos, so Pos has to lie within its bounds.
                    PosProperty property = SkillMgr.PosProperties[pos];
                    if(property==null||targets==null)break;
                    List<int> mubiao = null;
                    switch (config.Number)
                    {
                        case 1: mubiao = property.fanwei1; break;
                        case 2: mubiao = property.fanwei2; break;
                        case 3: mubiao = property.fanwei3; break;
                        case 4: mubiao = property.fanwei4; break;
                    }
                    if(mubiao == null)break;
                    rs.Add(target);
                    foreach (var role in targets)
                    {
                        if (mubiao.Contains(role.Value.Pos))
                        {
                            rs.Add(role.Value);
                        }
                    }

                    break;
                // Any other scope returns only the preset target.
                default:
                    rs.Add(target);
                    break;
                }
            return rs;
        }
        /// <summary>
        /// Picks one role from a pool by criterion; empty pools give null and unknown criteria give
        /// the first entry. weak and strong compare hp fractions, weak1 and strong1 absolute hp;
        /// mana3 and mana2 compare mana fractions, mana1 and mana absolute mana, with the lowest
        /// wanted for mana3 and mana1.
        /// </summary>
        public BaseRole GetTargetByType(Dictionary<int, BaseRole> roles, string type)
        {
            if (roles.Count == 0) return null;
            List<int> keys = new List<int>(roles.Keys);
            // The first key's role is the starting candidate, and the strict comparisons below
            // keep the earlier role on ties.
            BaseRole role = roles[keys[0]];
            // For weak, A at 50/100 and B at 30/120 give 0.5 and 0.25, so B is picked; weak1 also
            // picks B, since 30 is below 50.
            if (type.Equals("weak"))
            {
                float per = role.GetCurHp() / role.GetMaxHp();
                foreach (var r in roles)
                {
                    float per2 = r.Value.GetCurHp() / r.Value.GetMaxHp();
                    if (per2 < per)
                    {
                        role = r.Value;
                        per = role.GetCurHp() / role.GetMaxHp();
                    }
                }
            }
            else if (type.Equals("strong"))
            {
                float per = role.GetCurHp() / role.GetMaxHp();
                foreach (var r in roles)
                {
                    float per2 = r.Value.GetCurHp() / r.Value.GetMaxHp();
                    if (per2 > per)
                    {
                        role = r.Value;
                        per = role.GetCurHp() / role.GetMaxHp();
                    }
                }
            }else if (type.Equals("weak1"))
            {
                float per = role.GetCurHp() ;
                foreach (var r in roles)
                {
                    float per2 = r.Value.GetCurHp();
                    if (per2 < per)
                    {
                        role = r.Value;
                        per = role.GetCurHp() ;
                    }
                }
            }
            else if (type.Equals("strong1"))
            {
                float per = role.GetCurHp() ;
                foreach (var r in roles)
                {
                    float per2 = r.Value.GetCurHp() ;
                    if (per2 > per)
                    {
                        role = r.Value;
                        per = role.GetCurHp() ;
                    }
                }
            }

            // The mana criteria form a separate chain; a given type can match only one of the two
            // chains.
            if (type.Equals("mana3"))
            {
                float per = role.GetCurMp() / role.GetMaxMp();
                foreach (var r in roles)
                {
                    float per2 = r.Value.GetCurMp() / r.Value.GetMaxMp();
                    if (per2 < per)
                    {
                        role = r.Value;
                        per = role.GetCurMp() / role.GetMaxMp();
                    }
                }
            }
            else if (type.Equals("mana2"))
            {
                float per = role.GetCurMp() / role.GetMaxMp();
                foreach (var r in roles)
                {
                    float per2 = r.Value.GetCurMp() / r.Value.GetMaxMp();
                    if (per2 > per)
                    {
                        role = r.Value;
                        per = role.GetCurMp() / role.GetMaxMp();
                    }
                }
            }
            else if (type.Equals("mana1"))
            {
                float per = role.GetCurMp();
                foreach (var r in roles)
                {
                    float per2 = r.Value.GetCurMp();
                    if (per2 < per)
                    {
                        role = r.Value;
                        per = role.GetCurMp();
                    }
                }
            }
            else if (type.Equals("mana"))
            {
                float per = role.GetCurMp() ;
                foreach (var r in roles)
                {
                    float per2 = r.Value.GetCurMp();
                    if (per2 > per)
                    {
                        role = r.Value;
                        per = role.GetCurMp();
                    }
                }
            }
            else if (type.Equals("random"))
            {
                // random draws uniformly from all entries.
                int index = Random.Range(0, roles.Count);
                role = roles[keys[index]];
            }else if (type.Equals("close"))
            {
                //最近
                int pos = Pos;
                // close walks this role's difang positions in order and returns the first pool
                // role standing on one; with no match or no position data it returns the first
                // entry.
                var p = SkillMgr.PosProperties[pos];
                if (p == null) return role;
                foreach (var d1 in p.difang)
                {
                    foreach (var value in roles)
                    {
                        if (value.Value.Pos == d1)
                        {
                            return value.Value;
                        }
                    }
                }
            }
            else if (type.Equals("far"))
            {
                //最远
                int pos = Pos;
                var p = SkillMgr.PosProperties[pos];
                if (p == null) return role;
                for (int i = roles.Count-1; i >=0 ; i--)
                {
                    var d1 = keys[i];
                    foreach (var value in roles)
                    {
                        if (value.Value.Pos == d1)
                        {
                            return value.Value;
                        }
                    }
                }
            }

            return role;
        }
        
        /// <summary>
        /// Copy of the pool without target, found by RoleIndex and removed under the key equal to
        /// that RoleIndex; an empty pool gives null.
        /// </summary>
        public Dictionary<int, BaseRole> GetTargetsNoTarget(Dictionary<int, BaseRole> rs,BaseRole target)
        {
            if (rs.Count == 0) return null;
            Dictionary<int,BaseRole> rol = new Dictionary<int, BaseRole>(rs);
           
            foreach (var r in rol)
            {
                if (r.Value.RoleIndex == target.RoleIndex)
                {
                        // Returning right after Remove keeps the loop from stepping on over the
                        // changed dictionary.
                        rol.Remove(target.RoleIndex);
                        return rol;
                }
            }

            return rol;
        }

        /// <summary>
        /// Like GetTargetByType but excluding r: a pool holding only r gives null; otherwise r is
        /// removed from a copy and the same criteria run on what is left.
        /// </summary>
        public BaseRole GetTargetByTypeNotMe(Dictionary<int, BaseRole> rs, string type,BaseRole r)
        {
            if (rs.Count == 0) return null;
            List<int> keys = new List<int>(rs.Keys);
            BaseRole rol = rs[keys[0]];

            // A single entry that is not r goes through the normal path and is returned.
            if (rs.Count == 1)
            {
                if (rol.RoleIndex == r.RoleIndex)
                {
                    return null;
                }
            }
            // r is found by RoleIndex and removed by its dictionary key.
            Dictionary<int,BaseRole> ro = new Dictionary<int, BaseRole>(rs);
            int index = -1;
            foreach (var re in keys)
            {
                if (ro[re].RoleIndex == r.RoleIndex)
                {
                    index = re;
                    break;
                }
            }
            if (index > -1)
            {
                ro.Remove(index);
            }

            // Keys are rebuilt after the removal, so the starting candidate and the random draw
            // refer to the reduced pool.
            keys = new List<int>(ro.Keys);
            rol = ro[keys[0]];
            
            if (type.Equals("weak"))
            {
                float per = rol.GetCurHp() / rol.GetMaxHp();
                foreach (var role in ro)
                {
                    float per2 = role.Value.GetCurHp() / role.Value.GetMaxHp();
                    if (per2 < per)
                    {
                        rol = role.Value;
                        per = rol.GetCurHp() / rol.GetMaxHp();
                    }
                }
            }
            else if (type.Equals("strong"))
            {
                float per = rol.GetCurHp() / rol.GetMaxHp();
                foreach (var role in ro)
                {
                    float per2 = role.Value.GetCurHp() / role.Value.GetMaxHp();
                    if (per2 > per)
                    {
                        rol = role.Value;
                        per = rol.GetCurHp() / rol.GetMaxHp();
                    }
                }
            }else if (type.Equals("weak1"))
            {
                float per = rol.GetCurHp() ;
                foreach (var role in ro)
                {
                    float per2 = role.Value.GetCurHp();
                    if (per2 < per)
                    {
                        rol = role.Value;
                        per = rol.GetCurHp() ;
                    }
                }
            }
            else if (type.Equals("strong1"))
            {
                float per = rol.GetCurHp() ;
                foreach (var role in ro)
                {
                    float per2 = role.Value.GetCurHp() ;
                    if (per2 > per)
                    {
                        rol = role.Value;
                        per = rol.GetCurHp() ;
                    }
                }
            }

            if (type.Equals("mana3"))
            {
                float per = rol.GetCurMp() / rol.GetMaxMp();
                foreach (var role in ro)
                {
                    float per2 = role.Value.GetCurMp() / role.Value.GetMaxMp();
                    if (per2 < per)
                    {
                        rol = role.Value;
                        per = rol.GetCurMp() / rol.GetMaxMp();
                    }
                }
            }
            else if (type.Equals("mana2"))
            {
                float per = rol.GetCurMp() / rol.GetMaxMp();
                foreach (var role in ro)
                {
                    float per2 = role.Value.GetCurMp() / role.Value.GetMaxMp();
                    if (per2 > per)
                    {
                        rol = role.Value;
                        per = rol.GetCurMp() / rol.GetMaxMp();
                    }
                }
            }
            else if (type.Equals("mana1"))
            {
                float per = rol.GetCurMp();
                foreach (var role in ro)
                {
                    float per2 = role.Value.GetCurMp();
                    if (per2 < per)
                    {
                        rol = role.Value;
                        per = rol.GetCurMp();
                    }
                }
            }
            else if (type.Equals("mana"))
            {
                float per = rol.GetCurMp() ;
                foreach (var role in ro)
                {
                    float per2 = role.Value.GetCurMp();
                    if (per2 > per)
                    {
                        rol = role.Value;
                        per = rol.GetCurMp() ;
                    }
                }
            }
            else if (type.Equals("random"))
            {
                int index1 = Random.Range(0, ro.Count);
               rol = ro[keys[index1]];
            }else if (type.Equals("close"))
            {
                //最近
                int pos = Pos;
                var p = SkillMgr.PosProperties[pos];
                if (p == null) return rol;
                foreach (var d1 in p.difang)
                {
                    foreach (var role in ro)
                    {
                        if (role.Value.Pos == d1)
                        {
                            return role.Value;
                        }
                    }
                }
            }
            else if (type.Equals("far"))
            {
                //最远
                int pos = Pos;
                var p = SkillMgr.PosProperties[pos];
                if (p == null) return rol;
                for (int i = ro.Count-1; i >=0; i--)
                {
                    var d1 = keys[i];
                    foreach (var role in ro)
                    {
                        if (role.Value.Pos == d1)
                        {
                            return role.Value;
                        }
                    }
                }
            }

            return rol;
        }

        /// <summary>
        /// Returns true when the named cost cannot be paid, in which case nothing is deducted; when
        /// it can, it is paid and false is returned. A missing cost config also returns false with
        /// nothing paid.
        /// </summary>
        public bool Cost_Skill(string cost)
        {
            CostData costData = JsonDataMgr.GetCostDataByName(cost);
            if (costData == null)
            {
                return false;
            }

            bool cannotCost = CannotCost(costData);
            if (!cannotCost)
            {
                this.Cost(costData);
            }

            return cannotCost;
        }
        /// <summary>
        /// Deducts each positive cost part in turn. Each part re-checks its own amount and returns
        /// if short, so parts already deducted stay paid and the later ones are skipped.
        /// </summary>
        public void Cost(CostData cost)
        {
            if (cost.Hp_cur > 0)
            {
                float curHp = GetCurHp();
                // Hp_cur is spent from current hp only; the maximum is unchanged.
                if(curHp< cost.Hp_cur)return;
                SetCurHp(curHp - cost.Hp_cur);
            }
            if (cost.Mana_cur > 0)
            {
              
                // Mana cost after reductions: 40 minus flat reductions of 5 gives 35, and a 0.8
                // multiplier gives 28, floored at 0.
                float rCost = cost.Mana_cur;
                rCost -= SkillControl.SpecialControl.GetMpReduce();
                rCost -= RoleEquip.SpecialControl.GetMpReduce();
                
                rCost *= SkillControl.SpecialControl.GetMpReducePer();
                rCost *= RoleEquip.SpecialControl.GetMpReducePer();
                if (rCost < 0) rCost = 0;
             
                float curMp = GetCurMp();
                if(curMp< rCost)return;
                SetCurMp(curMp - rCost);
            }
            
            if (cost.Hp > 0)
            {
                float curMaxHp = GetMaxHp();
                float curHp = GetCurHp();
                if(curMaxHp< cost.Hp || curHp < cost.Hp)return;
                // Hp and Mana parts are permanent: the amount goes into Xiaohao, which lowers the
                // maximum in GetMaxHp or GetMaxMp, and the current value drops as well.
                Xiaohao.AddHp(cost.Hp);
                SetCurHp(curHp - cost.Hp);
            }
            if (cost.Mana > 0)
            {
                float curMaxMp = GetMaxMp();
                float curMp = GetCurMp();
                if(curMaxMp< cost.Mana || curMp < cost.Mana)return;
                Xiaohao.AddMana(cost.Mana);
                SetCurMp(curMp - cost.Mana);
            }

            if (cost.Strength > 0)
            {
                float v = GetStrength();
                if (v < cost.Strength) return;
                // Attribute costs only add to Xiaohao, which the attribute getters subtract; no
                // current value changes.
                Xiaohao.AddStrength(cost.Strength);
            }
            if (cost.Agility > 0)
            {
                float v = GetAgility();
                if (v < cost.Agility) return;
                Xiaohao.AddAgility(cost.Agility);
            }
            if (cost.Intellect > 0)
            {
                float v = GetIntellect();
                if (v < cost.Intellect) return;
                Xiaohao.AddIntellect(cost.Intellect);
            }
            if (cost.Lucky > 0)
            {
                float v = GetLucky();
                if (v < cost.Lucky) return;
                Xiaohao.AddLucky(cost.Lucky);
            }
        }
        /// <summary>
        /// Checks every positive cost part against current values without deducting anything; any
        /// shortfall makes the result true.
        /// </summary>
        public bool CannotCost(CostData cost)
        {
            bool isError = false;
            if (cost.Hp_cur > 0 && GetCurHp() < cost.Hp_cur)
            {
                isError = true;
            }
            // Mana_cur is compared here before the reductions that Cost applies.
            if (cost.Mana_cur > 0 && GetCurMp() < cost.Mana_cur)
            {
                isError = true;
            }
            
            if (cost.Hp > 0)
            {
                float curMaxHp = GetMaxHp(); 
                if(GetCurHp()< cost.Hp || curMaxHp < cost.Hp)isError = true;
            }
            if (cost.Mana > 0)
            {
                float curMaxMp = GetMaxMp();
                if(GetCurMp()< cost.Mana || curMaxMp < cost.Mana)isError = true;
            }
            
            if (cost.Strength > 0)
            {
               if(GetStrength() < cost.Strength)isError = true;
            }
            if (cost.Agility > 0)
            {
                if(GetAgility() < cost.Agility)isError = true;
            }
            if (cost.Intellect > 0)
            {
                if(GetIntellect() < cost.Intellect)isError = true;
            }
            if (cost.Lucky > 0)
            {
                if(GetLucky() < cost.Lucky)isError = true;
            }

            return isError;
        }

        /// <summary>
        /// The event methods from here on each forward one event to the skill list first and to
        /// equipment second, so skill reactions run before equipment ones. OnCastAtting and
        /// OnCastAtt fire on the attacker before and after each target's hit; ByCastAtting and
        /// ByCastAtt are their counterparts on the target.
        /// </summary>
        public void OnCastAtting(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnCastAtting(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnCastAtting(role,target,damageEx);
        }
        public void OnCastAtt(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnCastAtt(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnCastAtt(role,target,damageEx);
        }

        public void ByCastAtting(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.ByCastAtting(SkillControl.Skills,role,target,damageEx);
            RoleEquip.ByCastAtting(role,target,damageEx);
        }
        public void ByCastAtt(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.ByCastAtt(SkillControl.Skills,role,target,damageEx);
            RoleEquip.ByCastAtt(role,target,damageEx);
        }

        /// <summary>
        /// Damaging and Damage fire on the attacker before and after the damage number; Hitting and
        /// Hit are their counterparts on the defender.
        /// </summary>
        public void OnCastDamaging(string damageType,BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnCastDamaging(SkillControl.Skills,damageType,role,target,damageEx);
            RoleEquip.OnCastDamaging(damageType,role,target,damageEx);
        }
        public void OnCastDamage(string damageType,BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnCastDamage(SkillControl.Skills,damageType,role,target,damageEx);
            RoleEquip.OnCastDamage(damageType,role,target,damageEx);
        }

        public void OnCastHitting(string damageType,BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnCastHitting(SkillControl.Skills,damageType,role,target,damageEx);
            RoleEquip.OnCastHitting(damageType,role,target,damageEx);
        }
        public void OnCastHit(string damageType,BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnCastHit(SkillControl.Skills,damageType,role,target,damageEx);
            RoleEquip.OnCastHit(damageType,role,target,damageEx);
        }

        /// <summary>
        /// Start and end events, forwarded the same way.
        /// </summary>
        public void OnStart(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnStart(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnStart(role,target,damageEx);
        }
        public void OnEnd(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnEnd(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnEnd(role,target,damageEx);
        }

        /// <summary>
        /// Round events: OnRound1 comes from Action and OnRound2 from ActionEnd.
        /// </summary>
        public void OnRound1(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnRound1(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnRound1(role,target,damageEx);
        }
        public void OnRound2(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnRound2(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnRound2(role,target,damageEx);
        }

        /// <summary>
        /// OnKill1 reaches the killer and OnKill2 every other friend of the dead role, both from
        /// OnDead.
        /// </summary>
        public void OnKill1(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnKill1(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnKill1(role,target,damageEx);
        }
        public void OnKill2(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnKill2(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnKill2(role,target,damageEx);
        }

        /// <summary>
        /// Fired from OnDead after the kill events, with the killer as target.
        /// </summary>
        public void OnSkillDead( BaseRole target,float damageEx)
        {
            SkillControl.OnSkillDead(SkillControl.Skills,target,damageEx);
            RoleEquip.OnSkillDead(target,damageEx);
        }
        /// <summary>
        /// Fired at the end of Recovery, after hp and mana are restored.
        /// </summary>
        public void OnRebirth(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnRebirth(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnRebirth(role,target,damageEx);
        }

        /// <summary>
        /// OnHp1 fires from AddHpNoTip whenever hp is below half, and OnHp2 when it reaches 0,
        /// before death is decided.
        /// </summary>
        public void OnHp1(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnHp1(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnHp1(role,target,damageEx);
        }
        public void OnHp2(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnHp2(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnHp2(role,target,damageEx);
        }

        /// <summary>
        /// Skill cast events from OnSkillEx: OnJineng3 before and OnJineng1 after on the caster,
        /// OnJineng4 before and OnJineng2 after on each enemy.
        /// </summary>
        public void OnJineng1(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnJineng1(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnJineng1(role,target,damageEx);
        }

        public void OnJineng2(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnJineng2(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnJineng2(role,target,damageEx);
        }

        public void OnJineng3(BaseRole role,BaseRole target,float damageEx)
        {
            
            SkillControl.OnJineng3(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnJineng3(role,target,damageEx);
        }

        public void OnJineng4(BaseRole role,BaseRole target,float damageEx)
        {
            SkillControl.OnJineng4(SkillControl.Skills,role,target,damageEx);
            RoleEquip.OnJineng4(role,target,damageEx);
        }
        
        /// <summary>
        /// Scales a trigger chance by luck at 1% per point: against an enemy by the luck
        /// difference, otherwise by own luck. Chance 0.2 with own luck 30 against enemy luck 10
        /// gives 0.2 * 1.2 = 0.24.
        /// </summary>
        public float GetChufaGailv(BaseRole role, float gailv)
        {
            float LuckySelf = GetLucky();
            if (role != null)
            {
                LuckySelf = GetLucky() - role.GetLucky();

                // Allies, this role included, use own luck without subtraction.
                if (!IsEnemy(role))
                {
                    LuckySelf = GetLucky();
                }
            }
            // A luck value of -100 or less makes the chance zero or negative.
            gailv = gailv * (1 + LuckySelf * 0.01f);
            return gailv;
        }
        
        /// <summary>
        /// 是否闪避。闪避率
        /// </summary>
        /// <returns></returns>
        public bool IsMiss()
        {
            // Dodge roll: the float Random.Range can return 1, and with <= a dodge of 1 always
            // misses while 0.25 misses about a quarter of the time.
            return Random.Range(0f,1f) <= GetCurDodge();
        }

        /// <summary>
        /// 是否暴击。暴击率
        /// </summary>
        /// <returns></returns>
        public bool IsCrit()
        {
            // Physical crit roll on this role's own rate; Damage_Physical calls it on the
            // attacker.
            return Random.Range(0f,1f) <= GetCrit_rate();
        }
        /// <summary>
        /// 是否暴击。暴击率
        /// </summary>
        /// <returns></returns>
        public bool IsCrit2()
        {
            // Magic crit roll on the second crit rate, used by Damage_Magic.
            return Random.Range(0f,1f) <= GetCrit_rate2();
        }

        /// <summary>
        /// Heals by life steal times dealt damage, with life steal capped at 1, and returns whether
        /// healing happened. Amounts of 1 or less are dropped: 0.1 of 8 damage gives nothing, 0.1
        /// of 50 gives 5.
        /// </summary>
        public bool Xixue(float value)
        {
            float ls = GetLife_steal();
            if (ls > 1)
            {
                ls = 1;
            }
            float stolen = ls * value;
            if (stolen > 1)
            {
                AddHp(stolen);
                return true;
            }

            return false;
        }
    }
}
