/*
 * Keeps every buff applied to one role, grouped into lists under string keys, and answers the rest
 * of the game's questions about those buffs. AddBuff resolves buff data by name, shows an effect
 * on the role and hands creation to BaseBuff.CreateBuff. Update_1f ticks each stored buff every
 * frame and refreshes the role's buff UI every 0.1 seconds. Actives marks one buff per non-empty
 * list as active, the highest level, and the state checks and stat sums count only active buffs,
 * with GetXuli as the one lookup that ignores the flag. Flat stat getters start from 0, and most
 * percentage getters start from 1 so callers can use them as multipliers.
 */
using System.Collections.Generic;
using Data;
using Game;
using Role;
using Skill.Buffs;
using Skill.Skills;
using UnityEngine;

namespace Skill
{
    public class BuffControl
    {
        /// <summary>
        /// Accumulates frame time in Update_1f until it reaches 0.1 seconds. It is then reset to 0
        /// rather than reduced by 0.1, so any leftover time is dropped.
        /// </summary>
        public float Timer1;
        /// <summary>
        /// The role that owns these buffs. Its Camp decides which buffs the SetBuffTime family
        /// treats as friendly, its RoleUi receives the active list, and AddBuff shows its effects
        /// on it.
        /// </summary>
        public BaseRole Role;
        /// <summary>
        /// Buff lists keyed by string; ClearBuffByType and GetXuli look keys up by type names such
        /// as "fanbei". Actives keeps a single active buff per list, so buffs under different keys
        /// stack while buffs sharing a key override each other by level. Keys are never removed
        /// here: clearing only empties the lists.
        /// </summary>
        public Dictionary<string, List<BaseBuff>> Buffs;

        /// <summary>
        /// Starts with an empty dictionary, so every method can enumerate Buffs on a fresh
        /// instance.
        /// </summary>
        public BuffControl(BaseRole role)
        {
            Role = role;
            Buffs = new Dictionary<string, List<BaseBuff>>();
        }

