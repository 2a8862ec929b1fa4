/*
 * Runs the main map screen and keeps it in step with the saved game state in FileMgr.GameData,
 * which every method reads and many write. Awake caches child UI parts, wires the buttons and may
 * grant a one-time card reward. OnInit saves, rebuilds the player and fills the skill icon panel,
 * music and floor labels. UpdateUi refreshes the background, stats, level bar, gold, scene entries
 * and hp/mp bars. OnPray and AdBoss only open a confirm box that shows an ad; the matching
 * AdCallback and AdBossCallback apply the effect and set the pray or boss flag that blocks a
 * repeat.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Data;
using UI;
using Game;
using Role;


namespace Scene
{
    public class MainScene : MonoBehaviour
    {
        /// <summary>
        /// Found by path in Awake rather than set in the Inspector; UpdateUi also uses its parent
        /// to reach the gold label.
        /// </summary>
        [HideInInspector] public Button btn4;
        
        [HideInInspector] public Button btn5;

        public Text att;

        public Text armor;

        public Text strength;

        public Text agility;

        public Text intellect;

        public Text lucky;

        public Transform skillPanel;
        
        [HideInInspector] public Image icon;

        [HideInInspector] public Transform hp;

        [HideInInspector] public Transform mp;

        public Text tili;

        public Transform sceneUI;

        /// <summary>
        /// Set in Awake, so the last MainScene to wake replaces it, and GetMe returns null before
        /// any has woken.
        /// </summary>
        private static MainScene _instance;

        /// <summary>
        /// OnInit resets this to -1.
        /// </summary>
        public int curSceneId = 0;

        private Animator _animaTili;

        public static MainScene GetMe()
        {
            return _instance;
        }

        void Awake()
        {
            // Assigned first so GetMe already returns this object for anything called during the
            // rest of Awake.
            _instance = this;
            // These paths must match the prefab hierarchy exactly; Transform.Find returns null on
            // a miss, and the next chained Find then throws.
            icon = transform.Find("leftup").Find("touxiang").Find("mask").Find("Image").GetComponent<Image>();
            hp = transform.Find("leftup").Find("bloodbar").Find("blood");
            mp = transform.Find("leftup").Find("bloodbar").Find("mana");
            
            btn4 = transform.Find("right down").Find("Pack").GetComponent<Button>();
            btn5 = transform.Find("right up").Find("Button").GetComponent<Button>();
            btn4.onClick.AddListener(Beibao);
            btn5.onClick.AddListener(Tuichu);
            
            transform.Find("leftup").Find("Pray").GetComponent<Button>().onClick.AddListener(OnPray);
            transform.Find("left down").Find("wenhao").GetComponent<Button>().onClick.AddListener(SceneMgr.PropertyDesUi);
            
            // One-time gift: it runs only when CanRound is positive and taked is still zero, and
            // both are changed before the reward so a later Awake skips it.
            if(FileMgr.GameData.PlayerData.CanRound > 0)
            {
                if (FileMgr.GameData.PlayerData.taked > 0)
                {
                    return;
                }
                FileMgr.GameData.PlayerData.CanRound = 0;
                FileMgr.GameData.PlayerData.taked++;
                // Each drawn card is stored through FileMgr.AddCard before the same list is handed
                // to the reward panel.
                List<SkillData> curSkills = DropMgr.GetCardList("cr17",1,true);
                foreach (SkillData skillData in curSkills)
                {
                    FileMgr.AddCard(skillData);
                }
                SceneMgr.GetRewardUi("card", null, null, null, curSkills,null,null,"礼物");
            }
        }
        
        public void OnInit()
        {
            // The save happens before the player is rebuilt and the UI refreshed.
            FileMgr.SaveGame();
            curSceneId = -1;
            RoleMgr.GetMe().CreatePlayer();
            UpdateUi();
            //背包遗物ui
            List<SkillData> skills = FileMgr.GameData.BackpackData.curSkills;
            // Destroy is deferred to the end of the frame, so the old icons are still children
            // while this loop runs.
            foreach (Transform child in skillPanel)
            {
                Destroy(child.gameObject);
            }

            // Indexes 0 to 6 are skipped, so only the eighth skill onward gets an icon; with 10
            // skills, icons are made for indexes 7, 8 and 9.
            for (int i = 0; i < skills.Count; i++)
            {
                if (i < 7)
                {
                    continue;
                }
                SkillData skillData = skills[i];
                if (skillData == null)
                {
                    continue;
                }
                // worldPositionStays is true, so the local position is zeroed afterwards to put
                // the icon at the panel origin.
                GameObject go = Instantiate(Resources.Load("Profabs/skillicon"), skillPanel, true) as GameObject;
                if (go == null)
                {
                    continue;
                }
                go.transform.localPosition = Vector3.zero;
                go.AddComponent<SkillIconUI>();
                go.GetComponent<SkillIconUI>().UpdateUi(skillData);
            }

            // The music key is "scene" plus the current scene value, so scene 3 looks up "scene3".
            MusicMgr.GetMe().PlayMusicByName(JsonDataMgr.GetMusicDataByNumber("scene"+FileMgr.GameData.SceneData.scene), true);

            // 里程碑
            transform.Find("down").Find("num").GetComponent<Text>().text = Convert.ToString(FileMgr.GameData.SceneData.scenes.Count);
            // 场景名称
            SceneData sceneData = JsonDataMgr.GetSceneConfigByName("scene_" + FileMgr.GameData.SceneData.scene);
            // The name label keeps its old text when no config matches "scene_" plus the scene
            // value.
            if (sceneData != null)
            {
                transform.Find("down").Find("Text").GetComponent<Text>().text = sceneData.DesName;
            }
        }

        public void Beibao()
        {
            SceneMgr.BeibaoUi();
        }
        
        public void Tuichu()
        {
            // Leaving for the login scene happens only in the confirm callback; null is passed for
            // the other callback.
            SceneMgr.MessageBoxUi("是否退出当前游戏?",
                () =>
                {
                    SceneMgr.LoginScene();
                },
                null
            );
        }
        
        public void UpdateUi()
        {
            // bg names a texture under Resources/Image; when it does not load, both UI backgrounds
            // and the battle background keep their old sprites.
            string bg = FileMgr.GameData.SceneData.bg;
            Texture2D tex = Resources.Load("Image/" + bg) as Texture2D;
            if (tex != null)
            {
                // UI images get a bottom-left pivot, while the battle sprite uses a centred pivot
                // (0.5, 0.5) because a SpriteRenderer draws around its pivot.
                Sprite newSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                transform.Find("bg").Find("bg1").GetComponent<Image>().sprite = newSprite;
                transform.Find("bg").Find("bg2").GetComponent<Image>().sprite = newSprite;

                // The name must match the scene object exactly, including its trailing space.
                GameObject battle = GameObject.Find("Battle ");
                Sprite battleSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f,0.5f));
                battle.transform.Find("Bg").GetComponent<SpriteRenderer>().sprite = battleSprite;
            }

            Player player = RoleMgr.GetMe().Player;

            // With no player, only the background is refreshed; stats, level, gold, scene list,
            // bars and the pray button are skipped.
            if (player == null)
            {
                return;
            }
            // These getters are called for their effect on the player; their return values are not
            // used here.
            player.GetCurAtt();
            player.GetCurArmor();
            player.GetCurPhysical_res();
            player.GetCurMagic_res();
            player.GetDamage_res();
            player.GetStrength();
            player.GetAgility();
            player.GetIntellect();
            player.GetLucky();

            tili.text = Convert.ToString(FileMgr.GetTili());
            
            Texture2D tex1 = Resources.Load("Image/" + player.Config.Pic1) as Texture2D;
            if (tex1 != null)
            {
                var newSprite1 = Sprite.Create(tex1, new Rect(0, 0, tex1.width, tex1.height), Vector2.zero);
                icon.sprite = newSprite1;
            }

            Transform touxiang = transform.Find("leftup").Find("touxiang");
            Transform lvUi = touxiang.Find("Level");
            lvUi.Find("Text").GetComponent<Text>().text = Convert.ToString(player.Config.level);
            
            // The bar fill is the current round's Exp over the Exp needed for level+1; with no
            // data for that level, per stays 1 and the bar shows full.
            LvData lvData = JsonDataMgr.GetLvDataByLevel(player.Config.level+1);
            float per = 1.0f;
            if (lvData != null)
            {
                per = FileMgr.GameData.CurGameRoundData.Exp / lvData.Exp;
            }

            lvUi.Find("LvPer").GetComponent<Image>().fillAmount = per;
            
            btn4.transform.parent.Find("price").Find("Text").GetComponent<Text>().text = FileMgr.GetGoldStr();
            
            UpdateScene();
            UpdateHp();

            Button pray = transform.Find("leftup").Find("Pray").GetComponent<Button>();
            // The button is only hidden here and never re-shown in this class, so once pray is set
            // it stays hidden.
            if (FileMgr.GameData.SceneData.pray > 0)
            {
                pray.gameObject.SetActive(false);
            }
        }

        public void UpdateHp()
        {
            // With no player, the method returns before CreatePlayer is called.
            Player player = RoleMgr.GetMe().Player;
            if (player == null)
            {
                return;
            }
            // The player is rebuilt before values are read.
            RoleMgr.GetMe().CreatePlayer();
            // Read again because CreatePlayer may have replaced the Player held in the first
            // reference.
            player = RoleMgr.GetMe().Player;
            Transform bloodNum = hp.parent.Find("blood_num");
            // The shield text is cleared and the "Text (1)" child hidden on every refresh.
            bloodNum.Find("shield").GetComponent<Text>().text = "";
            bloodNum.Find("Text (1)").gameObject.SetActive(false);
            // Displayed values are clamped to the max; for example, hp 130 with max 120 shows
            // 120/120 and a full bar.
            float curHp = 0;
            if (player.GetCurHp() < player.GetMaxHp())
            {
                curHp = player.GetCurHp();
            }
            else
            {
                curHp = player.GetMaxHp();
            }
            float curMp = 0;
            if (player.GetCurMp() < player.GetMaxMp())
            {
                curMp = player.GetCurMp();;
            }
            else
            {
                curMp = player.GetMaxMp();
            }
            // Floored before printing, so 57.8 shows as 57; InvariantCulture keeps the digits free
            // of locale formatting.
            bloodNum.Find("hp").GetComponent<Text>().text = Mathf.Floor(curHp).ToString(CultureInfo.InvariantCulture);
            bloodNum.Find("maxhp").GetComponent<Text>().text = Mathf.Floor(player.GetMaxHp()).ToString(CultureInfo.InvariantCulture);
            
            Transform manaNum = hp.parent.Find("mana_num");
            manaNum.Find("mp").GetComponent<Text>().text = Mathf.Floor(curMp).ToString(CultureInfo.InvariantCulture);
            manaNum.Find("maxmpp").GetComponent<Text>().text = Mathf.Floor(player.GetMaxMp()).ToString(CultureInfo.InvariantCulture);
            
            // The bar's x scale is the fill ratio times its base scale (0.1 for hp, 0.07 for mp);
            // half hp gives x = 0.05.
            var xz = curHp / player.GetMaxHp() * 0.1f;
            var mpxz = curMp / player.GetMaxMp() * 0.07f;
            hp.localScale = new Vector3(xz,0.1f,0.1f);
            mp.localScale = new Vector3(mpxz,0.07f,0.07f);
        }

        public void UpdateScene()
        {
            // The count is taken first, and because Destroy is deferred, every index stays valid
            // for the whole loop.
            int count = sceneUI.childCount;
            for (int i = 0; i < count; i++)
            {
                Destroy(sceneUI.GetChild(i).gameObject);
            }

            List<SceneGameData> sceneGameDatas = FileMgr.GameData.SceneData.scenes;
            // Builds at most GetSceneCountEx entries and stops early when the scene list is
            // shorter; each entry receives its slot index i.
            int shownCount = FileMgr.GetSceneCountEx();
            for (var i = 0; i < shownCount; i++)
            {
                if (sceneGameDatas.Count <= i)
                {
                    break;
                }
                SceneMgr.SceneUI(sceneUI, i, sceneGameDatas[i]);
            }
        }

        public void DeleteSceneUI(int index)
        {
            // Rather than editing entries in place, the change goes through FileMgr and the main
            // scene is reloaded with SceneMgr.MainScene(false).
            FileMgr.CurLevel1Change(index, false);
            SceneMgr.MainScene(false);
        }

        public void OnPray()
        {
            // The pray flag is set in AdCallback, not here, so cancelling the ad leaves the prayer
            // available.
            if (FileMgr.GameData.SceneData.pray > 0)
            {
                SceneMgr.MessageBox3Ui("已经祈祷过了");
                return;
            }
            SceneMgr.MessageBoxUi("是否向未知的神明祈求帮助?(观看广告恢复状态)",
                () =>
                {
                    AdMgr.GetMe().ShowAd("main");
                },
                null
            );
        }

        public void AdCallback()
        {
            // Both flags change before the player check, so the prayer counts as used even when no
            // player exists.
            FileMgr.GameData.SceneData.pray = 1;
            FileMgr.GameData.SceneData.prayNum++;

            Player player = RoleMgr.GetMe().Player;
            if (player == null)
            {
                return;
            }
            // Restores a share of each max; for example, with pray_recoverPer 0.3 and max hp 200,
            // 60 hp is added.
            float addHp = player.GetMaxHp() * CommonConfig.pray_recoverPer;
            float addMp = player.GetMaxMp() * CommonConfig.pray_recoverPer;
            FileMgr.AddCurHp(addHp);
            FileMgr.AddCurMp(addMp);
            // The reward text shows floored amounts, while the full float values are added.
            SceneMgr.GetRewardUi("quality", "生命值+" + Mathf.Floor(addHp).ToString() + "\n魔法值+" + Mathf.Floor(addMp).ToString(), null, null, null, null, null, null);
        }

        public void AdBoss()
        {
            // Once boss is set, this returns without any message, unlike OnPray.
            if (FileMgr.GameData.SceneData.boss > 0)
            {
                return;
            }
            SceneMgr.MessageBoxUi("是否观看广告切换首领（每层限一次）",
                () =>
                {
                    AdMgr.GetMe().ShowAd("boss");
                },
                null
            );
        }

        public void AdBossCallback()
        {
            FileMgr.GameData.SceneData.boss = 1;
            List<SceneGameData> sceneGameDatas = FileMgr.GameData.SceneData.scenes;
            // Every scene whose type contains "boss_" is rerolled from the start with count 0.
            foreach (var scene in sceneGameDatas)
            {
                if (scene.type.IndexOf("boss_",StringComparison.Ordinal) > -1)
                {
                    GetSceneData(scene,0);
                }
            }
            // Existing entries are refreshed in place up to the shorter of the child count and the
            // scene list, rather than rebuilt as UpdateScene does.
            int count = sceneUI.childCount;
            for (int i = 0; i < count; i++)
            {
                if (sceneGameDatas.Count <= i)
                {
                    break;
                }
                sceneUI.GetChild(i)?.GetComponent<UI.SceneUI>()?.UpdateUi(i,sceneGameDatas[i]);
            }
        }

        /// <summary>
        /// Rerolls the scene to a random group from its enemy list and retries when the draw equals
        /// the current group; calls with count 0 to 10 draw, so after 11 matching draws the scene
        /// is left unchanged.
        /// </summary>
        public void GetSceneData(SceneGameData scene,int count)
        {
            if (count++ > 10)
            {
                return;
            }
            
            EnemyListData enemyListData = JsonDataMgr.GetEnemyListDataConfigByName(scene.type);
            if (enemyListData == null)
            {
                return;
            }
            List<string> valueList = new List<string>();
            foreach (var kv in enemyListData.Enemy_group)
            {
                // Entries equal to "none" are never drawn.
                if (kv.Value.Equals("none"))
                {
                    continue;
                }
                valueList.Add(kv.Value);
            }
            int index = UnityEngine.Random.Range(0, valueList.Count);
            if (scene.scene == valueList[index])
            {
                GetSceneData(scene,count);
                return;
            }
            
            // Cost, tip and button text are copied only once a different group is drawn; des and
            // icon also need a monster group config, otherwise they keep their old values.
            scene.scene = valueList[index];
            scene.cost = enemyListData.Tili_cost;
            scene.closeTip = enemyListData.Close_tip;
            scene.Button_text = enemyListData.Button_text;
            
            MonsterGroupData monsterGroupData = JsonDataMgr.GetMonsterGroupConfigByName(scene.scene);
            if (monsterGroupData == null)
            {
                return;
            }
            scene.des = monsterGroupData.des;
            scene.icon = monsterGroupData.pic;
        }

        void Update()
        {
            // On Android the back key, which Unity reports as Escape, opens the same exit prompt
            // as btn5.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    Tuichu();
                }
            }
        }
    }
}
