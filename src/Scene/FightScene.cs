/*
 * Runs one battle scene. Awake binds the stat texts and buttons, publishes the instance for GetMe,
 * initialises the role manager and draws the player's stats and skill cards. OnInit then picks the
 * battle music, spawns enemies from the monster group config, starts every role and unpauses,
 * after which Update forwards frame time to the role manager. Winning rolls through card, weapon
 * and experience reward screens by chance, while losing or escaping refunds the stage cost to
 * tili. The hero and enemy panels show the role at a chosen position, and TargetHero and
 * TargetEnemy keep that choice for later refreshes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scene
{
    /// <summary>
    /// 战斗场景
    /// </summary>
    public class FightScene : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so GetMe returns null until a FightScene has woken, and each later
        /// Awake replaces it.
        /// </summary>
        static FightScene _instance;
        
        [HideInInspector] public bool isTrain; //是否为训练模式
        [HideInInspector] public bool isBoss; //是否为boss
        [HideInInspector] public bool isSpecial; //是否为特殊战斗
        
        public Transform curEquips;
        public Transform skillpack;
        public Transform heroInfo; //英雄信息节点
        public Transform enemyInfo; //敌人信息节点
        [HideInInspector] public Text att;
        [HideInInspector] public Text speed;
        [HideInInspector] public Text armor;
        [HideInInspector] public Text physicalRes;
        [HideInInspector] public Text magicRes;
        [HideInInspector] public Text damageRes;
        [HideInInspector] public Text strength;
        [HideInInspector] public Text agility;
        [HideInInspector] public Text intellect;
        [HideInInspector] public Text lucky;
        public Button enterBtn;
        
        /// <summary>
        /// Starts true so Update does nothing between Awake and OnInit; OnInit clears it, and OnWin
        /// and OnLose set it again through OnPause.
        /// </summary>
        bool _isPause = true;
        
        
        
        
        
        [HideInInspector] public Data.SceneGameData SceneGameData; //当前关卡数据
        [HideInInspector] public Data.MonsterGroupData MonsterGroupData; //当前场景数据

        /// <summary>
        /// 选中的英雄
        /// </summary>
        [HideInInspector] public Role.BaseRole TargetHero;
        /// <summary>
        /// 选中的敌人
        /// </summary>
        [HideInInspector] public Role.BaseRole TargetEnemy;

        /// <summary>
        /// Set to true by OnAutoFight; nothing in this class sets it back to false.
        /// </summary>
        public bool autoFight;

        public static FightScene GetMe()
        {
            return _instance;
        }

        public void OnPause(bool flag)
        {
            _isPause = flag;
        }

        public bool IsPause()
        {
            return _isPause;
        }

        private void Awake()
        {
            // Children are found by exact name, including the trailing spaces in "Damage_res " and
            // "Strength ", so renaming a node in the hierarchy makes Find return null and the
            // chained call throw NullReferenceException.
            var BottomTran = transform.Find("down").Find("quality");
            att = BottomTran.Find("Att").Find("Text").GetComponent<Text>();
            speed = BottomTran.Find("Speed").Find("Text").GetComponent<Text>();
            armor = BottomTran.Find("Armor").Find("Text").GetComponent<Text>();
            physicalRes = BottomTran.Find("Physical_res").Find("Text").GetComponent<Text>();
            magicRes = BottomTran.Find("Magic_res").Find("Text").GetComponent<Text>();
            damageRes = BottomTran.Find("Damage_res ").Find("Text").GetComponent<Text>();
            strength = BottomTran.Find("Strength ").Find("Text").GetComponent<Text>();
            agility = BottomTran.Find("Agility").Find("Text").GetComponent<Text>();
            intellect = BottomTran.Find("Intellect").Find("Text").GetComponent<Text>();
            lucky = BottomTran.Find("Lucky").Find("Text").GetComponent<Text>();
            
            transform.Find("up").Find("run").GetComponent<Button>().onClick.AddListener(OnEscape);
            transform.Find("up").Find("auto fight").GetComponent<Button>().onClick.AddListener(OnAutoFight);
            // Clicks are ignored while GameMgr's canEnter is false; otherwise the player attacks.
            enterBtn.onClick.AddListener(() =>
            {
                if(!GameMgr.GetMe().canEnter)
                    return;
                
                Game.RoleMgr.GetMe().Player.OnAttack();
            });
            
            // The instance is published before RoleMgr.Init, UpdateUi and the UI setup run, so
            // anything reached from those calls that uses GetMe already gets this scene.
            _instance = this;
            Game.RoleMgr.GetMe().Init();
            UpdateUi();
            InitShowInfo();
            UpdateCurSkills();
        }

        public void OnInit(Data.SceneGameData data, bool train, bool boss, bool special,bool elite)
        {
            // Music key is "battle" plus 1 for normal, 2 for elite and 3 for boss; boss is checked
            // last, so a fight flagged both elite and boss plays "battle3".
            int type = 1;
            if (elite)
            {
                type = 2;
            }
            if (boss)
            {
                type = 3;
            }
            Game.MusicMgr.GetMe().PlayMusicByName(Data.JsonDataMgr.GetMusicDataByNumber("battle" + type), true);
            
            isTrain = train;
            isBoss = boss;
            isSpecial = special;
            SceneGameData = data;
            // When no group config matches data.scene, no enemies are created and MonsterGroupData
            // keeps whatever value it already had.
            Data.MonsterGroupData monsterGroupConfigByName = Data.JsonDataMgr.GetMonsterGroupConfigByName(data.scene);
            if (monsterGroupConfigByName != null)
            {
                MonsterGroupData = monsterGroupConfigByName;
                Game.RoleMgr roleMgr = Game.RoleMgr.GetMe();
                foreach (KeyValuePair<string, string> pair in MonsterGroupData.Enemy)
                {
                    var name = pair.Value;
                    // Each entry's key is the spawn position as text and its value the role name;
                    // a key such as "3" spawns at position 3, and a non-numeric key makes
                    // Convert.ToInt32 throw. Every enemy gets the stage's monsterLevel.
                    var pos = Convert.ToInt32(pair.Key);
                    roleMgr.CreateRole(Role.Camp.enemy, name, pos,level:data.monsterLevel);
                }
            }
            
            UpdateCurWeapons();
            // Iterating over a copy of the Roles values means the loop is unaffected if OnStart
            // adds or removes roles.
            List<Role.BaseRole> list = new List<Role.BaseRole>(Game.RoleMgr.GetMe().Roles.Values);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].OnStart(null, null, 0f);
            }
            // Both this scene and the role manager are unpaused only after enemies and weapons are
            // in place, so the first Update already sees a complete battle.
            _isPause = false;
            Game.RoleMgr.GetMe().OnPause(false);
            Game.RoleMgr.GetMe().Player.ShowEnemyDes();
            
            // The hero panel starts on the role at position 5; if no hero stands there the panel
            // is hidden.
            ShowHeroInfo(5);
        }

        private void Update()
        {
            if (_isPause)
                return;

            // Role logic and effects advance only on unpaused frames, each by that frame's
            // deltaTime.
            Update_1f(Time.deltaTime);
        }

        private void Update_1f(float time)
        {
            Game.RoleMgr.GetMe().Update_1f(time);
            Game.RoleMgr.GetMe().Update_texiao(time);
        }

        private void UpdateCurWeapons()
        {
            // Slots "weapon bg1" to "weapon bg5" map to curEquips[0] to [4]; the first missing
            // slot ends the loop, and a null equip leaves its slot unchanged.
            for (int i = 1; i < 6; i++)
            {
                var slot = curEquips.Find("weapon bg" + i);
                if (slot == null)
                    return;
                var equipPro = Data.FileMgr.GameData.BackpackData.curEquips[i-1];
                if (equipPro != null)
                {
                    Game.SceneMgr.EquipUI( slot,equipPro);
                }
            }
        }

        public void UpdateCurSkills()
        {
            var skills = Game.RoleMgr.GetMe().Player.SkillControl.Skills;
            // Slots "skill bg1" to "skill bg7" map to Skills[0] to [6]; a missing slot is skipped,
            // and old cards are destroyed first so repeated calls do not stack cards.
            for (int i = 1; i <= 7; i++)
            {
                var slot = skillpack.Find("skill bg"+i);
                if(slot == null)
                    continue;
                foreach (Transform child in slot)
                {
                    Destroy(child.gameObject);
                }

                // A null skill or one without SkillData leaves the slot empty after its children
                // are cleared.
                var skill = skills[i-1];
                var data = skill?.SkillData;
                if (data != null)
                {
                    // The new card is stored on the skill as CardUi; weapon-type skills get no
                    // DragUI2, while every card gets a FightSkillUI bound to its skill.
                    var card = Game.SceneMgr.CardUI(slot,new Data.BackCard{SkillData = data});
                    if(card == null)
                        continue;
                    skill.CardUi = card;
                    if(data.Skill_type!=(int) Skill.Skills.Define.SKILL_TYPE.Weapon)
                        card.AddComponent<UI.Backpack.DragUI2>();
                    card.AddComponent<UI.Backpack.FightSkillUI>();
                    card.GetComponent<UI.Backpack.FightSkillUI>().Init(skill);
                }
            }
        }

        public void UpdateUi()
        {
            // The getters' return values are discarded here, so any refresh this triggers comes
            // from inside those getters.
            Role.Player player = Game.RoleMgr.GetMe().Player;
            player.GetCurAtt();
            player.GetCurArmor();
            player.GetCurPhysical_res();
            player.GetCurMagic_res();
            player.GetDamage_res();
            player.GetStrength();
            player.GetAgility();
            player.GetIntellect();
            player.GetLucky();
            player.GetCurSpeed();
        }

        /// <summary>
        /// 胜利
        /// </summary>
        public void OnWin()
        {
            // Pausing first stops Update from running role logic while every role gets OnEnd.
            OnPause(true);
            foreach (var item in Game.RoleMgr.GetMe().Roles)
            {
                item.Value.OnEnd(null, null, 0);
            }
            Role.Player player = Game.RoleMgr.GetMe().Player;
            var roleData = Data.FileMgr.GameData.HeroData;
            // Current HP and MP are saved capped at their maximums, e.g. curHp 120 with max 100
            // stores 100, while 80 stores 80.
            roleData.CurChangeValue.curHp = player.GetCurHp() < player.GetMaxHp()? player.GetCurHp():player.GetMaxHp();
            roleData.CurChangeValue.curMp = player.GetCurMp() < player.GetMaxMp()?player.GetCurMp():player.GetMaxMp();
            // Training fights do not advance the level; a special fight sets pass to 3 after the
            // reward screen has been opened.
            if (!isTrain)
                Data.FileMgr.NextLevel(isBoss);
            OnCardUI();
            if (isSpecial)
            {
                Data.FileMgr.GameData.CurGameRoundData.pass = 3;
            }
            
            Game.MusicMgr.GetMe().PlayMusicByName("win",false);
            
        }
        /// <summary>
        /// 卡牌ui
        /// </summary>
        public void OnCardUI()
        {
            // Rewards chain by chance: a card with probability Card_per, otherwise a weapon with
            // Weapon_per, otherwise experience. With Card_per 0.3 and Weapon_per 0.5 the odds are
            // 30% card, 0.7 × 0.5 = 35% weapon and 35% experience; a rate of 0 never picks that
            // reward.
            var rate = MonsterGroupData.Card_per;
            var random = UnityEngine.Random.Range(0f, 1f);
            if (random<rate)
            {
                Game.SceneMgr.ChooseCardUi(MonsterGroupData);
            }
            else
            {
                OnWeaponUI();
            }
            
        }
        
        /// <summary>
        /// 武器ui
        /// </summary>
        public void OnWeaponUI()
        {
            var rate =MonsterGroupData.Weapon_per;
            var random = UnityEngine.Random.Range(0f, 1f);
            if (random<rate)
            {
                Game.SceneMgr.ChooseWeaponUi(MonsterGroupData);
            }
            else
            {
                OnExpUI();
            }
        }

        /// <summary>
        /// 经验转换ui
        /// </summary>
        public void OnExpUI()
        {
            // Experience screen in its win form: first flag true, last flag false.
            Game.SceneMgr.ExpUi(true,SceneGameData,false);
        }
        
        /// <summary>
        /// 失败
        /// </summary>
        public void OnLose()
        {
            OnPause(true);
            // Losing refunds the stage's cost to tili, records the death and opens the experience
            // screen with its last flag true.
            Data.FileMgr.SetTili(Data.FileMgr.GetTili()+SceneGameData.cost);
            Data.FileMgr.SetDeadData();
            
            Game.SceneMgr.ExpUi(false,SceneGameData,true);
            Game.MusicMgr.GetMe().PlayMusicByName("die",false);
        }


        private void InitShowInfo()
        {
            // Each panel's button flips the quality and skill nodes together, so if they start in
            // different states they stay opposite.
            var heroRoot = heroInfo.Find("touxiang");
            var heroQuality = heroRoot.Find("quality");
            var heroSkill = heroRoot.Find("skill");
            
            //英雄缩放按钮
            heroRoot.Find("open").GetComponent<Button>().onClick.AddListener(() =>
            {
                heroQuality.gameObject.SetActive(!heroQuality.gameObject.activeSelf);
                heroSkill.gameObject.SetActive(! heroSkill.gameObject.activeSelf);
            });
            

            var enemyRoot = enemyInfo.Find("touxiang");
            var enemyQuality = enemyRoot.Find("quality");
            var enemySkill = enemyRoot.Find("skill");
            enemyRoot.Find("open").GetComponent<Button>().onClick.AddListener(() =>
            {
                enemyQuality.gameObject.SetActive(!enemyQuality.gameObject.activeSelf);
                enemySkill.gameObject.SetActive(!enemySkill.gameObject.activeSelf);
            });
        }

        /// <summary>
        /// 显示英雄信息
        /// </summary>
        /// <param name="pos"></param>
        public void ShowHeroInfo(int pos)
        {
            // Takes the first hero whose Pos matches; with no match TargetHero becomes null, the
            // panel is hidden, and the UpdateRole*Hero methods then do nothing.
            Role.BaseRole role = null;
            foreach (var item in Game.RoleMgr.GetMe().Heroes)
            {
                if (item.Value.Pos == pos)
                {
                    role = item.Value;
                    break;
                }
            }

            TargetHero = role;
            if (role == null)
            {
                heroInfo.gameObject.SetActive(false);
                return;
            }
        
            heroInfo.gameObject.SetActive(true);
            
            var root = heroInfo.Find("touxiang");
            UpdateRoleIcon( root,role);
            UpdateRoleDes(root,role);
        }

        /// <summary>
        /// 显示敌人信息
        /// </summary>
        /// <param name="pos"></param>
        public void ShowEnemyInfo(int pos)
        {
            // Same lookup over enemies; with no match TargetEnemy becomes null and the enemy panel
            // is hidden.
            Role.BaseRole role = null;
            foreach (var item in Game.RoleMgr.GetMe().Enemys)
            {
                if (item.Value.Pos == pos)
                {
                    role = item.Value;
                    break;
                }
            }
        
        
            TargetEnemy = role;
            if (role == null)
            {
                enemyInfo.gameObject.SetActive(false);
                return;
            }
        
            enemyInfo.gameObject.SetActive(true);
            
            var root = enemyInfo.Find("touxiang");
            UpdateRoleIcon( root,role);
            UpdateRoleDes(root,role);
        }

        /// <summary>
        /// 刷新英雄头像
        /// </summary>
        public void UpdateRoleIconHero()
        {
            // Keeps refreshing the last selected hero without searching positions again.
            if (TargetHero == null)
                return;
            
            var root = heroInfo.Find("touxiang");
            UpdateRoleIcon( root,TargetHero);
        }

        /// <summary>
        /// 刷新敌人头像
        /// </summary>
        public void UpdateRoleIconEnemy()
        {
            // Refreshes the icon of the enemy last chosen by ShowEnemyInfo, if any.
            if (TargetEnemy == null)
                return;
            
            var root = enemyInfo.Find("touxiang");
            UpdateRoleIcon( root,TargetEnemy);
        }
        
        public void UpdateRoleIcon(Transform root,Role.BaseRole role)
        {
            var image = root.Find("mask").Find("Image");
            // Loads "Image/" plus the role's Pic1 from Resources; if nothing loads as a Texture2D
            // the old sprite stays. The sprite covers the whole texture with its pivot at the
            // bottom-left corner.
            var texture2D = Resources.Load("Image/" + role.Config.Pic1) as Texture2D;
            if (texture2D != null)
            {
                var sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height),Vector2.zero);
                image.GetComponent<Image>().sprite = sprite;
            }
            
            // The role's shown skills are refreshed even when no icon was loaded.
            role.SkillControl.UpdateShowSkills();
        }

        /// <summary>
        /// 刷新英雄属性显示
        /// </summary>
        public void UpdateRoleDesHero()
        {
            // Refreshes only the text and bars of the last selected hero, not its icon.
            if (TargetHero == null)
                return;
            
            var root = heroInfo.Find("touxiang");
            UpdateRoleDes(root,TargetHero);
        }
        /// <summary>
        /// 刷新敌人属性显示
        /// </summary>
        public void UpdateRoleDesEnemy()
        {
            if (TargetEnemy == null)
                return;

            var root = enemyInfo.Find("touxiang");
            UpdateRoleDes(root,TargetEnemy);
        }

        /// <summary>
        /// 刷新角色属性显示
        /// </summary>
        public void UpdateRoleDes(Transform root,Role.BaseRole role)
        {
            var level = root.Find("Level");
            {
                // Level text comes from the role's config, not from a runtime getter.
                level.Find("Text").GetComponent<Text>().text = role.Config.level.ToString();
            }

            var info = root.Find("quality");
            {
                var attT = info.Find("Att");
                // Stats are floored, so 12.9 shows as ":12"; the three resistances are fractions
                // scaled by 100, so 0.255 shows as ":25%".
                attT.Find("Text").GetComponent<Text>().text = ":" + Mathf.FloorToInt(role.GetCurAtt());
        
                var speedt = info.Find("Speed");
                speedt.Find("Text").GetComponent<Text>().text = ":" + Mathf.FloorToInt(role.GetCurSpeed());
        
                var armort = info.Find("Armor");
                armort.Find("Text").GetComponent<Text>().text = ":" + Mathf.FloorToInt(role.GetCurArmor());
        
                var physical_res = info.Find("Physical_res");
                physical_res.Find("Text").GetComponent<Text>().text = ":"+ Mathf.FloorToInt(role.GetCurPhysical_res()*100) + "%";
        
                var magic_res = info.Find("Magic_res");
                magic_res.Find("Text").GetComponent<Text>().text =":"+Mathf.FloorToInt(role.GetCurMagic_res()*100) + "%";
        
                var damage_res = info.Find("Damage_res ");
                damage_res.Find("Text").GetComponent<Text>().text = ":"+Mathf.FloorToInt(role.GetDamage_res()*100) + "%";

                var strength = info.Find("Strength ");
                strength.Find("Text").GetComponent<Text>().text = ":"+Mathf.FloorToInt(role.GetStrength());
        
                var agility = info.Find("Agility");
                agility.Find("Text").GetComponent<Text>().text = ":"+Mathf.FloorToInt(role.GetAgility());
        
                var Intellect = info.Find("Intellect");
                Intellect.Find("Text").GetComponent<Text>().text = ":"+Mathf.FloorToInt(role.GetIntellect());
                
                var Lucky = info.Find("Lucky");
                Lucky.Find("Text").GetComponent<Text>().text = ":"+Mathf.FloorToInt(role.GetLucky());
            }
            
            //刷新血条
            role.RoleUi.SetHpBar(role.CurHp,role.GetMaxHp());
            //刷新蓝条
            role.RoleUi.SetMpBar(role.CurMp,role.GetMaxMp());
            //刷新护盾条
            role.RoleUi.SetSheildBar(role.GetCurSheild(),role.GetShield());
            
            //刷新buff列表
            role.BuffControl.UpdateActiveBuffs();
        }

        /// <summary>
        /// Escaping refunds the cost like a loss, but it does not pause the scene or record a
        /// death, and it opens the experience screen with its last flag false.
        /// </summary>
        private void OnEscape()
        {
            Data.FileMgr.SetTili(Data.FileMgr.GetTili()+SceneGameData.cost);
            Game.SceneMgr.ExpUi(false,SceneGameData,false);
            Game.MusicMgr.GetMe().PlayMusicByName("die",false);
        }

        /// <summary>
        /// Turns on auto fight, shows its UI and, if canEnter allows, has the player act at once.
        /// </summary>
        private void OnAutoFight()
        {
            Debug.Log("自动战斗!!!");
            
            autoFight = true;
            Game.SceneMgr.AutoFightUi();
            
            if(GameMgr.GetMe().canEnter)
                Game.RoleMgr.GetMe().Player.Action();
        }
    }
}