        /// <summary>
        /// Destroys each buff's _special Unity object and nulls the reference, so a repeated call
        /// skips it. The buffs themselves stay in their lists, and End is not called on them.
        /// </summary>
        public void Shutdown()
        {
            foreach (var kv in Buffs)
            {
                if (kv.Value != null)
                {
                    for (int i = 0; i < kv.Value.Count; i++)
                    {
                        var buff = kv.Value[i];
                        if (buff._special != null)
                        {
                            Object.Destroy(buff._special);
                            buff._special = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a buff by its data name. "none" and unknown names are ignored silently, so
        /// callers can pass an optional buff name straight through, including the "none" that
        /// GetFireshield and GetIceshield return. The effect is resolved in two steps: Texiao2
        /// names an animator event, and that event's Texiao names particle data. A missing link at
        /// either step only skips the effect. The effect is shown on Role, the owner of this
        /// control, not on target.
        /// </summary>
        public void AddBuff(string buff, BaseRole target, BaseSkill skill = null)
        {
            if (buff.Equals("none")) return;
            var buffData = JsonDataMgr.GetBuffDataByName(buff);
            if (buffData == null) return;
            var texiaoData = JsonDataMgr.GetAnimatorEventDataByName(buffData.Texiao2);
            if (texiaoData != null)
            {
                var animatorData = texiaoData.Texiao;
                var data = JsonDataMgr.GetParticalData(animatorData.name);
                if (data != null)
                    SceneMgr.TexiaoUi(Role, data, animatorData);
            } 
            // Runs whether or not an effect was found; the effect lookup never blocks creation.
            // Creating and storing the buff is left to BaseBuff.CreateBuff, which receives this
            // control.
            BaseBuff.CreateBuff(this,buffData, target, skill);
        }

       
        /// <summary>
        /// Takes b out of the list the caller supplies, then runs Actives so that the highest-level
        /// remaining buff in each list becomes active and the UI is refreshed. End is not called on
        /// b. If b is not in the list, nothing changes and Actives is not run.
        /// </summary>
        public void RemoveBuff(List<BaseBuff> lists, BaseBuff b)
        {
            if (!lists.Contains(b)) return;
            lists.Remove(b);
            Actives();
        }
        
        /// <summary>
        /// Ends every buff stored under the key and empties that list, but the key stays in the
        /// dictionary. An unknown key does nothing. Unlike RemoveBuff, this does not call Actives,
        /// so the UI catches up at the next 0.1 second tick in Update_1f.
        /// </summary>
        public void ClearBuffByType(string type)
        {
            if (!Buffs.ContainsKey(type)) return;
            var lists = Buffs[type];
            foreach (var b in lists)
            {
                b.End();
            }
            lists.Clear();
        }
        

        /// <summary>
        /// Ends and removes every buff, in all lists, whose Target is an enemy of Role. The
        /// selection uses IsEnemy, not the Camp comparison used by SetDeBuffTime.
        /// </summary>
        public void ClearDeBuff()
        {
            foreach (var kv in Buffs)
            {
                // Enumerates a copy of each list, so calling Remove on the live list does not
                // break the enumeration.
                foreach (var buff in new List<BaseBuff>(kv.Value))
                {
                    if (buff.Target.IsEnemy(Role))
                    {
                        buff.End();
                        kv.Value.Remove(buff);
                    }
                }
            }
        }

        /// <summary>
        /// Ends every buff and empties every list while keeping the keys. Like ClearDeBuff, it does
        /// not rerun Actives.
        /// </summary>
        public void ClearBuff()
        {
            foreach (var kv in Buffs)
            {
                foreach (var buff in kv.Value)
                {
                    buff.End();
                }
                kv.Value.Clear();
            }
        }

        /// <summary>
        /// Searches one list for a buff whose BuffData.Number equals name and returns the first
        /// match. Returns null when nothing matches or the list is empty. The match is on Number,
        /// not on the key under which the list is stored in Buffs.
        /// </summary>
        public BaseBuff ExistBuffByName(List<BaseBuff> buffs, string name)
        {
            foreach (var baseBuff in buffs)
            {
                if (baseBuff.BuffData.Number.Equals(name)) return baseBuff;
            }

            return null;
        }

        /// <summary>
        /// Per-frame driver. With 0.033 s frames, Timer1 goes 0.033, 0.066, 0.099, 0.132. On the
        /// fourth frame it passes 0.1, is reset to 0 and the UI refresh runs, dropping 0.032. The
        /// refresh therefore runs at most once per frame, while the buff ticks below run every
        /// frame.
        /// </summary>
        public void Update_1f(float time)
        {
            Timer1+=time;
            if (Timer1 >= 0.1f)
            {
                Timer1 = 0;
                Update_01();
            }
            // The timed refresh sits above this early return, so it still runs when there are no
            // buffs and the UI receives an empty active list.
            if (Buffs == null || Buffs.Count == 0) return;
            // Keys are copied into a list so they can be indexed by position. The loop bound is
            // the live Buffs.Count, so the all.Count check stops reads past the copy if a key is
            // added while buffs are ticking.
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                if (all.Count > i)
                {
                    var lists = Buffs[all[i]];
                    // lists.Count is reread on each pass, so a buff appended to this list during
                    // the loop is ticked in the same frame.
                    for (int j = 0; j < lists.Count; j++)
                    {
                        var buff = lists[j];
                        buff.Update_1f(time);
                    }
                }
            }
        }

        /// <summary>
        /// Called from Update_1f once per 0.1 seconds; its only job is the UI refresh.
        /// </summary>
        public void Update_01()
        {
            UpdateActiveBuffs();
        }
        
        /// <summary>
        /// Gathers every buff flagged IsActive, in key order and then list order, and passes the
        /// whole list to the role's UI in one call. Empty lists are skipped. This method only reads
        /// IsActive; Actives sets it.
        /// </summary>
        public void UpdateActiveBuffs()
        {
            var actives = new List<BaseBuff>();
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffList = Buffs[all[i]];
                if (buffList.Count == 0) continue;
                for (int j = 0; j < buffList.Count; j++)
                {
                    var buff = buffList[j];
                    if (buff.IsActive)
                    {
                        actives.Add(buff);
                    }
                }
            }

            Role.RoleUi.UpdateBuff(actives);
        }

        /// <summary>
        /// Recomputes IsActive list by list: every buff's flag is cleared, then the buff with the
        /// highest BuffData.Level is flagged. The comparison is strict, so on a tie the earliest
        /// buff wins; levels [2, 5, 5] make index 1 active. Empty lists are skipped, and the UI is
        /// refreshed at the end.
        /// </summary>
        public void Actives()
        {
            if (Buffs == null || Buffs.Count == 0) return;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                if (buffs.Count == 0) continue;
                var max = buffs[0];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    buff.IsActive = false;
                    if (max.BuffData.Level < buff.BuffData.Level)
                        max = buff;
                }
                // Set after the loop because the loop clears every flag, including the one on max.
                max.IsActive = true;
            }

            UpdateActiveBuffs();
        }

        /// <summary>
        /// Returns the first active buff of type juedou1 or juedou2, or null if there is none.
        /// IsJuedou below runs the same search but reports only whether a buff was found.
        /// </summary>
        public BaseBuff GetJuedou()
        {
            if (Buffs == null || Buffs.Count == 0) return null;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (var j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("juedou1") || buff.IsType("juedou2")) return buff;
                    }
                }
            }

