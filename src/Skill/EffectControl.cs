/*
 * Applies skill effects to a caster (`Role`) and a target, picked by the effect's type string.
 * Most types act at once: summoning or cloning units, dealing damage, moving mana, adding shields,
 * buffs and stats, swapping a skill slot, or killing the caster. Some types are only stored in
 * `Effects` so that a later `UseEffect` call can take them out once. Stat-modifier types add to
 * the multiplier and flat-bonus fields, or to the current round data when the caster is the
 * player. `PreSkill` stores the arguments of an earlier cast so the `duochongshifa` effect can
 * cast it again. After each effect the fight UI is refreshed when a fight scene exists.
 */
using DropHp;
using Entity;
using Game;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Skill
{
    /// <summary>
    /// Stores every argument of one `OnSkillEx` call so the same cast can be made again later, with
    /// the same target, position and damage bonus each time.
    /// </summary>
    public class PreSkill
    {
        private Role.BaseRole _role;
        private Skill.Skills.BaseSkill _skill;
        private Data.SkillData _mode;
        private Role.BaseRole _target;
        private int _pos;
        private float _damageEx;
        private bool _isHeroPos;
        /// <summary>
        /// The owning role is the last parameter here, but `_role` is the object that receives
        /// `OnSkillEx` when `OnCast` runs.
        /// </summary>
        public PreSkill(Skill.Skills.BaseSkill skill, Data.SkillData mode, Role.BaseRole target, int pos, float damageEx, bool isHeroPos, Role.BaseRole role)
        {
            this._skill = skill;
            this._mode = mode;
            this._target = target;
            this._pos = pos;
            this._damageEx = damageEx;
            this._isHeroPos = isHeroPos;
            this._role = role;
        }
        /// <summary>
        /// Each call casts the stored skill again through the role's `OnSkillEx`. Calling it
        /// several times casts it several times.
        /// </summary>
        public void OnCast()
        {
            this._role.OnSkillEx(this._skill, this._mode, this._target, this._pos, this._damageEx, this._isHeroPos);
        }
    }
    /// <summary>
    /// One instance belongs to one role. The stat fields and stored effects below only change
    /// through `OnEffect` and `UseEffect`, or through another role's `OnQiequ`.
    /// </summary>
    public class EffectControl
    {
        public Role.BaseRole Role;
        public List<Data.EffectData> Effects;
        public Skill.Skills.BaseSkill tempSkill;
        /// <summary>
        /// A running total. The "jianren" effect adds damageEx × value to it, and "maxhpdown"
        /// subtracts its value from it.
        /// </summary>
        public float jianren;
        /// <summary>
        /// The four multipliers start at 1.0, and effects add fractions to them. For example,
        /// adding 0.2 to `StrengthPer` makes it 1.2.
        /// </summary>
        public float StrengthPer = 1.0f;
        public float AgilityPer = 1.0f;
        public float IntellectPer = 1.0f;
        public float LuckPer = 1.0f;
        /// <summary>
        /// The four flat stat bonuses start at 0. "shuxing2" adds to them, "shuxing4" adds to them
        /// for non-player roles, and `OnQiequ` moves amounts between two roles' copies.
        /// </summary>
        public float Strength;
        public float Agility;
        public float Intellect;
        public float Luck;
        /// <summary>
        /// Read by the "duochongshifa" effect. While it is null, that effect does nothing.
        /// </summary>
        public PreSkill PreSkill;
        public EffectControl(Role.BaseRole role)
        {
            this.Role = role;
            Effects = new List<Data.EffectData>();
            tempSkill = null;
        }
        /// <summary>
        /// Takes out and returns the first stored effect whose Type equals `type`, so the effect
        /// can be used only once. If the same effect was stored twice, one call removes only one
        /// copy. Returns null when nothing matches.
        /// </summary>
        public Data.EffectData UseEffect(string type)
        {
            if (Effects.Count == 0)
            {
                return null;
            }
            // Removing inside the loop is fine here because the method returns at once after the
            // removal.
            for (int i = 0; i < Effects.Count; i++)
            {
                Data.EffectData effect = Effects[i];
                if (effect.Type.Equals(type))
                {
                    Effects.Remove(effect);
                    return effect;
                }
            }
            return null;
        }
        /// <summary>
        /// Parameters are read from `effect.Float` and `effect.String` by the keys "1" to "4". A
        /// missing key throws `KeyNotFoundException`. An unknown type does nothing but still
        /// refreshes the UI at the end.
        /// </summary>
        public void OnEffect(Skill.Skills.BaseSkill skill, Data.EffectData effect, Role.BaseRole target, int pos, float damageEx)
        {
            switch (effect.Type)
            {
                case "jingxiang":
                    {
                        // Clones the caster next to the target (see `OnJinXian`). Float "1" is the
                        // number of clones and String "1" is a buff for each clone.
                        OnJinXian(target, effect.Float["1"], effect.String["1"], pos);
                        break;
                    }
                case "zhaohuan":
                    {
                        OnZhaHan(target, effect.Float, effect.String, pos);
                        break;
                    }
                case "fenlie":
                    {
                        Onfenlie(target, effect.Float, effect.String, pos);
                        break;
                    }
                case "jinghua":
                    {
                        // "jinghua" clears the caster's own buffs, but "jinghua2" clears the
                        // target's debuffs.
                        Role.BuffControl.ClearBuff();
                        break;
                    }
                case "jinghua2":
                    {
                        target.BuffControl.ClearDeBuff();
                        break;
                    }
                case "shaomo":
                    {
                        OnShaoMo(target, effect.Float["1"], effect.String["1"]);
                        break;
                    }
                case "chouxue":
                    {
                        OnChouXue(target, effect.String["1"]);
                        break;
                    }
                case "choumo":
                    {
                        OnChouMo(target, effect.Float);
                        break;
                    }
                case "touzhi":
                    {
                        Ontouzhi(target, effect.String["1"]);
                        break;
                    }
                case "buzhuo":
                    {
                        Onbuzhuo(target);
                        break;
                    }
                case "shifang":
                    {
                        Onshifang(target, (int)effect.Float["1"], pos);
                        break;
                    }
                case "bianshen":
                    {
                        Onbianshen(target, skill, effect.Type, effect.String);
                        break;
                    }
                case "bianshen2":
                    {
                        Onbianshen2(target, skill, effect.Type, effect.String);
                        break;
                    }
                case "hudun":
                    {
                        Onhudun(target, effect.Float["1"]);
                        break;
                    }
                case "hudun2":
                    {
                        Onhudun2(target, effect.Float["1"]);
                        break;
                    }
                case "pugong":
                    {
                        Onpugong(target, effect.Float["1"]);
                        break;
                    }
                case "mana":
                    {
                        Onmana(target, effect.Float["1"]);
                        break;
                    }
                case "mana2":
                    {
                        Onmana2(target, effect.Float["1"]);
                        break;
                    }
                case "chaofeng":
                    {
                        Onchaofeng(target);
                        break;
                    }
                case "xianji":
                    {
                        // Adds the trap buff to the target and then kills the caster, with
                        // damageEx fixed at 0.
                        Onxianji(target, effect.String["1"], 0);
                        break;
                    }
                case "xuli":
                    {
                        Role.BuffControl.AddBuff(effect.String["1"], Role, null);
                        break;
                    }
                case "juedou":
                    {
                        OnJuedou(target, effect.String);
                        break;
                    }
                case "lengque":
                    {
                        Onlengque(target, skill);
                        break;
                    }
                case "dianjin":
                    {
                        Ondianjin(target, effect.Float["1"], 0);
                        break;
                    }
                case "none":
                    {
                        // Same as "dianjin" with value 0. No gold is awarded, so the only result
                        // is the caster's `OnDead` call.
                        Ondianjin(target, 0, 0);
                        break;
                    }
                case "dianjin2":
                    {
                        Ondianjin2(target, effect.String["1"]);
                        break;
                    }
                case "jianren":
                    {
                        OnJianren(target, effect.Float["1"], damageEx);
                        break;
                    }
                case "fuhuo":
                    {
                        Onfuhuo(target, effect.Float);
                        break;
                    }
                case "zheshe":
                    {
                        // Types that only call `Effects.Add` do nothing now. They wait in the list
                        // until some caller asks for them by type through `UseEffect`.
                        Effects.Add(effect);
                        break;
                    }
                case "xixue":
                    {
                        OnXixue(target, effect.String["1"], damageEx);
                        break;
                    }
                case "shanbi":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "baoji1":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "baoji2":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "baoji3":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "jiebei":
                    {
                        Onjiebei(target, effect.Float["1"], pos);
                        break;
                    }
                case "gangyi":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "maxhpdown":
                    {
                        // Uses the same `jianren` total that the "jianren" case increases.
                        this.jianren -= effect.Float["1"];
                        break;
                    }
                case "shuxing1":
                    {
                        this.StrengthPer += effect.Float["1"];
                        this.AgilityPer += effect.Float["2"];
                        this.IntellectPer += effect.Float["3"];
                        this.LuckPer += effect.Float["4"];
                        break;
                    }
                case "shuxing2":
                    {
                        this.Strength += effect.Float["1"];
                        this.Agility += effect.Float["2"];
                        this.Intellect += effect.Float["3"];
                        this.Luck += effect.Float["4"];
                        break;
                    }
                case "shuxing3":
                    {
                        // For the player, the bonus goes to `CurGameRoundData` rather than to this
                        // control's fields. Any other role gets it in the fields below.
                        if (Role is Role.Player)
                        {
                            Data.CurGameRoundData data = Data.FileMgr.GameData.CurGameRoundData;
                            data.StrengthPer += effect.Float["1"];
                            data.AgilityPer += effect.Float["2"];
                            data.IntellectPer += effect.Float["3"];
                            data.LuckPer += effect.Float["4"];
                        }
                        else
                        {
                            this.StrengthPer += effect.Float["1"];
                            this.AgilityPer += effect.Float["2"];
                            this.IntellectPer += effect.Float["3"];
                            this.LuckPer += effect.Float["4"];
                        }
                        break;
                    }
                case "shuxing4":
                    {
                        if (Role is Role.Player)
                        {
                            Data.CurGameRoundData data = Data.FileMgr.GameData.CurGameRoundData;
                            data.Strength += effect.Float["1"];
                            data.Agility += effect.Float["2"];
                            data.Intellect += effect.Float["3"];
                            data.Luck += effect.Float["4"];
                        }
                        else
                        {
                            this.Strength += effect.Float["1"];
                            this.Agility += effect.Float["2"];
                            this.Intellect += effect.Float["3"];
                            this.Luck += effect.Float["4"];
                        }
                        break;
                    }
                case "buff1":
                    {
                        // These four set buff or debuff durations on the caster's own
                        // `BuffControl`, not the target's.
                        Role.BuffControl.SetBuffTimePer(effect.Float["1"]);
                        break;
                    }
                case "buff2":
                    {
                        Role.BuffControl.SetBuffTime(effect.Float["1"]);
                        break;
                    }
                case "debuff1":
                    {
                        Role.BuffControl.SetDeBuffTimePer(effect.Float["1"]);
                        break;
                    }
                case "debuff2":
                    {
                        Role.BuffControl.SetDeBuffTime(effect.Float["1"]);
                        break;
                    }
                case "fanji":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "wushangup":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "lengque1":
                    {
                        Onlengque2(target, effect.Float["1"]);
                        break;
                    }
                case "qiequ":
                    {
                        OnQiequ(target, effect.Float);
                        break;
                    }
                case "pojia1":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "pojia2":
                    {
                        Effects.Add(effect);
                        break;
                    }
                case "kill":
                    {
                        Onkill(target);
                        break;
                    }
                case "randomskil1":
                    {
                        OnRandomSkill(effect.String["1"], effect.Float["1"]);
                        break;
                    }
                case "yaozhu":
                    {
                        Onyaozhu(target, effect.String);
                        break;
                    }
                case "bianyang":
                    {
                        Onbianyang(target, skill, effect.Type, effect.String);
                        break;
                    }
                case "duochongshifa":
                    {
                        // Float "1" is cut to an int, so 2.7 gives two extra casts. With no stored
                        // `PreSkill`, nothing happens.
                        if (this.PreSkill != null)
                        {
                            int count = (int)effect.Float["1"];
                            for (int i = 0; i < count; i++)
                            {
                                this.PreSkill.OnCast();
                            }
                        }
                        break;
                    }
            }
            // The UI refresh runs after every effect, including effects that were only stored, and
            // including each nested call from `Onjiebei`.
            if (Scene.FightScene.GetMe())
            {
                Scene.FightScene.GetMe().UpdateUi();
                Scene.FightScene.GetMe().UpdateRoleDesHero();
                Scene.FightScene.GetMe().UpdateRoleDesEnemy();
            }
        }
        /// <summary>
        /// Moves Float "1" strength, "2" agility and "3" intellect from the caster to the target,
        /// at most the caster's current value of each. With `GetStrength` at 10: a request for 4
        /// moves 4, and a request for 15 moves 10. Only the flat bonus fields change, so the
        /// caster's flat bonus can drop below zero. Luck is not moved.
        /// </summary>
        private void OnQiequ(Role.BaseRole target, Dictionary<string, float> floats)
        {
            float num = floats["1"];
            if (this.Role.GetStrength() - num >= 0)
            {
                this.Role.SkillControl.EffectControl.Strength -= num;
                target.SkillControl.EffectControl.Strength += num;
            }
            else
            {
                num = this.Role.GetStrength();
                this.Role.SkillControl.EffectControl.Strength -= num;
                target.SkillControl.EffectControl.Strength += num;
            }
            num = floats["2"];
            if (this.Role.GetAgility() - num >= 0)
            {
                this.Role.SkillControl.EffectControl.Agility -= num;
                target.SkillControl.EffectControl.Agility += num;
            }
            else
            {
                num = this.Role.GetAgility();
                this.Role.SkillControl.EffectControl.Agility -= num;
                target.SkillControl.EffectControl.Agility += num;
            }
            num = floats["3"];
            if (this.Role.GetIntellect() - num >= 0)
            {
                this.Role.SkillControl.EffectControl.Intellect -= num;
                target.SkillControl.EffectControl.Intellect += num;
            }
            else
            {
                num = this.Role.GetIntellect();
                this.Role.SkillControl.EffectControl.Intellect -= num;
                target.SkillControl.EffectControl.Intellect += num;
            }
        }
        /// <summary>
        /// Draws `v` cards (cut to an int) with `DropMgr.GetCardList` and puts them in skill slots
        /// 0 to num-1, replacing what was there. This needs the returned list and `control.Skills`
        /// to have at least num entries.
        /// </summary>
        private void OnRandomSkill(string str, float v)
        {
            if (this.Role.SkillControl == null)
            {
                return;
            }
            int num = (int)v;
            SkillControl control = this.Role.SkillControl;
            List<Data.SkillData> list = Game.DropMgr.GetCardList(str, num, false);
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < num; i++)
            {
                Skill.Skills.BaseSkill skill = Skill.Skills.BaseSkill.Create(control, list[i]);
                control.Skills[i] = skill;
            }
            if (Scene.FightScene.GetMe())
            {
                Scene.FightScene.GetMe().UpdateRoleIconHero();
                Scene.FightScene.GetMe().UpdateRoleIconEnemy();
            }
        }
        /// <summary>
        /// Adds a share of the incoming damage to `jianren`. With ex 200 and value 0.1, `jianren`
        /// grows by 20.
        /// </summary>
        private void OnJianren(Role.BaseRole target, float value, float ex)
        {
            float num = ex * value;
            this.jianren += num;
        }
        /// <summary>
        /// Buffs both sides: the caster gets String "1" with the target as source, and the target
        /// gets String "2" with the caster as source.
        /// </summary>
        private void OnJuedou(Role.BaseRole target, Dictionary<string, string> str)
        {
            this.Role.BuffControl.AddBuff(str["1"], target, null);
            target.BuffControl.AddBuff(str["2"], this.Role, null);
        }
        /// <summary>
        /// Works out damage from the damage entry named `str`, passing `ex` as the extra value. It
        /// deals that damage to the target, then calls `AddHpOnTip` on the target with the same
        /// amount.
        /// </summary>
        private void OnXixue(Role.BaseRole target, string str, float ex)
        {
            float hurt = this.GetDamage(target, str, ex);
            this.Role.DealDamage(target, hurt, false);
            target.AddHpOnTip(hurt, null);
        }
        /// <summary>
        /// Clears the caster's buffs of this effect's type, then adds String "3" to the caster with
        /// the target as source, and refreshes both sides' icons.
        /// </summary>
        private void Onbianyang(Role.BaseRole target, Skill.Skills.BaseSkill skill, string type, Dictionary<string, string> str)
        {
            this.Role.BuffControl.ClearBuffByType(type);
            this.Role.BuffControl.AddBuff(str["3"], target, null);
            if (Scene.FightScene.GetMe())
            {
                Scene.FightScene.GetMe().UpdateRoleIconHero();
                Scene.FightScene.GetMe().UpdateRoleIconEnemy();
            }
        }
        private void Onyaozhu(Role.BaseRole target, Dictionary<string, string> strs)
        {
            target.BuffControl.AddBuff(strs["1"], this.Role, null);
            this.Role.BuffControl.AddBuff(strs["2"], target, null);
        }
        /// <summary>
        /// The damage equals the caster's current HP plus shield. For example, 80 HP and a 20
        /// shield give 100. The number is shown on the caster's own drop-HP UI and then dealt to
        /// the target.
        /// </summary>
        private void Onkill(Role.BaseRole target)
        {
            float damage = this.Role.GetCurHp() + this.Role.GetCurSheild();
            DropHpMgr.DropHp(this.Role.RoleUi.dropHp, damage, DropHpType.drop);
            this.Role.DealDamage(target, damage, false);
        }
        /// <summary>
        /// Collects summon effects from the target's skills, then applies up to `value` of them at
        /// random, each at most once.
        /// </summary>
        private void Onjiebei(Role.BaseRole target, float value, int pos)
        {
            List<Data.EffectData> effects = new List<Data.EffectData>();
            foreach (Skill.Skills.BaseSkill skill in target.SkillControl.Skills)
            {
                // A skill counts if its first effect is "zhaohuan" or its second effect is
                // "shifang". The second effect is checked only when the first effect's data was
                // found.
                if (skill != null)
                {
                    Data.EffectData effectData = Data.JsonDataMgr.GetEffectDataByName(skill.SkillData.Xiaoguo1.Effect);
                    if (effectData != null)
                    {
                        switch (effectData.Type)
                        {
                            case "zhaohuan":
                                {
                                    effects.Add(effectData);
                                    break;
                                }
                        }
                        effectData = Data.JsonDataMgr.GetEffectDataByName(skill.SkillData.Xiaoguo2.Effect);
                        if (effectData != null)
                        {
                            switch (effectData.Type)
                            {
                                case "shifang":
                                    {
                                        effects.Add(effectData);
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            // With value 2 and three candidates, two different effects run. If there are fewer
            // candidates than `value`, the loop ends when the list is empty. Each one runs through
            // `OnEffect` with a null skill and damageEx 0.
            for (int i = 0; i < value; i++)
            {
                if (effects.Count == 0)
                {
                    return;
                }
                int r = UnityEngine.Random.Range(0, effects.Count);
                Data.EffectData effect = effects[r];
                OnEffect(null, effect, target, pos, 0);
                effects.Remove(effect);
            }
        }
        private void Onfuhuo(Role.BaseRole target, Dictionary<string, float> floats)
        {
            target.Recovery(floats);
        }
        /// <summary>
        /// Only a player target loses gold. For any other target this method does nothing.
        /// </summary>
        private void Ondianjin2(Role.BaseRole target, string value)
        {
            if (target is Role.Player)
            {
                // Takes half the player's gold as a negative amount. With 300 held, gold is -150,
                // and 150 then feeds the damage formula.
                float gold = -(Data.FileMgr.GetGold() / 2.0f);
                Data.FileMgr.AddGold(ref gold);
                float damage = this.GetDamage(target, value, -gold);
                this.Role.DealDamage(target, damage, false);
                // The label shows the negative gold amount, on the target's drop-HP UI.
                DropHpMgr.GetSkillNameUi(target.RoleUi.dropHp, gold + "金币");
            }
        }
        /// <summary>
        /// When the target is the player and value &gt; 0, the player gets price × (1 + value)
        /// gold. For example, price 50 and value 0.2 give 60. In every case the caster then dies
        /// through `OnDead`.
        /// </summary>
        private void Ondianjin(Role.BaseRole target, float value, float damageEx)
        {
            if (target is Role.Player && value > 0)
            {
                float gold = (this.Role.Config.price * (1 + value));
                Data.FileMgr.AddGold(ref gold);
                DropHpMgr.GetSkillNameUi(this.Role.RoleUi.dropHp, "+" + gold + "金币");
            }
            this.Role.OnDead(target, value, damageEx);
        }
        private void Onlengque(Role.BaseRole target, Skill.Skills.BaseSkill skill)
        {
            target.SkillControl.ResetTimers(skill);
        }
        private void Onlengque2(Role.BaseRole target, float v)
        {
            target.SkillControl.SetTimers2(v);
        }
        private void Onxianji(Role.BaseRole target, string value, float damageEx)
        {
            target.BuffControl.AddBuff(value, this.Role, null);
            this.Role.OnDead(target, 0, damageEx);
        }
        /// <summary>
        /// Each enemy of the target attacks the caster through `OnAttackEx`, and that enemy's
        /// action and round display are reset to 0.
        /// </summary>
        private void Onchaofeng(Role.BaseRole target)
        {
            foreach (KeyValuePair<int, Role.BaseRole> role in target.GetEnemys())
            {
                role.Value.OnAttackEx(this.Role);
                role.Value.RoleUi.SetAction(0);
                role.Value.RoleUi.Update_round(0);
            }
        }
        private void Onmana(Role.BaseRole target, float value)
        {
            target.AddMp(value);
        }
        /// <summary>
        /// Restores a fraction of the target's maximum MP. For example, 0.25 of 200 is 50.
        /// </summary>
        private void Onmana2(Role.BaseRole target, float value)
        {
            target.AddMp(target.GetMaxMp() * value);
        }
        private void Onhudun(Role.BaseRole target, float value)
        {
            target.SetCurSheild(target.GetCurSheild() + value);
        }
        /// <summary>
        /// Adds shield in proportion to the target's missing HP. With max 1000, current 600 and
        /// value 0.5, the shield grows by 200.
        /// </summary>
        private void Onhudun2(Role.BaseRole target, float value)
        {
            float hp = target.GetMaxHp() - target.GetCurHp();
            target.SetCurSheild(target.GetCurSheild() + (value * hp));
        }
        /// <summary>
        /// The loop compares an int with a float, so a value of 2.5 runs three basic attacks (i =
        /// 0, 1 and 2).
        /// </summary>
        private void Onpugong(Role.BaseRole target, float value)
        {
            for (int i = 0; i < value; i++)
            {
                this.Role.RoleEquip.OnAttack(null);
            }
        }
        /// <summary>
        /// Swaps the target's skill in the source skill's card slot for the skill named by String
        /// "2". The original skill is kept in `tempSkill`, and String "3" is added as a buff that
        /// carries the new skill.
        /// </summary>
        private void Onbianshen(Role.BaseRole target, Skill.Skills.BaseSkill skill, string type, Dictionary<string, string> str)
        {
            if (skill == null)
            {
                return;
            }
            SkillControl control = target?.SkillControl;
            if (control == null)
            {
                return;
            }
            // Buffs of this type are cleared before the `tempSkill` check, so this clearing also
            // happens when the target already holds a swapped skill.
            target.BuffControl.ClearBuffByType(type);
            // While `tempSkill` is set, no second swap is made.
            if (control.EffectControl.tempSkill != null)
            {
                return;
            }
            // Swaps only if the slot still holds a skill with the same Index. If `Skills` or the
            // slot is null, the compared value is null and the method returns.
            if (control.Skills?[skill.CardIndex]?.Index != skill.Index)
            {
                return;
            }
            Data.SkillData data = Data.JsonDataMgr.GetSkillDataByName(str["2"]);
            if (data == null)
            {
                return;
            }
            Skill.Skills.BaseSkill newSkill = Skill.Skills.BaseSkill.Create(control, data);
            newSkill.CardIndex = skill.CardIndex;
            control.EffectControl.tempSkill = skill;
            control.Skills[newSkill.CardIndex] = newSkill;
            // The special is added with the original skill as its source, not the new one.
            if (!data.Xiaoguo1.Special.Equals("none"))
            {
                control.SpecialControl.AddSpecial(data.Xiaoguo1.Special, skill)?.ShowSpecial();
            }
            newSkill.SetTimer();
            newSkill.ResetTimer();
            target.BuffControl.AddBuff(str["3"], this.Role, newSkill);
            if (Scene.FightScene.GetMe())
            {
                Scene.FightScene.GetMe().UpdateRoleIconHero();
                Scene.FightScene.GetMe().UpdateRoleIconEnemy();
            }
        }
        /// <summary>
        /// Revives the target using the Float values of effect String "1". It then runs the skill
        /// swap with effect String "2", so the type and strings passed to `Onbianshen` come from
        /// that second effect.
        /// </summary>
        private void Onbianshen2(Role.BaseRole target, Skill.Skills.BaseSkill skill, string type, Dictionary<string, string> str)
        {
            Data.EffectData effect = Data.JsonDataMgr.GetEffectDataByName(str["1"]);
            this.Onfuhuo(target, effect.Float);
            effect = Data.JsonDataMgr.GetEffectDataByName(str["2"]);
            this.Onbianshen(target, skill, effect.Type, effect.String);
        }
        /// <summary>
        /// Summons the monster recorded by the last capture. level is passed as the offset, and
        /// CreateCallRole adds the caster's level to it.
        /// </summary>
        private void Onshifang(Role.BaseRole target, int level, int pos)
        {
            // Summons exactly one unit (count 1), before the summon-count bonuses are added in
            // `OnCallRole`.
            OnCallRole(target, 1, Data.FileMgr.GameData.CurGameRoundData.buzhuo, pos, level);
        }
        /// <summary>
        /// Saves the caster's config name in the round data, where a later "shifang" reads it as
        /// the unit to summon, and then kills the caster.
        /// </summary>
        private void Onbuzhuo(Role.BaseRole target)
        {
            Data.FileMgr.GameData.CurGameRoundData.buzhuo = this.Role.Config.name;
            this.Role.OnDead(target, 0f, 0f);
        }
        /// <summary>
        /// Picks a random one-hand or two-hand weapon from the backpack. With none, nothing
        /// happens. The weapon's "Att" property is passed as the extra damage value.
        /// </summary>
        private void Ontouzhi(Role.BaseRole target, string str)
        {
            EquipProperty weapon = null;
            List<EquipProperty> equips = Data.FileMgr.GameData.BackpackData.equips.Where(equip => (equip.type == EquipType.onehand || equip.type == EquipType.twohand)).ToList();
            if (equips.Count > 0)
            {
                int r = UnityEngine.Random.Range(0, equips.Count);
                weapon = equips[r];
            }
            if (weapon == null)
            {
                return;
            }
            Data.DamageData damageData = Data.JsonDataMgr.GetDamageDataByName(str);
            if (damageData == null)
            {
                return;
            }
            float hurt = this.Role.GetDamage(target, damageData.Damage1, 1, 1, false, null, weapon.propertys["Att"]);
            this.Role.DealDamage(target, hurt, false);
            // One random skill listed on the weapon is wrapped as a `WeaponSkill` on the target's
            // `SkillControl` and marked castable. It is then passed to the damage and attack
            // triggers, with the caster in both role arguments.
            if (weapon.skills != null && weapon.skills.Count > 0)
            {
                int r = UnityEngine.Random.Range(0, weapon.skills.Count);
                Data.SkillData skillData = Data.JsonDataMgr.GetSkillDataByName(weapon.skills[r]);
                if (skillData != null)
                {
                    List<Skill.Skills.BaseSkill> skills = new List<Skill.Skills.BaseSkill>();
                    skills.Add(new Skill.Skills.WeaponSkill(target.SkillControl, skillData, null));
                    skills[0].SetCanCast(true);
                    target.SkillControl.OnCastDamage(skills, damageData.Damage1.Damage_type, this.Role, this.Role, hurt);
                    target.SkillControl.OnCastAtt(skills, this.Role, this.Role, hurt);
                }
            }
        }
        /// <summary>
        /// Same as `OnXixue` but without an extra value: it deals damage and then calls
        /// `AddHpOnTip` on the target with the same amount.
        /// </summary>
        private void OnChouXue(Role.BaseRole target, string str)
        {
            Data.DamageData damageData = Data.JsonDataMgr.GetDamageDataByName(str);
            if (damageData == null)
            {
                return;
            }
            float hurt = this.Role.GetDamage(target, damageData.Damage1, 1, 1, false, null);
            this.Role.DealDamage(target, hurt, false);
            target.AddHpOnTip(hurt, null);
        }
        /// <summary>
        /// Mana = base + strength×f2 + agility×f3 + intellect×f4, then scaled by (1 − the caster's
        /// magic resistance). Example: base 10, strength 20 × 0.5, magic resistance 0.2 gives (10 +
        /// 10) × 0.8 = 16, added to the target.
        /// </summary>
        private void OnChouMo(Role.BaseRole target, Dictionary<string, float> floats)
        {
            float num = floats["1"];
            float fromStrength = this.Role.GetStrength() * floats["2"];
            float fromAgility = this.Role.GetAgility() * floats["3"];
            float fromIntellect = this.Role.GetIntellect() * floats["4"];
            num = num + fromStrength;
            num += fromAgility;
            num += fromIntellect;
            num *= 1 - this.Role.GetCurMagic_res();
            target.AddMp(num);
        }
        /// <summary>
        /// Burns min(current MP, num) from the caster. With 30 MP and num 50, it burns 30. The
        /// burned amount is then the extra value for the damage.
        /// </summary>
        private void OnShaoMo(Role.BaseRole target, float num, string str)
        {
            float curMp = this.Role.GetCurMp();
            float value = curMp;
            if (curMp > num)
            {
                value = num;
            }
            // The MP is spent before the damage lookup, so a missing damage entry still costs the
            // mana.
            this.Role.SetCurMp(curMp - value);
            Data.DamageData damageData = Data.JsonDataMgr.GetDamageDataByName(str);
            if (damageData == null)
            {
                return;
            }
            float hurt = this.Role.GetDamage(target, damageData.Damage1, 1, 1, false, null, value);
            this.Role.DealDamage(target, hurt, false);
        }
        /// <summary>
        /// Each key found in both dictionaries gives one summon call: Float gives the count and
        /// String gives the unit name. Float "4" is the level offset for all of them and must
        /// exist.
        /// </summary>
        private void OnZhaHan(Role.BaseRole target, Dictionary<string, float> floats, Dictionary<string, string> str, int pos)
        {
            IEnumerable<string> keys = new List<string>(floats.Keys).Where(key => floats.ContainsKey(key) && str.ContainsKey(key));
            foreach (string key in keys)
            {
                this.OnCallRole(target, floats[key], str[key], pos,(int)floats["4"]);
            }
        }
        /// <summary>
        /// Same pairing as `OnZhaHan`, but with level offset 0, and the caster dies after all
        /// summons.
        /// </summary>
        private void Onfenlie(Role.BaseRole target, Dictionary<string, float> floats, Dictionary<string, string> str, int pos)
        {
            IEnumerable<string> keys = new List<string>(floats.Keys).Where(key => floats.ContainsKey(key) && str.ContainsKey(key));
            foreach (string key in keys)
            {
                this.OnCallRole(target, floats[key], str[key], pos,0);
            }
            this.Role.OnDead(target, 0f, 0f);
        }
        /// <summary>
        /// The clone count is num plus the summon bonuses from the target's skill special and
        /// equipment special. The explicit position `p` is tried first, where 0 means none. After
        /// that, the positions in the target's `fanwei4` list are tried in order until enough
        /// clones exist. For example, num 1 and bonus 1 make up to two clones.
        /// </summary>
        private void OnJinXian(Role.BaseRole target, float num, string buff = null, int p = 0)
        {
            float fNum = num;
            fNum += target.SkillControl.SpecialControl.Getzhaohuan();
            fNum += target.RoleEquip.SpecialControl.Getzhaohuan();
            int count = 0;
            if (p != 0)
            {
                if (this.CreateRole(p, this.Role, buff, target.Camp))
                {
                    count++;
                }
            }
            int pos = target.Pos;
            // If there is no position data for the target's slot, only the clone at `p` (if any)
            // is made.
            PosProperty posProperty = Game.SkillMgr.PosProperties[pos];
            if (posProperty == null)
            {
                return;
            }
            foreach (int r in posProperty.fanwei4)
            {
                if (count >= fNum)
                {
                    return;
                }
                if (this.CreateRole(r, this.Role, buff, target.Camp))
                {
                    count++;
                }
            }
        }
        /// <summary>
        /// Returns false when the slot is already taken in that camp. Otherwise it creates a copy
        /// of `target` with the same name, equipment, config and level, copies its current HP, MP
        /// and shield, and adds the optional buff sourced from `target`.
        /// </summary>
        private bool CreateRole(int r, Role.BaseRole target,string buff,Role.Camp camp)
        {
            if (Game.RoleMgr.GetMe().GetRoleByPosAndCamp(r, camp) != null)
            {
                return false;
            }
            Role.BaseRole role = Game.RoleMgr.GetMe().CreateRole(camp, target.Config.name, r, target.EquipProperties, target.Config, target.Config.level,true);
            role.SetCurSheild(target.GetCurSheild());
            role.SetCurHp(target.GetCurHp());
            role.SetCurMp(target.GetCurMp());
            role.SetCurSheild(target.GetCurSheild());
            if (buff != null)
            {
                role.BuffControl.AddBuff(buff, target, null);
            }
            // The spawn particle is played only when the particle data for the "texiao70" animator
            // entry is found.
            Data.TexiaoAnimatorData data = Data.JsonDataMgr.GetAnimatorEventDataByName("texiao70").Texiao;
            Data.ParticalData partical = Data.JsonDataMgr.GetParticalData(data.name);
            if (partical != null)
            {
                Game.SceneMgr.TexiaoUi(role, partical, data);
            }
            return true;
        }
        /// <summary>
        /// Returns 0 when there is no damage entry named `str`. Otherwise `value` is passed through
        /// as the extra term of the caster's damage formula.
        /// </summary>
        public float GetDamage(Role.BaseRole target, string str,float value)
        {
            Data.DamageData damageData = Data.JsonDataMgr.GetDamageDataByName(str);
            if (damageData == null)
            {
                return 0;
            }
            return this.Role.GetDamage(target, damageData.Damage1, 1, 1, false, null, value);
        }
        /// <summary>
        /// Unlike `OnJinXian`, the summon bonuses here come from the caster's skill special and
        /// equipment special. A name that is null or "none" summons nothing. Filling order is the
        /// same: `p` first, then the target's `fanwei4` positions.
        /// </summary>
        private void OnCallRole(Role.BaseRole target, float num, string roleName, int p = 0,int level = 0)
        {
            if (roleName == null||roleName.Equals("none"))
            {
                return;
            }
            float fNum = num;
            fNum += this.Role.SkillControl.SpecialControl.Getzhaohuan();
            fNum += this.Role.RoleEquip.SpecialControl.Getzhaohuan();
            Data.RoleData data = Data.JsonDataMgr.GetRoleDataByName(roleName);
            int count = 0;
            if (p != 0)
            {
                if (this.CreateCallRole(p, target, data,level))
                {
                    count++;
                }
            }
            int pos = target.Pos;
            PosProperty posProperty = Game.SkillMgr.PosProperties[pos];
            if (posProperty == null)
            {
                return;
            }
            foreach (int r in posProperty.fanwei4)
            {
                if (count >= fNum)
                {
                    return;
                }
                if (this.CreateCallRole(r, target, data,level))
                {
                    count++;
                }
            }
        }
        /// <summary>
        /// Spawns the unit in the target's camp without equipment or config. Its level is the
        /// caster's level plus `level`: a level 5 caster with offset 2 gives level 7. Taken slots
        /// return false and do not add to the count.
        /// </summary>
        private bool CreateCallRole(int r, Role.BaseRole target, Data.RoleData data,int level)
        {
            if (Game.RoleMgr.GetMe().GetRoleByPosAndCamp(r, target.Camp) != null)
            {
                return false;
            }
            Role.BaseRole role = Game.RoleMgr.GetMe().CreateRole(target.Camp, data.Name, r, null, null, this.Role.Config.level + level, true);
            Data.TexiaoAnimatorData animatorData = Data.JsonDataMgr.GetAnimatorEventDataByName("texiao70").Texiao;
            Data.ParticalData partical = Data.JsonDataMgr.GetParticalData(animatorData.name);
            if (partical != null)
            {
                Game.SceneMgr.TexiaoUi(role, partical, animatorData);
            }
            return true;
        }
    }
}
