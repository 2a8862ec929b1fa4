/*
 * Runs the pray event screen. It loads a PrayData record by the scene type and offers two paid
 * choices. Choice 1 checks gold and opens a skill-drop screen. Its gold is taken later through
 * Cost, and each payment raises the next price. Choice 2 spends a fixed amount of gold once for
 * luck. A static reference to the latest instance lets other screens reach this one.
 */
using Data;
using Entity;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class PraySceneUI : MonoBehaviour
    {
        public Image image;
        public Text text;
        public Button btn1;
        public Button btn2;
        public Button btn3;
        public Button btn4;
        private PrayData _event;
        private SceneGameData _sceneGameData;
        public Button exit;

        /// <summary>
        /// Set in Awake, so it points to the most recently woken instance.
        /// </summary>
        private static PraySceneUI _instance;

        public static PraySceneUI GetMe()
        {
            return _instance;
        }

        private void Awake()
        {
            _instance = this;
        }

        private void Tuichu()
        {
            SceneMgr.NextLevelScene();
        }

        /// <summary>
        /// Must be called before Init or any button is used, because those read _event. Listeners
        /// are added each time it runs, so a second call would bind them twice.
        /// </summary>
        public void UpdateUi(SceneGameData data)
        {
            _sceneGameData = data;
            _event = JsonDataMgr.GetPrayDataByName(data.type);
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

            Init();
            var texture2D = Resources.Load("Image/" + data.icon) as Texture2D;
            if (texture2D != null)
            {
                var spriteframe = Sprite.Create(texture2D,
                    new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);

                image.sprite = spriteframe;
            }
        }

        public void Init()
        {
            text.text = _event.Des2;
            (btn1.transform.Find("Text").GetComponent<Text>()).text = _event.Choose1.Des;
            (btn2.transform.Find("Text").GetComponent<Text>()).text = _event.Choose2.Des;
            btn1.gameObject.SetActive(true);
            btn2.gameObject.SetActive(true);
            btn3.gameObject.SetActive(false);
            btn4.gameObject.SetActive(false);
            UpdateCost();
        }

        /// <summary>
        /// Number of times choice 1 has been paid for on this screen. The price is Gold + Gold_up *
        /// goldCount. For example, with Gold 50 and Gold_up 20, the third purchase costs 50 + 20 *
        /// 2 = 90.
        /// </summary>
        private int goldCount = 0;

        private void UpdateCost()
        {
            (btn1.transform.Find("cost").GetComponent<Text>()).text =
                EventSceneUI.GetCostStr("Gold", (_event.Choose1.Gold + _event.Choose1.Gold_up * goldCount));
            (btn2.transform.Find("cost").GetComponent<Text>()).text =
                EventSceneUI.GetCostStr("Gold", (_event.Choose2.Gold));
        }

        /// <summary>
        /// Only checks that the player can afford it. No gold is taken here. Cost does the charge
        /// and the price increase.
        /// </summary>
        private void OnButton1()
        {
            if (_event.Choose1.Gold + _event.Choose1.Gold_up * goldCount > FileMgr.GetGold())
            {
                SceneMgr.MessageBox3Ui("金币不足!");
                return;
            }

            SceneMgr.SkillDropUi(_sceneGameData);
        }

        /// <summary>
        /// AddGold takes a signed amount by ref, so the price is negated to subtract it. The
        /// counter then goes up, and both the main scene and the price labels refresh.
        /// </summary>
        public void Cost()
        {
            float cost = _event.Choose1.Gold + _event.Choose1.Gold_up * goldCount;
            cost = -cost;
            FileMgr.AddGold(ref cost);
            goldCount++;
            Scene.MainScene.GetMe().UpdateUi();
            UpdateCost();
        }

        /// <summary>
        /// One-time choice at a fixed price that does not go up. The button is hidden after a
        /// successful purchase.
        /// </summary>
        private void OnButton2()
        {
            float cost = _event.Choose2.Gold;
            if (cost > FileMgr.GetGold())
            {
                SceneMgr.MessageBox3Ui("金币不足!");
                return;
            }

            cost = -cost;
            FileMgr.AddGold(ref cost);
            FileMgr.GameData.HeroData.EventProperty.Luck += _event.Choose2.Luck;
            SceneMgr.GetRewardUi("quality", "幸运+" + _event.Choose2.Luck);
            btn2.gameObject.SetActive(false);
            Scene.MainScene.GetMe().UpdateUi();
        }
    }
}
