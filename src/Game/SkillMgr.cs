/*
 * Lazily builds a static table keyed by each entry's Number from
 * JsonDataMgr.SkillConfig.pos_config. Each PosProperty gets wofang from c1 to c8 and difang from
 * f1 to f9, in that order, plus four cumulative lists. fanweiN holds the non-zero values of round1
 * up to roundN. Init must run before PosProperties is read, because the table stays null until
 * then.
 */
using System.Collections.Generic;
using Data;
using Entity;

namespace Game
{
    public class SkillMgr
    {
        private static SkillMgr _instance;

        public static Dictionary<int, PosProperty> PosProperties;
        public static SkillMgr GetMe()
        {
            // The singleton is created on first use. The table, however, is static, so it is
            // shared whatever instance calls Init.
            return _instance ?? (_instance = new SkillMgr());
        }

        public void Init()
        {
            // Only the first call builds the table. Later calls return at once, even if the config
            // has changed.
            if (PosProperties != null)
            {
                return;
            }
            PosProperties = new Dictionary<int, PosProperty>();
            foreach (var posData in JsonDataMgr.SkillConfig.pos_config)
            {
                var pos = new PosProperty();
                // A repeated Number makes Dictionary.Add throw. Earlier entries stay in the table,
                // and since it is already non-null, a later Init will not rebuild it.
                PosProperties.Add(posData.Number, pos);
                pos.wofang.Add(posData.c1);
                pos.wofang.Add(posData.c2);
                pos.wofang.Add(posData.c3);
                pos.wofang.Add(posData.c4);
                pos.wofang.Add(posData.c5);
                pos.wofang.Add(posData.c6);
                pos.wofang.Add(posData.c7);
                pos.wofang.Add(posData.c8);
                pos.difang.Add(posData.f1);
                pos.difang.Add(posData.f2);
                pos.difang.Add(posData.f3);
                pos.difang.Add(posData.f4);
                pos.difang.Add(posData.f5);
                pos.difang.Add(posData.f6);
                pos.difang.Add(posData.f7);
                pos.difang.Add(posData.f8);
                pos.difang.Add(posData.f9);
                // Zero values are skipped, and each value joins its own list and every larger one.
                // For example, round1 {5, 0} and round2 {7} give fanwei1 [5] and fanwei2, fanwei3
                // and fanwei4 [5, 7].
                foreach (var pair in posData.round1)
                {
                    if (pair.Value != 0)
                    {
                        pos.fanwei1.Add(pair.Value);
                        pos.fanwei2.Add(pair.Value);
                        pos.fanwei3.Add(pair.Value);
                        pos.fanwei4.Add(pair.Value);
                    }
                }
                foreach (var pair in posData.round2)
                {
                    if (pair.Value != 0)
                    {
                        pos.fanwei2.Add(pair.Value);
                        pos.fanwei3.Add(pair.Value);
                        pos.fanwei4.Add(pair.Value);
                    }
                }
                foreach (var pair in posData.round3)
                {
                    if (pair.Value != 0)
                    {
                        pos.fanwei3.Add(pair.Value);
                        pos.fanwei4.Add(pair.Value);
                    }
                }
                foreach (var pair in posData.round4)
                {
                    if (pair.Value != 0)
                    {
                        pos.fanwei4.Add(pair.Value);
                    }
                }
            }
        }
    }
}
