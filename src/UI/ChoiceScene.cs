/*
 * Runs the hero selection screen before a run: the hero list, the stat readout, the two hero
 * gifts, a difficulty picker and the gift-point marker. Awake wires every button, reads the saved
 * difficulty into _gameNum, builds the list and selects its first entry through UpdateUi, which
 * stores _hero. Jixu checks that hero's unlock rule, starts a new run from the gift data, saves
 * the difficulty and opens the main scene. Two ad callbacks add a run charge or a secret hero use
 * to the save.
 */
using System;
using System.Linq;
using Data;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = System.Random;

namespace UI
{
    public class ChoiceScene : MonoBehaviour
    {
        public Button btn1;
        public Button btn2;
        public Button btn3;
        public Transform content;

        public Text strength;
        public Text agility;
        public Text intellect;
        public Text luck;

        public Transform gift1;
        public Transform gift2;
        private static ChoiceScene _instance;

        /// <summary>
        /// Hero currently shown; Jixu does nothing while it is null.
        /// </summary>
        private RoleData _hero;
        /// <summary>
        /// Difficulty index 0..3 chosen on this screen; it is saved only when a run starts.
        /// </summary>
        private int _gameNum = 0;

        public static ChoiceScene GetMe()
        {
            return _instance;
        }

        private void Awake()
        {
            btn1 = transform.Find("center").Find("gift").GetComponent<Button>();
            btn2 = transform.Find("center").Find("jixu").GetComponent<Button>();
            btn3 = transform.Find("center").Find("close").GetComponent<Button>();
            transform.Find("center").Find("nandu").Find("zuo").GetComponent<Button>().onClick.AddListener(OnLeft);
            transform.Find("center").Find("nandu").Find("you").GetComponent<Button>().onClick.AddListener(OnRight);
            transform.Find("center").Find("tujian").GetComponent<Button>().onClick.AddListener(SceneMgr.BookScene);
            transform.Find("center").Find("movie").GetComponent<Button>().onClick.AddListener(Ad);
            // With a charge already stored, the ad button is hidden.
            if (FileMgr.GameData.PlayerData.CanRound > 0)
            {
                transform.Find("center").Find("movie").gameObject.SetActive(false);
            }
            _instance = this;
            btn1.onClick.AddListener(Tianfu);
            btn2.onClick.AddListener(Jixu);
            btn3.onClick.AddListener(Tuichu);
            // The saved difficulty is the starting point of the picker.
            _gameNum = FileMgr.GameData.PlayerData.difficulty;
            Init();
            ShowStr();
            UpdateGift();
            MusicMgr.GetMe().PlayMusicByName("scene", true);
        }

        public void UpdateGift()
        {
            var giftImage = btn1.transform.Find("Image").gameObject;
            // Player level acts as the point budget, and each of gift1..gift8 spends Cost times
            // its taken count. Example: level 5 with gift1 costing 2 taken once leaves 3, so the
            // marker shows. The gifts dictionary must hold all eight keys, or the indexer throws.
            var points = FileMgr.GameData.PlayerData.Level;
            for (var i = 1; i <= 8; i++)
            {
                var key = "gift" + i;
                var gift = JsonDataMgr.GetGiftDataByName(key);
                var num = FileMgr.GameData.GameGiftData.gifts[key];
                points -= gift.Cost * num;
            }
            giftImage.SetActive(points > 0);
        }

        private void Init()
        {
            var list = JsonDataMgr.RoleConfig.hero_config;
            // Only entries of type hero get a widget, but list[0] is selected first whatever its
            // type.
            foreach (var hero in list.Where(hero => hero.Type.Equals("hero")))
            {
                SceneMgr.PlayerUI(content, hero);
            }
            UpdateUi(list[0]);
        }