            return null;
        }
        
        public bool IsJuedou()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (var j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("juedou1") || buff.IsType("juedou2")) return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Like every Is* check here, this counts only active buffs. A momian buff that lost the
        /// level comparison within its list is ignored.
        /// </summary>
        public bool IsMomian()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("momian")) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True as soon as any active shanbi buff is found. Because the search stops at any match,
        /// key order does not affect the result.
        /// </summary>
        public bool IsShanbi()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("shanbi")) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any of fengyin, bianyang or jingxiang counts. bianyang and jingxiang also satisfy
        /// IsSilent, so one buff can make both checks true.
        /// </summary>
        public bool IsFengyin()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("fengyin") || buff.IsType("bianyang") || buff.IsType("jingxiang")) return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Unlike the other lookups, this reads the "fanbei" key directly and returns the first
        /// buff in that list without checking IsActive, so it can return a buff that Actives did
        /// not choose. Returns null when the key is missing or the list is empty.
        /// </summary>
        public BaseBuff GetXuli()
        {
            if (Buffs == null || Buffs.Count == 0) return null;

            if (!Buffs.ContainsKey("fanbei")) return null;
            var buffs = Buffs["fanbei"];
            if (buffs.Count > 0) return buffs[0];

            return null;
        }

        /// <summary>
        /// First active xuwu buff in key order, or null.
        /// </summary>
        public BaseBuff GetXuwu()
        {
            if (Buffs == null || Buffs.Count == 0) return null;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("xuwu")) return buff;
                }
            }

            return null;
        }
        
        /// <summary>
        /// First active jingxiang buff, or null. The same type also feeds IsFengyin, IsSilent and
        /// GetAttPer.
        /// </summary>
        public BaseBuff GetJingxiang()
        {
            if (Buffs == null || Buffs.Count == 0) return null;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("jingxiang")) return buff;
                }
            }

            return null;
        }

        /// <summary>
        /// True if any active buff is of type stun.
        /// </summary>
        public bool IsStun()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("stun")) return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Four types count as silent. doom counts here but is checked nowhere else in this class.
        /// </summary>
        public bool IsSilent()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("silent") || buff.IsType("doom") || buff.IsType("bianyang") ||
                            buff.IsType("jingxiang"))
                            return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// True if any active buff is of type jiaoxie.
        /// </summary>
        public bool IsJiaoxie()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("jiaoxie")) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True if any active buff is of type wudi.
        /// </summary>
        public bool IsWudi()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("wudi")) return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Consuming lookup: the first active bibao buff is told to RemoveBuff before it is
        /// returned. A second call therefore finds a different buff or null. The caller still gets
        /// the buff object and can read its data. With several bibao lists, key order decides which
        /// one is consumed.
        /// </summary>
        public BaseBuff GetBibao()
        {
            if (Buffs == null || Buffs.Count == 0) return null;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (var j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive && buff.IsType("bibao"))
                    {
                        buff.RemoveBuff();
                        return buff;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same consume-on-read pattern as GetBibao, applied to the first active chaofeng buff.
        /// </summary>
        public BaseBuff GetChaofeng()
        {
            if (Buffs == null || Buffs.Count == 0) return null;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive && buff.IsType("chaofeng"))
                    {
                        buff.RemoveBuff();
                        return buff;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Multiplier starting at 1: each active bianshen adds its Float["6"], so one buff holding
        /// 0.25 gives 1.25. With no buffs the result is exactly 1.
        /// </summary>
        public float GetHpPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("bianshen"))
                            s += buff.BuffData.Float["6"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Flat bonus starting at 0. bianshen and shuxing2 keep strength in different Float slots,
        /// "3" and "1". A bianshen with Float["3"] = 10 plus a shuxing2 with Float["1"] = 5 in
        /// another list gives 15.
        /// </summary>
        public float GetStrength()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("bianshen"))
                            s += buff.BuffData.Float["3"];
                        else if (buff.IsType("shuxing2"))
                            s += buff.BuffData.Float["1"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Same shape as GetStrength. bianshen reads slot "4" and shuxing2 reads slot "2".
        /// </summary>
        public float GetAgility()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("bianshen"))
                            s += buff.BuffData.Float["4"];
                        else if (buff.IsType("shuxing2"))
                            s += buff.BuffData.Float["2"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Same shape as GetStrength. bianshen reads slot "5" and shuxing2 reads slot "3".
        /// </summary>
        public float GetIntellect()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("bianshen"))
                            s += buff.BuffData.Float["5"];
                        else if (buff.IsType("shuxing2"))
                            s += buff.BuffData.Float["3"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Only shuxing2 adds luck, from slot "4"; bianshen has no luck slot here.
        /// </summary>
        public float GetLucky()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("shuxing2"))
                            s += buff.BuffData.Float["4"];
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Percentage multiplier starting at 1, fed only by shuxing1 slot "1". Values add rather
        /// than compound: two buffs of 0.1 give 1.2, not 1.21. A negative slot value pulls the
        /// result below 1.
        /// </summary>
        public float GetStrengthPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("shuxing1"))
                            s += buff.BuffData.Float["1"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// shuxing1 uses the same slot numbering as shuxing2 in the flat getters: 1 strength, 2
        /// agility, 3 intellect, 4 luck.
        /// </summary>
        public float GetAgilityPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("shuxing1"))
                            s += buff.BuffData.Float["2"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// shuxing1 slot "3", added to a base of 1.
        /// </summary>
        public float GetIntellectPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("shuxing1"))
                            s += buff.BuffData.Float["3"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// shuxing1 slot "4", added to a base of 1.
        /// </summary>
        public float GetLuckyPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("shuxing1"))
                            s += buff.BuffData.Float["4"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Flat speed from ice2, speedup2 and speeddown2, each through its own GetValue. The sign
        /// comes from the buff, so slowing and hastening types share one sum. The "2" types feed
        /// this flat getter and the "1" types feed GetSpeedPer; the attack and regeneration getters
        /// split the same way.
        /// </summary>
        public float GetSpeed()
        {
            float s = 0f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("ice2") || buff.IsType("speedup2") || buff.IsType("speeddown2"))
                        {
                            s += buff.GetValue();
                        }
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Speed multiplier starting at 1. Different types use different accessors: hujia and
        /// shuimian use GetValue2, and bianshen reads Float["2"] directly. Example: speedup1 giving
        /// 0.3 and ice1 giving -0.5 yield 0.8.
        /// </summary>
        public float GetSpeedPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("ice1") || buff.IsType("speedup1") || buff.IsType("speeddown1") ||
                            buff.IsType("longjuan"))
                        {
                            s += buff.GetValue();
                        }
                        else if (buff.IsType("bianshen"))
                            s += buff.BuffData.Float["2"];
                        else if (buff.IsType("yaozhu1") || buff.IsType("yaozhu2"))
                            return 0f;
                        else if (buff.IsType("juedou1") || buff.IsType("juedou2"))
                            s += buff.GetValue();
                        else if (buff.IsType("hujia"))
                            s += buff.GetValue2();
                        else if (buff.IsType("shuimian"))
                            s += buff.GetValue2();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Flat attack: attup2 and attdown2 add through GetValue, and xianji adds through
        /// GetValue2.
        /// </summary>
        public float GetAtt()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("attup2") || buff.IsType("attdown2"))
                            s += buff.GetValue();
                        else if (buff.IsType("xianji"))
                            s += buff.GetValue2();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Attack multiplier from 1. Here bianshen contributes through GetValue, whereas the stat
        /// getters above read its Float slots directly. jingxiang contributes through GetValue2.
        /// </summary>
        public float GetAttPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("attup1") || buff.IsType("attdown1") || buff.IsType("bianshen"))
                            s += buff.GetValue();
                        else if (buff.IsType("jingxiang"))
                            s += buff.GetValue2();
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Flat armor. fuchou reads Float["1"] directly, xianji uses GetValue3, and shouhu and
        /// hujia use GetValue. xianji thus feeds attack through GetValue2 and armor through
        /// GetValue3.
        /// </summary>
        public float GetArmor()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("fuchou"))
                            s += buff.BuffData.Float["1"];
                        else if (buff.IsType("xianji"))
                            s += buff.GetValue3();
                        else if (buff.IsType("shouhu"))
                            s += buff.GetValue();
                        else if (buff.IsType("hujia"))
                            s += buff.GetValue();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Armor multiplier from 1; only fushi contributes.
        /// </summary>
        public float GetArmorPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("fushi"))
                            s += buff.GetValue();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Starts at 0. shouhu feeds three resistance getters through different accessors:
        /// GetValue4 here, GetValue3 for magic and GetValue2 for physical.
        /// </summary>
        public float GetCurDamage_res()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("shouhu"))
                            s += buff.GetValue4();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Starts at 0, not 1 like most *Per getters, so the result is an added amount, not a
        /// multiplier. The two checks are separate ifs rather than else-if, so each is tested for
        /// every active buff.
        /// </summary>
        public float GetMagic_resPer()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("fuchou"))
                            s += buff.BuffData.Float["2"];
                        if (buff.IsType("shouhu"))
                            s += buff.GetValue3();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Physical resistance from shouhu's GetValue2, starting at 0.
        /// </summary>
        public float GetCurPhysical_res()
        {
            float s = 0;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("shouhu"))
                            s += buff.GetValue2();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Flat regeneration from hpup2 and hpdown2, starting at 0.
        /// </summary>
        public float GetHealth_regeneration()
        {
            float s = 0f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("hpup2") || buff.IsType("hpdown2"))
                            s += buff.GetValue();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Regeneration multiplier from 1, fed by hpup1 and hpdown1.
        /// </summary>
        public float GetHealth_regenerationPer()
        {
            float s = 1f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("hpup1") || buff.IsType("hpdown1"))
                            s += buff.GetValue();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// True if any active buff is of type destory, the spelling this code uses.
        /// </summary>
        public bool IsDestory()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("destory")) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same search as LifeChain below, but reports only whether an active lifechain exists.
        /// </summary>
        public bool IsLifeChain()
        {
            if (Buffs == null || Buffs.Count == 0) return false;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                foreach (var buff in buffs)
                {
                    if (buff != null && buff.IsActive && buff.IsType("lifechain")) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Caps sub at the GetDamage(0) value of the first active lifechain and returns the smaller
        /// of the two. With f = 30, sub = 50 gives 30 and sub = 20 gives 20. Returns 0 when no
        /// active lifechain exists. Only the first buff found is used.
        /// </summary>
        public float LifeChain(float sub)
        {
            if (Buffs == null || Buffs.Count == 0) return 0f;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive && buff.IsType("lifechain"))
                    {
                        var f = buff.GetDamage(0);
                        if (sub <= f)
                            return sub;
                        return f;
                    }
                }
            }

            return 0f;
        }
        
        /// <summary>
        /// Passes sub to the first active lifechain's GetDamage2 and returns its result unchanged.
        /// Returns 0 when no such buff is active.
        /// </summary>
        public float LifeChain2(float sub)
        {
            if (Buffs == null || Buffs.Count == 0) return 0f;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive && buff.IsType("lifechain"))
                    {
                        return buff.GetDamage2(sub);
                    } 
                }
            }

            return 0f;
        }

        /// <summary>
        /// Sum of Float["2"] over active longjuan buffs. longjuan also adds to GetSpeedPer through
        /// GetValue.
        /// </summary>
        public float GetAttMiss()
        {
            float s = 0f;
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("longjuan"))
                            s += buff.BuffData.Float["2"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Returns String["1"] of the first active fireshield, or "none". AddBuff ignores "none",
        /// so the result can be passed to it directly.
        /// </summary>
        public string GetFireshield()
        {
            string s = "none";
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("fireshield"))
                            return buff.BuffData.String["1"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Same as GetFireshield, for the first active iceshield.
        /// </summary>
        public string GetIceshield()
        {
            string s = "none";
            if (Buffs == null || Buffs.Count == 0) return s;
            var all = new List<string>(Buffs.Keys);
            for (int i = 0; i < Buffs.Count; i++)
            {
                var buffs = Buffs[all[i]];
                for (int j = 0; j < buffs.Count; j++)
                {
                    var buff = buffs[j];
                    if (buff != null && buff.IsActive)
                    {
                        if (buff.IsType("iceshield"))
                            return buff.BuffData.String["1"];
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Calls SetTime2 with value on every buff whose Target shares Role's Camp, active or not.
        /// Buffs with a null Target are skipped. What SetTime2 does with value is up to BaseBuff.
        /// </summary>
        public void SetBuffTime(float value)
        {
            foreach (var kv in Buffs)
            {
                foreach (var buff in kv.Value)
                {
                    if (buff.Target != null && buff.Target.Camp == Role.Camp)
                    {
                        buff.SetTime2(value);
                    }
                }
            }
        }

        /// <summary>
        /// Percentage variant of SetBuffTime, calling SetTime2Per on the same set of buffs.
        /// </summary>
        public void SetBuffTimePer(float value)
        {
            foreach (var kv in Buffs)
            {
                foreach (var buff in kv.Value)
                {
                    if (buff.Target != null && buff.Target.Camp == Role.Camp)
                    {
                        buff.SetTime2Per(value);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SetBuffTime for buffs whose Target is in a different Camp. Null Targets are
        /// skipped here too.
        /// </summary>
        public void SetDeBuffTime(float value)
        {
            foreach (var kv in Buffs)
            {
                foreach (var buff in kv.Value)
                {
                    if (buff.Target != null && buff.Target.Camp != Role.Camp)
                    {
                        buff.SetTime2(value);
                    }
                }
            }
        }

        /// <summary>
        /// Percentage variant of SetDeBuffTime, calling SetTime2Per on buffs whose Target's Camp
        /// differs from Role's.
        /// </summary>
        public void SetDeBuffTimePer(float value)
        {
            foreach (var kv in Buffs)
            {
                foreach (var buff in kv.Value)
                {
                    if (buff.Target != null && buff.Target.Camp != Role.Camp)
                    {
                        buff.SetTime2Per(value);
                    }
                }
            }
        }
    }
}
