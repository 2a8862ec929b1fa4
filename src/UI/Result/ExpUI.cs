/*
 * Shows the end-of-battle result. On a win it totals experience and gold from the fight's enemy
 * roles and counts defeated common, elite and boss roles in the round data. It then adds both
 * through FileMgr, shows the gold, feeds the slider the old and new levels and bar fractions, and
 * shows the win or lose banner. Its button goes to the main scene or the login scene according to
 * isLogin.
 */
using System;
using Data;
using Game;
using Scene;
using UI.Ready;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Result
{
    public class ExpUI : MonoBehaviour
    {

        public Slider slider;
        private static ExpUI _instance;
        private bool _isLogin;

        void Awake()
        {
            slider = this.transform.Find("center").Find("Slider").GetComponent<Slider>();
            this.transform.Find("center").Find("button").GetComponent<Button>().onClick.AddListener(() =>
            {
                // The button follows the isLogin flag, not the battle result.
                if (!_isLogin)
                {
                    SceneMgr.MainScene(true);
                }
                else
                {
                    SceneMgr.LoginScene();
                }
            });
        }

        public static ExpUI GetMe()
        {
            return _instance;
        }
        
        /// <summary>
        /// Returns before _instance is set if no FightScene exists, so GetMe stays null until a
        /// call gets past this check.
        /// </summary>
        public void UpdateUi(bool isWin, SceneGameData sceneGameData, bool isLogin)
        {
            if (FightScene.GetMe() == null)
            {
                return;
            }

            _instance = this;
            _isLogin = isLogin;
            float exp = 0;

            float gold = 0;
            MonsterGroupData monsterGroupData = FightScene.GetMe().MonsterGroupData;
            if (isWin)
            {
                foreach (var v in monsterGroupData.Enemy)
                {
                    if (v.Value.Equals("none"))
                    {
                        continue;
                    }
                    
                    RoleData roleData = JsonDataMgr.GetRoleDataByName(v.Value);
                    if (roleData != null)
                    {
                        // Each enemy gives Exp + Exp_add * Level, so Exp 10, Exp_add 2 and Level 3
                        // give 16; gold uses Price_win and Price_add the same way.
                        exp += roleData.Exp + roleData.Exp_add * roleData.Level;
                        gold += roleData.Price_win + roleData.Price_add * roleData.Level;
                        if(roleData.Type.Equals("common"))
                            FileMgr.GameData.CurGameRoundData.common++;
                        else if(roleData.Type.Equals("elite"))
                            FileMgr.GameData.CurGameRoundData.elite++;
                        else if(roleData.Type.Equals("boss"))
                            FileMgr.GameData.CurGameRoundData.boss++;
                    }
                }
            }
            
            exp *= sceneGameData.ExpPer;

            FileMgr.AddGold(ref gold);


            // AddGold takes gold by reference, so the label shows the value as it stands after
            // that call.
            this.transform.Find("jiesuan").Find("price").Find("Text").GetComponent<Text>().text = (int)gold + "";

            
            
            int lv = FileMgr.GameData.HeroData.level;
            float oldExp = FileMgr.GameData.CurGameRoundData.Exp;

            var cur = JsonDataMgr.GetLvDataByLevel(lv);
            // Level and bar fraction are read before AddRoleExp and again after it, so 30 points
            // of a 100-point level gives 0.3; reading both after the call would make the two
            // readings equal.
            float per = oldExp / cur.Exp;
            

            FileMgr.AddRoleExp(exp);

            var last = FileMgr.GameData.HeroData.level;
            float newExp = FileMgr.GameData.CurGameRoundData.Exp;
            var cur2 = JsonDataMgr.GetLvDataByLevel(last);
            float per2 = newExp / cur2.Exp;

            slider.GetComponent<SliderUI>().Init(lv, last, per, per2);


            Transform win = this.transform.Find("center").Find("win");
            Transform fail = this.transform.Find("center").Find("lose");
            
            win.gameObject.SetActive(isWin);
            fail.gameObject.SetActive(!isWin);
            
            
        }
    }
}