        private void UpdateGift(RoleData data)
        {
            // The icon component is added once and reused on later selections.
            if (gift1.GetComponent<SkillIconUI>() == null)
            {
                gift1.gameObject.AddComponent<SkillIconUI>();
            }
            var skill1 = JsonDataMgr.GetSkillDataByName(data.Gift["Gift1"]);
            var image = gift1.GetComponent<Image>();
            var card2D = Resources.Load("Image/" + skill1.Pic1) as Texture2D;
            if (card2D != null)
            {
                var s = Sprite.Create(card2D, new Rect(0, 0, card2D.width, card2D.height), Vector2.zero);
                image.sprite = s;
            }
            gift1.GetComponent<SkillIconUI>().UpdateUi(skill1);
            if (gift2.GetComponent<SkillIconUI>() == null)
            {
                gift2.gameObject.AddComponent<SkillIconUI>();
            }
            var skill2 = JsonDataMgr.GetSkillDataByName(data.Gift["Gift2"]);
            image = gift2.GetComponent<Image>();
            card2D = Resources.Load("Image/" + skill2.Pic1) as Texture2D;
            if (card2D != null)
            {
                var s = Sprite.Create(card2D, new Rect(0, 0, card2D.width, card2D.height), Vector2.zero);
                image.sprite = s;
            }
            gift2.GetComponent<SkillIconUI>().UpdateUi(skill2);
            // The second gift starts locked and opens when the save holds a count of at least 1
            // for this hero.
            gift2.Find("lock").gameObject.SetActive(true);
            if (FileMgr.GameData.PlayerData.Heroes.ContainsKey(data.Name) && FileMgr.GameData.PlayerData.Heroes[data.Name] >= 1)
            {
                gift2.Find("lock").gameObject.SetActive(false);
            }
        }

        public void Jixu()
        {
            if (_hero == null)
            {
                return;
            }
            var gameRoundNum = FileMgr.GameData.PlayerData.GameRoundNum;
            // The secret hero needs a stored use and spends one here. Every other hero needs an
            // unlock value no higher than the played round count.
            if (_hero.Name.Equals(CommonConfig.secretHero))
            {
                if (FileMgr.GameData.PlayerData.secretHero <= 0)
                {
                    SceneMgr.MessageBox3Ui(_hero.Desname + "没有满足使用条件");
                    return;
                }
                FileMgr.GameData.PlayerData.secretHero--;
            }
            else
            {
                // A hero that fails its check gets a message box, and nothing in the save changes.
                if (_hero.unlock > gameRoundNum)
                {
                    SceneMgr.MessageBox3Ui(_hero.Desname + "没有满足使用条件");
                    return;
                }
            }
            var gameGift = FileMgr.GameData.GameGiftData;
            // The new run's data must exist before the gift rewards below are written into it.
            FileMgr.NewCurGameData(gameGift, _hero.Name);
            var key = "gift1";
            var gift = JsonDataMgr.GetGiftDataByName(key);
            // Starting gold is gift1's taken count times its reward number; e.g. 2 times 100 adds
            // 200.
            FileMgr.GameData.CurGameRoundData.Gold += gameGift.gifts[key] * gift.Reward.Num;
            key = "gift5";
            gift = JsonDataMgr.GetGiftDataByName(key);
            var num = gameGift.gifts[key];
            if (num > 0)
            {
                // gift5 and gift6 pass their taken count and Reward.Other to DropMgr, and every
                // returned item is stored. A count of 0 grants nothing.
                var list = DropMgr.GetWeaponList(gift.Reward.Other, num, 0);
                foreach (var property in list)
                {
                    FileMgr.AddEquip(property);
                }
            }
            key = "gift6";
            gift = JsonDataMgr.GetGiftDataByName(key);
            num = gameGift.gifts[key];
            if (num > 0)
            {
                var list = DropMgr.GetCardList(gift.Reward.Other, num, true);
                foreach (var property in list)
                {
                    FileMgr.AddCard(property);
                }
            }
            FileMgr.GameData.PlayerData.taked = 0;
            // The chosen difficulty is saved only now, so leaving the screen keeps the old value.
            FileMgr.GameData.PlayerData.difficulty = _gameNum;
            SceneMgr.MainScene();
        }

        public void Ad()
        {
            AdMgr.GetMe().ShowAd("login");
        }

