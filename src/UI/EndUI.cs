/*
 * Ends a run. Awake adds one to the round count, works out an experience reward from the round's
 * kills and the hero's level, and shows a summary. It then credits the reward through UpdateExp,
 * clears the hero data and saves. The ad button's callback credits the same reward a second time.
 * The end button walks through card-unlock screens before returning to the login scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;
using System;
using System.Text;

namespace UI
{
    public class EndUI : MonoBehaviour
    {
        public Slider slider;
        public Text text;
        private static EndUI _instance;
        public float Exp;
        public Button ad;
        public static EndUI GetMe()
        {
            return _instance;
        }
        void Awake()
        {
            _instance = this;
            var btn = transform.Find("center").Find("button").GetComponent<Button>();
            btn.onClick.AddListener(OnEnd);
            ad = transform.Find("movie").GetComponent<Button>();
            ad.onClick.AddListener(AdExp);
            FileMgr.AddGameRound();
            var roundData = FileMgr.GameData.CurGameRoundData;
            var playerData = FileMgr.GameData.HeroData;
            // The base reward is each kill tier's count times its rate, plus the hero level times
            // the player rate.
            float exp = roundData.common * CommonConfig.common_exp + roundData.elite * CommonConfig.elite_exp + roundData.boss * CommonConfig.boss_exp
                + playerData.level * CommonConfig.player_exp;
            var prayNum = FileMgr.GameData.SceneData.prayNum;
            // Each prayer halves the reward, so a base of 200 with prayNum 2 gives 200 × 0.25 =
            // 50.
            exp *= Mathf.Pow(0.5f, prayNum);
            Exp = exp;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("击杀普通怪物   x" + roundData.common);
            sb.AppendLine();
            sb.AppendLine("击杀精英怪物   x" + roundData.elite);
            sb.AppendLine();
            sb.AppendLine("击杀首领怪物   x" + roundData.boss);
            sb.AppendLine();
            sb.AppendLine("玩家等级   x" + playerData.level);
            sb.AppendLine();
            sb.AppendLine("祈求邪神   x" + prayNum);
            sb.AppendLine();
            sb.AppendLine("迷之勇士可用次数   +1");
            sb.AppendLine();
            sb.AppendLine("奖励经验值   +" + Exp);
            sb.AppendLine();
            text.text = sb.ToString();
            UpdateExp();
            // The pass count and the hero level are read before HeroData is cleared on the next
            // line, and the save then stores the cleared hero.
            num = FileMgr.GameData.CurGameRoundData.pass;
            FileMgr.GameData.HeroData = null;
            FileMgr.SaveGame();
        }
        /// <summary>
        /// Samples the level and the fill fraction (current exp over that level's required exp)
        /// before and after adding Exp, so SliderUI can animate from one state to the other.
        /// </summary>
        void UpdateExp()
        {
            var level1 = FileMgr.GameData.PlayerData.Level;
            var exp1 = FileMgr.GameData.PlayerData.Exp;
            var giftLevelData = JsonDataMgr.GetGiftLevelDataByName(level1);
            var slider1 = exp1 / (float)giftLevelData.Exp;
            FileMgr.AddPlayerExp(Exp);
            var level2 = FileMgr.GameData.PlayerData.Level;
            var exp2 = FileMgr.GameData.PlayerData.Exp;
            giftLevelData = JsonDataMgr.GetGiftLevelDataByName(level2);
            var slider2 = exp2 / (float)giftLevelData.Exp;
            slider.GetComponent<SliderUI>().Init(level1, level2, slider1, slider2);
        }
        public void AdExp()
        {
            Game.AdMgr.GetMe().ShowAd("end");
        }
        /// <summary>
        /// Runs UpdateExp again, so the ad grants Exp a second time. Hiding the button keeps it to
        /// one extra grant from this screen.
        /// </summary>
        public void AdCallback()
        {
            UpdateExp();
            ad.gameObject.SetActive(false);
        }
        public int num = 1;
        private void OnEnd()
        {
            // OnEnd passes itself as the unlock screen's callback, so each closed screen comes
            // back here and spends one more of num.
            bool ret = UnlockCardUi(OnEnd);
            if (!ret)
            {
                Game.SceneMgr.LoginScene();
            }
        }

        /// <summary>
        /// num is decremented before the check. With num 1, the first call shows the unlock screen
        /// and the call from its callback drops to -1 and returns false. With num 0 nothing is
        /// shown. An empty unlock list also returns false, which sends OnEnd to the login scene.
        /// </summary>
        public bool UnlockCardUi(Action func)
        {
            num--;
            if (num < 0)
            {
                return false;
            }
            var list = Game.DropMgr.GetUnlockCardList();
            if (list.Count > 0)
            {
                Game.SceneMgr.ChooseCardUnlockUi(list, func);
            }
            return list.Count > 0;
        }
    }
}
