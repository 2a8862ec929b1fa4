/*
 * Keeps the battle's roster of roles and drives their timed updates. A single lazily created
 * instance builds the player and other roles from saved and JSON data, puts a Role prefab under
 * the numbered slot of the hero or enemy group, and files each role under an increasing index in
 * Roles plus Heroes or Enemys. Removal moves a role into DeadRoles, and RemoveDeadRole shuts it
 * down and reports a win once no enemies or dead roles remain. Update_1f runs per-frame role
 * updates plus a one-second tick and a tenth-second tick that balances HP among life-chained
 * roles. Init must run before any enemy is created at level 0, because that level is read from
 * Player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Entity;
using UnityEngine;

namespace Game {
    public class RoleMgr {
        /// <summary>
        /// Seconds gathered since the last tenth-second tick; reset to zero when it fires.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Seconds gathered since the last one-second tick in Update_1f.
        /// </summary>
        private float _timer_1;

        private static RoleMgr _instance;
        /// <summary>
        /// Creates the instance on first call and returns the same one afterwards.
        /// </summary>
        public static RoleMgr GetMe () {
            return _instance ?? (_instance = new RoleMgr ());
        }

        private bool _isPause = false;
        /// <summary>
        /// Next free role id, taken and incremented by each create call; every role uses it as its
        /// key in all four dictionaries.
        /// </summary>
        public int RoleIndex=0;
        public Role.Player Player;
        /// <summary>
        /// All live roles of both camps; Heroes and Enemys hold the same entries split by camp.
        /// </summary>
        public Dictionary<int, Role.BaseRole> Roles = new Dictionary<int, Role.BaseRole> ();
        public Dictionary<int, Role.BaseRole> Heroes = new Dictionary<int, Role.BaseRole> ();
        public Dictionary<int, Role.BaseRole> Enemys = new Dictionary<int, Role.BaseRole> ();
        /// <summary>
        /// Roles taken out of the live sets that still run their death handling until
        /// RemoveDeadRole drops them.
        /// </summary>
        public Dictionary<int, Role.BaseRole> DeadRoles = new Dictionary<int, Role.BaseRole> ();
        public Transform Target;

        public void Shutdown () {
            // Keys are copied first so the loop does not enumerate a dictionary that role shutdown
            // code might change.
            List<int> keys = new List<int> (Roles.Keys);
            for (int i = 0; i < keys.Count; i++) {
                if (i >= keys.Count) continue;
                if (!Roles.ContainsKey (keys[i])) {
                    continue;
                }
                Roles[keys[i]].Shutdown ();
            }
            List<int> deadKeys = new List<int> (DeadRoles.Keys);
            for (int i = 0; i < deadKeys.Count; i++) {
                if (i >= deadKeys.Count) continue;
                if (!DeadRoles.ContainsKey (deadKeys[i])) {
                    continue;
                }
                DeadRoles[deadKeys[i]].Shutdown ();
            }
            // The dictionaries are cleared only after every role has been shut down.
            DeadRoles.Clear ();
            Roles.Clear ();
            Heroes.Clear ();
            Enemys.Clear ();
            Player = null;

        }

        /// <summary>
        /// 初始化战斗环境
        /// </summary>
        public void Init () {
            // The player is created first because the ShowSpecial calls below read its skill and
            // equipment controls.
            this.CreatePlayer ();
            Player.SkillControl.SpecialControl.ShowSpecial ();
            Player.RoleEquip.SpecialControl.ShowSpecial ();
        }

        public void OnPause (bool flag) {
            this._isPause = flag;
        }

        public bool IsPause () {
            return _isPause;
        }

        /// <summary>
        /// 生成player
        /// </summary>
        public void CreatePlayer () {
            RoleProperty data = FileMgr.GameData.HeroData;

            // Slots without a card give a null number, so the list keeps one entry per slot.
            List<string> skills = FileMgr.GameData.BackpackData.curSkills.Select (card => card?.Number).ToList ();
            data.skills = skills;
            // The player always takes slot 5 of the hero group, which is the child named "5" and
            // its "shadow5" marker.
            int pos = 5;
            var role = new Role.Player (data, FileMgr.GameData.BackpackData.curEquips) { RoleIndex = RoleIndex++, Pos = pos, Camp = Role.Camp.hero };
            GameObject Parent = GameObject.Find ("Battle ").transform.Find ("Hero group").Find (pos.ToString ()).gameObject;
            GameObject mod_go = Resources.Load ("Profabs/Role") as GameObject;

            if (mod_go != null) {
                var go = UnityEngine.Object.Instantiate (mod_go, Parent.transform, true);
                if (go != null) {
                    role.RoleUi = go.GetComponent<Role.RoleUI> ();
                    go.transform.localPosition = Vector3.zero;

                    role.RoleUi.Init (1, role);
                    // Stored HP and MP are filled with the maxima only when the save has none yet,
                    // as on a first battle.
                    if (data.CurChangeValue == null) {
                        data.CurChangeValue = new CurChangeValue () { curHp = role.GetMaxHp(), curMp = role.GetMaxMp() };
                    }
                    role.StateControl = new Role.States.StateControl (role);
                }
            }
            // The same id keys the role in Roles and Heroes, and the role becomes Player.
            Roles.Add (role.RoleIndex, role);
            Heroes.Add (role.RoleIndex, role);
            Player = role;

            // The local position of the shadow marker in the same slot is kept as the role's home
            // position.
            role.KeepPosition = GameObject.Find ("Battle ").transform.Find ("Hero group").transform.Find ("shadow" + pos).localPosition;

            float lucky = role.GetLucky ();
            // The random offset for SetAction grows with luck; lucky 50 gives a range of 0 to 0.3
            // * 1.5 = 0.45.
            float maxRandom = 0.3f * (1 + lucky * 0.01f);
            float ran = UnityEngine.Random.Range (0, maxRandom);
            role.RoleUi.SetAction (ran);

            // Stored HP is capped at the current maximum: stored 120 with a maximum of 100 sets
            // 100, while MP is restored unchanged.
            role.SetCurHp (data.CurChangeValue.curHp < role.GetMaxHp () ? data.CurChangeValue.curHp : role.GetMaxHp ());
            role.SetCurMp (data.CurChangeValue.curMp);
            role.SetCurSheild (role.GetShield ());
        }

        /// <summary>
        /// 生成怪物
        /// </summary>
        /// <param name="camp"></param>
        /// <param name="name"></param>
        /// <param name="pos"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public Role.BaseRole CreateRole (Role.Camp camp, string name, int pos, IReadOnlyList<EquipProperty> curEquips = null, RoleProperty data = null, int level = 0, bool isCall = false) {
            // Returns null without creating anything for the name "none", for a slot already taken
            // in that camp, or for a name with no config.
            if (name.Equals ("none")) {
                return null;
            }

            foreach (var item in camp == Role.Camp.enemy ? Enemys : Heroes) {
                if (item.Value.Pos == pos) {
                    return null;
                }
            }

            var config = JsonDataMgr.GetRoleDataByName (name);
            if (config == null) {
                Debug.LogError ("没有这个role:" + name);
                return null;
            }
            // With no level given, the level is the player's level plus 1 for elite or 2 for boss,
            // plus difficulty minus 1 when difficulty is above 1; an elite at difficulty 3 with a
            // level-5 player gets 5 + 1 + 2 = 8.
            if (level == 0) {//怪物计算等级
                int biaozhun = 0;
                if (config.Type.Equals ("elite")) {
                    biaozhun = 1;
                }
                if (config.Type.Equals ("boss")) {
                    biaozhun = 2;
                }
                biaozhun += FileMgr.GameData.PlayerData.difficulty > 1 ? FileMgr.GameData.PlayerData.difficulty - 1 : 0;
                level = Player.Config.level + biaozhun;
            }
            // Passed-in data is used as given; otherwise stats are built from the config at the
            // chosen level.
            if (data == null) {
                data = GetRoleByName (config, level);
            }
            if (data == null) {
                return null;
            }
            string skillname = null;
            // Picks the extra skill for the current difficulty, 0 to 3; other values leave
            // skillname null.
            switch (FileMgr.GameData.PlayerData.difficulty) {
                case 0:
                    skillname = CommonConfig.nandu0; break;
                case 1:
                    skillname = CommonConfig.nandu1; break;
                case 2:
                    skillname = CommonConfig.nandu2; break;
                case 3:
                    skillname = CommonConfig.nandu3; break;
            }
            Role.BaseRole role;
            Transform group;
            GameObject Parent;
            var direct = 0;
            if (camp == Role.Camp.enemy) {
                // Summoned enemies skip the difficulty skill; others get it added to their skill
                // list.
                if (!isCall) {
                    data.skills.Add(skillname);
                }
                
                role = new Role.Enemy (data, curEquips) { RoleIndex = RoleIndex++, Pos = pos, Camp = Role.Camp.enemy };
                group = GameObject.Find ("Battle ").transform.Find ("Enemy group").transform;
                Parent = group.Find (pos.ToString ()).gameObject;
                // direct is passed to RoleUI.Init to set the facing, -1 for enemies and 1 for
                // heroes.
                direct = -1;

                Enemys.Add (role.RoleIndex, role); //保存到怪物列表
            } else {
                role = new Role.Hero (data, curEquips) { RoleIndex = RoleIndex++, Pos = pos, Camp = Role.Camp.hero };
                group = GameObject.Find ("Battle ").transform.Find ("Hero group").transform;
                Parent = group.Find (pos.ToString ()).gameObject;
                direct = 1;

                Heroes.Add (role.RoleIndex, role); //保存到角色列表
            }

            Roles.Add (role.RoleIndex, role);
            GameObject mod_go = Resources.Load ("Profabs/Role") as GameObject;

            if (mod_go != null) {
                var go = UnityEngine.Object.Instantiate (mod_go, Parent.transform, true);
                if (go != null) {
                    role.RoleUi = go.GetComponent<Role.RoleUI> ();
                    go.transform.localPosition = Vector3.zero;
                    role.RoleUi.Init (direct, role);
                    role.StateControl = new Role.States.StateControl (role);
                }
            }

            // The home position comes from the shadow marker in the same slot as the prefab
            // parent.
            role.KeepPosition = group.Find ("shadow" + pos).localPosition;
            float lucky = role.GetLucky ();
            float maxRandom = 0.3f * (1 + lucky * 0.01f);
            float ran = UnityEngine.Random.Range (0, maxRandom);
            role.RoleUi.SetAction (ran);
            role.isCalled = isCall;
            role.SkillControl.SpecialControl.ShowSpecial ();
            role.RoleEquip.SpecialControl.ShowSpecial ();
            role.SetCurSheild (role.GetShield ());
            // Unlike the player, new roles always start at full HP and MP.
            role.SetCurHp (role.GetMaxHp ());
            role.SetCurMp (role.GetMaxMp ());
            role.SetCurSheild (role.GetShield ());

            return role;
        }

        /// <summary>
        /// Moves an enemy from the live sets into DeadRoles; a second call for the same role does
        /// not add it twice.
        /// </summary>
        public void RemoveEnemy (Role.BaseRole role) {
            if (!DeadRoles.ContainsKey (role.RoleIndex)) {
                DeadRoles.Add (role.RoleIndex, role);
            }
            Roles.Remove (role.RoleIndex);
            Enemys.Remove (role.RoleIndex);
        }

        /// <summary>
        /// Same as RemoveEnemy but takes the role out of Heroes instead of Enemys.
        /// </summary>
        public void RemoveRole (Role.BaseRole role) {
            if (!DeadRoles.ContainsKey (role.RoleIndex)) {
                DeadRoles.Add (role.RoleIndex, role);
            }
            Roles.Remove (role.RoleIndex);
            Heroes.Remove (role.RoleIndex);
        }

        /// <summary>
        /// Shuts the role down only if it is in DeadRoles, then checks the win rule: no enemies
        /// alive and no deaths still being processed.
        /// </summary>
        public void RemoveDeadRole (Role.BaseRole role) {
            if (DeadRoles.ContainsKey (role.RoleIndex)) {
                role.Shutdown ();
                DeadRoles.Remove (role.RoleIndex);
            }
            if (Enemys.Count == 0 && DeadRoles.Count == 0) {
                Scene.FightScene.GetMe ().OnWin ();
            }
        }

        /// <summary>
        /// Runs per-frame updates for every live role, then fires Update_1 once 1 second has
        /// gathered and Update_01 once 0.1 seconds have gathered; each timer resets to zero, so
        /// time beyond the threshold is dropped.
        /// </summary>
        public void Update_1f (float time) {
            if (Roles == null) return;
            if (_isPause) return;

            var keys = new List<int> (Roles.Keys);
            for (int i = 0; i < keys.Count; i++) {
                int key = keys[i];
                // Roles removed by an earlier role's update in this same pass are skipped.
                if (!Roles.ContainsKey (key)) {
                    continue;
                }
                var value = Roles[key];
                value.Update_1f (time);
                value.Update_round (time);
            }
            _timer_1 += time;
            if (_timer_1 >= 1) {
                _timer_1 = 0;
                Update_1 ();
            }
            _timer += time;
            if (_timer < 0.1) return;
            _timer = 0;
            Update_01 ();
        }

        /// <summary>
        /// Effect updates run for both live and dead roles and do not check the pause flag, then
        /// death handling runs once.
        /// </summary>
        public void Update_texiao (float time) {
            if (Roles != null) {
                var keys = new List<int> (Roles.Keys);
                for (int i = 0; i < keys.Count; i++) {
                    int key = keys[i];
                    if (!Roles.ContainsKey (key)) {
                        continue;
                    }
                    var value = Roles[key];
                    value.Update_1f2 (time);
                    value.Update_texiao (time);
                }
            }
            if (DeadRoles != null) {
                var keys = new List<int> (DeadRoles.Keys);
                for (int i = 0; i < keys.Count; i++) {
                    int key = keys[i];
                    if (!DeadRoles.ContainsKey (key)) {
                        continue;
                    }
                    var value = DeadRoles[key];
                    value.Update_1f2 (time);
                    value.Update_texiao (time);
                }
            }
            UpdateSiwang ();
        }
        public void Update_1 () {
            if (Roles != null) {
                var keys = new List<int> (Roles.Keys);
                for (int i = 0; i < keys.Count; i++) {
                    int key = keys[i];
                    if (!Roles.ContainsKey (key)) {
                        continue;
                    }
                    Roles[key].Update_1 ();
                }
            }
        }

        /// <summary>
        /// Walks dead roles in key order and stops at the first whose UpdateSiwang returns true, so
        /// later roles wait for a later call.
        /// </summary>
        public void UpdateSiwang () {
            if (DeadRoles != null) {
                var keys = new List<int> (DeadRoles.Keys);
                for (int i = 0; i < DeadRoles.Count; i++) {
                    int key = keys[i];
                    if (!DeadRoles.ContainsKey (key)) {
                        continue;
                    }
                    if (DeadRoles[key].UpdateSiwang ()) {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// The tenth-second tick.
        /// </summary>
        public void Update_01 () {
            Update_lifechain ();
        }

        /// <summary>
        /// 生命链技能
        /// </summary>
        public void Update_lifechain () {
            // Every live role gets its tenth-second update; those with a life-chain buff are then
            // collected and their HP is evened out.
            if (Roles == null) {
                return;
            }
            var roles = new List<Role.BaseRole> ();
            var keys = new List<int> (Roles.Keys);
            for (int i = 0; i < keys.Count; i++) {
                int key = keys[i];
                if (!Roles.ContainsKey (key)) {
                    continue;
                }
                var role = Roles[key];
                role.Update_01 ();
                if (role.BuffControl.IsLifeChain ()) {
                    roles.Add (role);
                }
            }
            if (roles.Count == 0) {
                return;
            }
            var allhp = 0f;
            foreach (var role in roles) {
                allhp += role.GetCurHp ();
            }
            // Roles at or below the mean HP receive, those above give; with HP 100, 40 and 10 the
            // mean is 50, so only the first gives.
            var pinjun = allhp / roles.Count;
            var below = new List<Role.BaseRole> ();
            var above = new List<Role.BaseRole> ();
            foreach (var role in roles) {
                if (role.GetCurHp () > pinjun) {
                    above.Add (role);
                } else {
                    below.Add (role);
                }
            }
            allhp = 0;
            foreach (var role in above) {
                // Each giver's buff turns its excess over the mean into the amount taken, which
                // the role deals to itself as damage; the first role above would offer 50.
                var change = role.BuffControl.LifeChain (role.GetCurHp () - pinjun);
                if (change > 0) {
                    role.DealDamage (role, change);
                }
                allhp += change;
            }
            // The pool is split evenly among receivers, so 50 shared by two gives 25 each before
            // LifeChain2 adjusts it; below is never empty since the lowest HP cannot exceed the
            // mean.
            pinjun = allhp / below.Count;
            foreach (var role in below) {
                var change = role.BuffControl.LifeChain2 (pinjun);
                if (change > 0) {
                    role.AddHpOnTip (change, null);
                }
            }
        }

        /// <summary>
        /// 生成怪物属性
        /// </summary>
        /// <param name="config"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static RoleProperty GetRoleByName (RoleData config, int level = 0) {
            // The level is raised to at least config.Level and then to at least MIn_level.
            int this_level = level < config.Level ? config.Level : level;
            //生产怪物
            var property = new RoleProperty (); //怪物对象
            GetNewRoleData (property, config); //获取属性

            property.level = this_level < config.MIn_level ? config.MIn_level : this_level;
            // Rewards grow with level: Price_win 10 and Price_add 2 at level 5 give a price of 20.
            property.price = config.Price_win + config.Price_add * property.level; //赢得价格
            property.exp = config.Exp + config.Exp_add * property.level; //赢得经验
            property.type = config.Type;

            var aiData = JsonDataMgr.GetAiDataByName (config.Ai_type);
            // With no AI data the property is returned without AI layers or config skills.
            if (aiData == null) {
                Debug.LogError ("没有这个config.Ai_type:" + config.Ai_type);
                return property;
            }

            // Each AI layer copies its HP and MP percent bounds, its skill count limit and its
            // skill weights.
            foreach (var ai in aiData.ceng) {
                var ceng = new RoleAiData ();
                ceng.hpPerMin = ai.Hp_perMin;
                ceng.mpPerMin = ai.Mana_perMin;
                ceng.hpPerMax = ai.Hp_perMax;
                ceng.mpPerMax = ai.Mana_perMax;
                ceng.skillNum = ai.Skillnum_max;
                foreach (var skill in ai.Skill_gailv) {
                    ceng.skills.Add (skill.Key, skill.Value);
                }
                property.ai.Add (ceng);
            }
            //怪物攻击方式
            foreach (var skill in config.Skill) {
                property.skills.Add (skill.Value);
            }

            return property;
        }

        /// <summary>
        /// 获得怪物基础数据
        /// </summary>
        /// <param name="property"></param>
        /// <param name="data"></param>
        public static void GetNewRoleData (RoleProperty property, RoleData data) {
            property.name = data.Name;
            property.des = data.Desname;
            property.Pic = data.Pic;
            property.Pic1 = data.Pic1;
            property.scale = data.Scale;

            //攻防等基础属性
            foreach (var pro in data.Quality) {
                property.propertys.Add (pro.Key, pro.Value);
            }

            var attSkill = JsonDataMgr.GetAttSkillDataByName (data.att_type);
            // When the attack type has no data, mode is left unset and the name is logged.
            if (attSkill == null) {
                Debug.LogError ("没有这个data.att_skill:" + data.att_type);
                return;
            }
            property.mode = attSkill;
        }

        /// <summary>
        /// Returns the first role in the camp's set at that slot, or null if the slot is empty.
        /// </summary>
        public Role.BaseRole GetRoleByPosAndCamp (int pos, Role.Camp camp) {
            return (camp == Role.Camp.enemy ? Enemys : Heroes).Where (role => role.Value.Pos == pos)
                .Select (role => role.Value).FirstOrDefault ();
        }
    }
}