        public void AdCallback()
        {
            // Grants a run charge and hides the ad button, which matches the check in Awake.
            FileMgr.GameData.PlayerData.CanRound++;
            transform.Find("center").Find("movie").gameObject.SetActive(false);
        }

        public void AdCallback2()
        {
            // Adds a secret hero use and redraws every hero widget so that each reflects it.
            FileMgr.GameData.PlayerData.secretHero++;
            foreach (Transform t in content)
            {
                var ui = t.GetComponent<Ready.PlayerUI>();
                if (ui != null)
                {
                    ui.UpdateUi2();
                }
            }
        }

        private void ShowStr()
        {
            string str;
            // Each index 0..3 has its own label; any other value shows an empty one.
            switch (_gameNum)
            {
                case 0:
                    str = "简单";
                    break;
                case 1:
                    str = "普通";
                    break;
                case 2:
                    str = "困难";
                    break;
                case 3:
                    str = "炼狱";
                    break;
                default:
                    str = "";
                    break;
            }
            transform.Find("center").Find("nandu").Find("Text").GetComponent<Text>().text = str;
            // Both arrows are shown, then the left one is hidden at the lowest index and the right
            // one at the last unlocked index, difficultyLock minus 1.
            transform.Find("center").Find("nandu").Find("zuo").gameObject.SetActive(true);
            transform.Find("center").Find("nandu").Find("you").gameObject.SetActive(true);
            if (_gameNum == 0)
            {
                transform.Find("center").Find("nandu").Find("zuo").gameObject.SetActive(false);
            }
            if (_gameNum == FileMgr.GameData.PlayerData.difficultyLock - 1)
            {
                transform.Find("center").Find("nandu").Find("you").gameObject.SetActive(false);
            }
        }

        private void OnLeft()
        {
            // Steps down and clamps at 0.
            _gameNum--;
            if (_gameNum < 0)
            {
                _gameNum = 0;
            }
            ShowStr();
        }

        private void OnRight()
        {
            var num = _gameNum + 1;
            var lockNum = FileMgr.GameData.PlayerData.difficultyLock;
            // The next index must stay below difficultyLock and be no higher than 3. Example: with
            // difficultyLock 2 and the index at 1, the next value 2 is refused.
            if (num >= lockNum)
            {
                return;
            }
            if (num > 3)
            {
                return;
            }
            _gameNum = num;
            ShowStr();
        }

        public void Tianfu()
        {
            SceneMgr.TianfuUi();
        }

        public void Tuichu()
        {
            SceneMgr.LoginScene();
        }

        public void UpdateUi(RoleData data)
        {
            _hero = data;
            // Each stat line shows the base value and its per-level gain as rich text; luck has no
            // gain.
            var str = "<size=30>" + data.Quality["Strength"] + "</size><size=30><color=#1BFF00>(+" + data.Quality["Strength_add"] + "/级)</color> </size>";
            strength.text = str;
            str = "<size=30>" + data.Quality["Agility"] + "</size><size=30><color=#1BFF00>(+" + data.Quality["Agility_add"] + "/级)</color> </size>";
            agility.text = str;
            str = "<size=30>" + data.Quality["Intellect"] + "</size><size=30><color=#1BFF00>(+" + data.Quality["Intellect_add"] + "/级)</color> </size>";
            intellect.text = str;
            str = "<size=30>" + data.Quality["Lucky"] + "</size>";
            luck.text = str;
            UpdateGift(data);
            UpdateSelect(data);
        }

        private void UpdateSelect(RoleData data)
        {
            foreach (Transform t in content)
            {
                var tex = t.Find("texiao").gameObject;
                tex.SetActive(false);
                // Only the widget whose roleData matches the selected hero keeps its highlight.
                if (t.GetComponent<Ready.PlayerUI>().roleData == data)
                {
                    tex.SetActive(true);
                }
            }
        }

        private void Update()
        {
            // On Android the back key leaves for the login scene.
            if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
            {
                Tuichu();
            }
        }
    }
}
