/*
 * Runs the rest event screen. It loads a RestData record by the scene type and offers three
 * choices, each paid from the value returned by FileMgr.GetTili. Choice 1 restores HP and MP by a
 * fraction of the maximum. Choice 2 swaps a random eligible skill for its "_1" variant. Choice 3
 * raises the player level. Choices 2 and 3 get more expensive with each use through their own
 * counters, and UpdateCost keeps the price labels in step.
 */
using System.Collections.Generic;
using Data;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RestSceneUI : MonoBehaviour
    {
        public Image image;
        public Text text;
        public Button btn1;
        public Button btn2;
        public Button btn3;
        public Button btn4;
        private RestData _event;
        public Button exit;
        /// <summary>
        /// Uses of choices 2 and 3 on this screen. They start at zero for each new screen instance.
        /// </summary>
        private int _costUp1;
        private int _costUp2;

        private void Tuichu()
        {
            SceneMgr.NextLevelScene();
        }

        /// <summary>
        /// Must run before any button is used, because every handler reads _event.
        /// </summary>
        public void UpdateUi(SceneGameData data)
        {
            _event = JsonDataMgr.GetRestDataByName(data.type);
            var center = transform.Find("center").Find("Image");

            exit = center.Find("close").GetComponent<Button>();
            exit.onClick.AddListener(Tuichu);

            image = center.Find("Pic").GetComponent<Image>();
            text = center.Find("Text").GetComponent<Text>();
            btn1 = center.Find("choose1").GetComponent<Button>();
            btn2 = center.Find("choose2").GetComponent<Button>();
            btn3 = center.Find("choose3").GetComponent<Button>();
            btn4 = center.Find("choose4").GetComponent<Button>();
            btn1.onClick.AddListener(OnButton1);
            btn2.onClick.AddListener(OnButton2);
            btn3.onClick.AddListener(OnButton3);

            Init();
            var texture2D = Resources.Load("Image/" + data.icon) as Texture2D;
            if (texture2D != null)
            {
                var spriteframe = Sprite.Create(texture2D,
                    new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);

                image.sprite = spriteframe;
            }

            UpdateCost();
        }

        public void UpdateCost()
        {
            (btn1.transform.Find("cost").GetComponent<Text>()).text = EventSceneUI.GetCostStr("none", _event.Choose1.Cost);
            (btn2.transform.Find("cost").GetComponent<Text>()).text = EventSceneUI.GetCostStr("none", (_event.Choose2.Cost+_costUp1* _event.Choose2.Costup));
            (btn3.transform.Find("cost").GetComponent<Text>()).text = EventSceneUI.GetCostStr("none", (_event.Choose3.Cost + _costUp2 * _event.Choose3.Costup));
        }

        public void Init()
        {
            text.text = _event.Des2;
            (btn1.transform.Find("Text").GetComponent<Text>()).text = _event.Choose1.Des;
            (btn2.transform.Find("Text").GetComponent<Text>()).text = _event.Choose2.Des;
            (btn3.transform.Find("Text").GetComponent<Text>()).text = _event.Choose3.Des;
            btn1.gameObject.SetActive(true);
            btn2.gameObject.SetActive(true);
            btn3.gameObject.SetActive(true);
            btn4.gameObject.SetActive(false);
        }

        /// <summary>
        /// The cost is fixed. Recovery scales with the maximums, so with a max HP of 200 and Hp_rec
        /// of 0.3, HP goes up by 60. The popup shows floored values.
        /// </summary>
        private void OnButton1()
        {
            int curTi = FileMgr.GetTili();
            if (curTi < _event.Choose1.Cost)
            {
                SceneMgr.MessageBox3Ui("体力不足!");
                return;
            }

            FileMgr.SetTili(curTi - _event.Choose1.Cost);
            var player = RoleMgr.GetMe().Player;
            var hp = player.GetMaxHp() * _event.Choose1.Hp_rec;
            FileMgr.AddCurHp(hp);
            var mp = player.GetMaxMp() * _event.Choose1.Mp_rec;
            FileMgr.AddCurMp(mp);

            SceneMgr.GetRewardUi("quality", "生命值+" + Mathf.Floor(hp) + "\n" + "魔法值+" + Mathf.Floor(mp));
        }

        /// <summary>
        /// Looks only at slots 0 to 6 of curSkills, so that list must have at least seven entries.
        /// Empty slots and skills at level 3 or above are skipped. Eligibility is checked before
        /// stamina, so an ineligible player is not charged.
        /// </summary>
        private void OnButton2()
        {
            var dic = new Dictionary<int, SkillData>();
            var curSkills = FileMgr.GameData.BackpackData.curSkills;
            for (int i = 0; i < 7; i++)
            {
                var skillData = curSkills[i];
                if (skillData != null && skillData.Level < 3)
                {
                    dic.Add(i, skillData);
                }
            }

            if (dic.Count == 0)
            {
                SceneMgr.MessageBox3Ui("不符合条件");
                return;
            }

            int curTi = FileMgr.GetTili();
            var cost = _event.Choose2.Cost + _costUp1 * _event.Choose2.Costup;
            if (curTi < cost)
            {
                SceneMgr.MessageBox3Ui("体力不足!");
                return;
            }

            // The counter goes up and stamina is spent before the skill lookup below, so both stay
            // changed even if that lookup finds nothing.
            _costUp1++;
            UpdateCost();
            FileMgr.SetTili(curTi - cost);
            List<int> keys = new List<int>(dic.Keys);
            int h = Random.Range(0, keys.Count);
            var key = keys[h];
            var picked = dic[key];
            // Keeps Number up to and including its last "_" and appends the number 1, so "fire_2"
            // becomes "fire_1". A Number without "_" gives index -1 and just "1".
            var index = picked.Number.LastIndexOf("_", System.StringComparison.Ordinal);
            var skillName = picked.Number.Substring(0, index + 1) + 1;

            var skillDataByName = JsonDataMgr.GetSkillDataByName(skillName);
            if (skillDataByName == null) return;
            FileMgr.AddCard(skillDataByName);
            SceneMgr.GetRewardUi("card", skillDataByName.Des_name, null,
                skillDataByName.Pic1,
                new List<SkillData> {skillDataByName});
        }

        /// <summary>
        /// The price is Cost + _costUp2 * Costup. For example, with Cost 10 and Costup 5, the
        /// second use costs 15.
        /// </summary>
        private void OnButton3()
        {
            int curTi = FileMgr.GetTili();
            var cost = _event.Choose3.Cost + _costUp2 * _event.Choose3.Costup;
            if (curTi < cost)
            {
                SceneMgr.MessageBox3Ui("体力不足!");
                return;
            }

            _costUp2++;
            UpdateCost();

            FileMgr.SetTili(curTi - cost);
            FileMgr.AddPlayerLevel();
            Scene.MainScene.GetMe().UpdateUi();
            SceneMgr.GetRewardUi("quality", "等级+1");
        }
    }
}
