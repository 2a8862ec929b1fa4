/*
 * Wraps the TGSDK ad SDK as one shared object. Init starts the SDK, preloads ads and registers its
 * four callbacks. ShowAd maps a short scene key to an ad scene id and shows the ad when the SDK
 * reports it ready. The success callback sends the reward to the scene or UI object that matches
 * that id, then saves the game. The callbacks share a failure counter that success resets and
 * that, after enough failures, grants the reward anyway.
 */
using Scene;
using Together;
using UI;
using UnityEngine;

namespace Game
{
    public class AdMgr
    {
        public const string ID = "YOUR_TGSDK_APP_ID";

        public const string login = "YOUR_LOGIN_SCENE_ID"; //开始按钮下的横幅
        public const string main = "YOUR_MAIN_SCENE_ID"; //下一关按钮下的横幅
        public const string end = "YOUR_END_SCENE_ID"; //商店下的横幅结算
        public const string choose = "YOUR_CHOOSE_SCENE_ID"; //选牌页面
        public const string boss = "YOUR_BOSS_SCENE_ID"; //boss奖励存横幅


        /// <summary>
        /// Single shared instance returned by GetMe, created on first use of the class.
        /// </summary>
        private static readonly AdMgr Instance = new AdMgr();

        /// <summary>
        /// Count of display failures since the last success; OnAdShowFailed raises it and
        /// OnAdShowSuccess clears it.
        /// </summary>
        private int _count;

        public static AdMgr GetMe()
        {
            return Instance;
        }


        // 游戏初始化
        public void Init()
        {
            // 初始化SDK
            TGSDK.Initialize(ID);
            TGSDK.PreloadAd();
            // 设置广告展示成功回调
            TGSDK.AdShowSuccessCallback = OnAdShowSuccess;
            // 设置广告展示失败回调
            TGSDK.AdShowFailedCallback = OnAdShowFailed;
            // 设置广告关闭回调
            TGSDK.AdCloseCallback = OnAdClose;
            // 设置广告点击回调
            TGSDK.AdClickCallback = OnAdClick;
        }


        // 广告显示
        public void ShowAd(string scene)
        {
            string name = null;

            switch (scene)
            {
                case "login":
                    name = login;
                    break;
                case "main":
                    name = main;
                    break;
                case "end":
                    name = end;
                    break;
                case "choose":
                    name = choose;
                    break;
                case "boss":
                    name = boss;
                    break;
            }


            // Keys other than the five listed leave name null and return here without calling the
            // SDK.
            if (name == null)
            {
                return;
            }

            // When the SDK reports no ready ad for this id, the call does nothing further.
            if (TGSDK.CouldShowAd(name))
            {
                TGSDK.ShowAd(name);
            }
        }

        /// <summary>
        /// Matches the SDK-supplied scene against the id constants, not the short keys ShowAd
        /// takes. login and choose both go to ChoiceScene but to different callbacks, and main and
        /// boss both go to MainScene. Each target is null-checked through its GetMe, and the game
        /// is saved even when no case matched.
        /// </summary>
        public void ShowAdCallback(string scene)
        {
            switch (scene)
            {
                case login:
                    if (ChoiceScene.GetMe())
                        ChoiceScene.GetMe().AdCallback();
                    break;
                case main:
                    if (MainScene.GetMe())
                        MainScene.GetMe().AdCallback();
                    break;
                case end:
                    if (EndUI.GetMe())
                        EndUI.GetMe().AdCallback();
                    break;
                case choose:
                    if (ChoiceScene.GetMe())
                        ChoiceScene.GetMe().AdCallback2();
                    break;
                case boss:
                    if (MainScene.GetMe())
                    {
                        MainScene.GetMe().AdBossCallback();
                    }

                    break;
            }

            Data.FileMgr.SaveGame();
        }

        public void OnAdShowSuccess(string scene, string name)
        {
            Debug.Log("广告回调 scene:" + scene + "    name:" + name);
            ShowAdCallback(scene);
            _count = 0;
            // 核心:实现广告展示成功后的奖励逻辑
        }

        public void OnAdShowFailed(string scene, string name, string error)
        {
            Debug.Log("广告失败回调 scene:" + scene + "    name:" + name);
            SceneMgr.MessageBox3Ui("获取广告失败");
            _count++;
            // Example: the eleventh failure in a row makes _count 11 and grants the reward through
            // OnAdShowSuccess, which also resets _count to 0; the choose scene never gets this
            // grant.
            if (_count > 10 && !scene.Equals(choose))
            {
                SceneMgr.MessageBox3Ui("给了给了");
                OnAdShowSuccess(scene, name);
            }


            // 核心:广告展示失败非玩家主动的原因引起的，需要给玩家提示并补偿
        }

        public void OnAdClose(string scene, string name, bool award)
        {
            // 核心:展示插屏或者激励视频广告是会触发这个回调
            // bool award:插屏、激励视频的关闭按钮被点击时，此参数返回值为true，其他情况返回值为false.(Toutiao是微信特有参数)
        }

        public void OnAdClick(string scene, string name)
        {
            Debug.Log("广告被点击回调 scene:" + scene + "    name:" + name);
            // 核心:广告被细心的玩家点击了
        }
    }
}
