/*
 * Shows a training event with four paid choices. UpdateUi looks up the TrainData named by the
 * scene's type, finds and wires the widgets, and fills them through Init. Three choices spend Tili
 * to raise strength, agility or intellect, and the fourth spends Tili to start a fight. Each
 * purchase adds that choice's Cost_up to its extra cost. OnFresh writes the extras back into the
 * SceneGameData's trainDatas so the higher prices stay with it, then redraws.
 */
using Data;
using Game;
using Scene;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class TrainSceneUI : MonoBehaviour
    {
        public Image image;
        public Text text;
        public Button btn1, btn2, btn3, btn4;
        private TrainData _event;
        private SceneGameData _sceneGameData;

        public Button exit;
        /// <summary>
        /// Extra cost on top of each choice's base Cost, loaded from trainDatas[0..3] and raised
        /// after each purchase.
        /// </summary>
        public int cost1,cost2,cost3,cost4;
        void Tuichu()
        {
            Game.SceneMgr.NextLevelScene();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="data"></param>
        public void UpdateUi(Data.SceneGameData data)
        {
            _sceneGameData = data;
            _event = JsonDataMgr.GetTrainDataByName(data.type);
            // All widgets are found under "center/Image" by fixed child names.
            Transform center = transform.Find("center").Find("Image");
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
            btn4.onClick.AddListener(OnButton4);
            Init();
            
            Texture2D t2d = Resources.Load("Image/"+data.icon) as Texture2D;
            if(t2d!=null)
            {
                Sprite sp=Sprite.Create(t2d,new Rect(0, 0, t2d.width, t2d.height), Vector2.zero);
                image.sprite = sp;
            }
        }

        public void Init()
        {
            // trainDatas must have at least four entries.
            cost1=_sceneGameData.trainDatas[0];
            cost2=_sceneGameData.trainDatas[1];
            cost3=_sceneGameData.trainDatas[2];
            cost4=_sceneGameData.trainDatas[3];
            text.text = _event.Des2;
            btn1.transform.Find("Text").GetComponent<Text>().text = _event.Choose1.Des;
            btn2.transform.Find("Text").GetComponent<Text>().text = _event.Choose2.Des;
            btn3.transform.Find("Text").GetComponent<Text>().text = _event.Choose3.Des;
            btn4.transform.Find("Text").GetComponent<Text>().text = _event.Choose4.Des;
            btn1.gameObject.SetActive(true);
            btn2.gameObject.SetActive(true);
            btn3.gameObject.SetActive(true);
            btn4.gameObject.SetActive(true);


            // The shown cost is the base Cost plus the accumulated extra, the same sum the click
            // handlers charge.
            btn1.transform.Find("cost").GetComponent<Text>().text = EventSceneUI.GetCostStr("none", _event.Choose1.Cost+cost1);
            btn2.transform.Find("cost").GetComponent<Text>().text =  EventSceneUI.GetCostStr("none", _event.Choose2.Cost+cost2);
            btn3.transform.Find("cost").GetComponent<Text>().text = EventSceneUI.GetCostStr("none", _event.Choose3.Cost+cost3);
            btn4.transform.Find("cost").GetComponent<Text>().text =  EventSceneUI.GetCostStr("none", _event.Choose4.Cost+cost4);
        }

        private void OnButton1()
        {
            var tili = FileMgr.GetTili();
            var price = _event.Choose1.Cost+cost1;
            // The check refuses only when Tili is below the price, so equal Tili is accepted and
            // leaves 0. For example, Cost 5 with an extra of 2 costs 7. The extra then grows by
            // Cost_up, say 3, so the next price is 10.
            if (tili < price)
            {
                SceneMgr.MessageBox3Ui("体力不足!");
                return;
            }
            FileMgr.SetTili(tili-price);
            FileMgr.GameData.HeroData.EventProperty.Strength += _event.Choose1.Strength;
            SceneMgr.GetRewardUi("quality", "力量+" + _event.Choose1.Strength);
            cost1 += _event.Choose1.Cost_up;
            // OnFresh saves the new extra and redraws this dialog, and then the main scene
            // refreshes its display.
            OnFresh();
            MainScene.GetMe().UpdateUi();
        }


        private void OnButton2()
        {
            var tili = FileMgr.GetTili();
            var price = _event.Choose2.Cost+cost2;
            if (tili < price)
            {
                SceneMgr.MessageBox3Ui("体力不足!");
                return;
            }
            FileMgr.SetTili(tili-price);
            FileMgr.GameData.HeroData.EventProperty.Agility += _event.Choose2.Agility;
            SceneMgr.GetRewardUi("quality", "敏捷+" + _event.Choose2.Agility);
            cost2 += _event.Choose2.Cost_up;
            OnFresh();
            MainScene.GetMe().UpdateUi();
        }

        private void OnButton3()
        {
            var tili = FileMgr.GetTili();
            var price = _event.Choose3.Cost+cost3;
            if (tili < price)
            {
                SceneMgr.MessageBox3Ui("体力不足!");
                return;
            }
            FileMgr.SetTili(tili-price);
            FileMgr.GameData.HeroData.EventProperty.Intellect += _event.Choose3.Intellect;
            SceneMgr.GetRewardUi("quality", "智力+" + _event.Choose3.Intellect);
            cost3 += _event.Choose3.Cost_up;
            OnFresh();
            MainScene.GetMe().UpdateUi();
        }

        private void OnButton4()
        {
            var tili = FileMgr.GetTili();
            var price = _event.Choose4.Cost+cost4;
            if (tili < price)
            {
                SceneMgr.MessageBox3Ui("体力不足!");
                return;
            }
            FileMgr.SetTili(tili-price);
            // The extra cost is raised and saved before the fight, and this choice does not
            // refresh the main scene.
            cost4 += _event.Choose4.Cost_up;
            //战斗
            SceneMgr.FightScene(new SceneGameData(_event.Choose4.Enemy_roll, _event.Choose4.Exp_per));
            OnFresh();
        }
        /// <summary>
        /// Writes the four extras back into trainDatas in order, then redraws all texts and costs
        /// through Init.
        /// </summary>
        private void OnFresh()
        {
            _sceneGameData.trainDatas[0] = cost1;
            _sceneGameData.trainDatas[1] = cost2;
            _sceneGameData.trainDatas[2] = cost3;
            _sceneGameData.trainDatas[3] = cost4;
            Init();
        }
    }
}
