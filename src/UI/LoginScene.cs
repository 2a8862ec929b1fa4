/*
 * Sets up the title screen: wires the continue, new game, maker and quit buttons plus settings,
 * shows the version and starts the menu music. GetMe returns the last instance whose Awake ran.
 */
using Data;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class LoginScene : MonoBehaviour
    {
        public Button btn1;
        public Button btn2;
        public Button btn3;
        public Button btn4;
        public Button btn5;

        private static LoginScene _instance;

        public static LoginScene GetMe()
        {
            return _instance;
        }

        private void Awake()
        {
            _instance = this;
            btn1.onClick.AddListener(Jixu);
            btn2.onClick.AddListener(Kaishi);
            btn4.onClick.AddListener(Zhizuo);
            btn5.onClick.AddListener(Tuichu);
            // The continue button is shown only when the save holds hero data.
            btn1.gameObject.SetActive(FileMgr.GameData.HeroData != null);
            transform.Find("right up").Find("setting").GetComponent<Button>().onClick.AddListener(SceneMgr.SettingUi);
            // The label reads 0. followed by the saved version; e.g. version 12 shows 0.12.
            transform.Find("left down").Find("Text").GetComponent<Text>().text = "版本号：0." + FileMgr.GameData.version;
            MusicMgr.GetMe().PlayMusicByName("scene", true);
            UpdateCost();
        }

        public void UpdateCost()
        {
            
        }

        public void Jixu()
        {
            SceneMgr.MainScene(false);
        }
        
        public void Kaishi()
        {
            SceneMgr.ChoiceScene();
        }
        
        public void Zhizuo()
        {
            SceneMgr.MakerScene();
        }
        
        public void Tuichu()
        {
            // Quitting needs confirmation: Application.Quit runs only from the message box
            // callback.
            SceneMgr.MessageBoxUi("是否退出游戏?", Application.Quit);
        }

        private void Update()
        {
            // On Android the back key opens the same quit prompt.
            if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
            {
                Tuichu();
            }
        }
    }
}
