/*
 * Animates a level progress bar. Init sets the start and target levels and fractions, and Update
 * adds 0.01 per frame. Each time the bar fills below the target level it wraps to zero and bumps
 * the left label. At the target level it pauses once the bar reaches nextPer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class SliderUI : MonoBehaviour
    {
        public Text curLevel;
        public Text nextLevel;
        public Slider slider;
        public bool isPause;


        private int _cur, _next;

        private float _per1, _per2;
        private float _timer;

        public void Init(int cur, int next, float curPer, float nextPer)
        {
            _cur = cur;
            _next = next;
            _per1 = curPer;
            _per2 = nextPer;
            _timer = _per1;
            UpdateUi();
        }

        public void UpdateUi()
        {
            curLevel.text = "lv." + _cur;
            // The right label always shows _next+1 and stays fixed while _cur counts up.
            nextLevel.text = "lv." + (_next+1);
        }

        void End()
        {
            isPause = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (isPause)
                return;
            _timer += 0.01f;
            // For example, cur 3, next 4, curPer 0.5 and nextPer 0.2 take about 50 frames to fill.
            // Then cur becomes 4 and the bar resets to 0, and about 20 more frames reach 0.2 and
            // pause. If cur is above next, neither branch runs and the bar never moves.
            if (_cur == _next) //如果当前等级和下一等级相同
            {
                slider.value = _timer;
                if (_timer >= _per2)
                    End();
            }
            else if (_cur < _next) //如果当前等级比下一个等级低
            {
                slider.value = _timer;

                if (_timer >= 1)
                {
                        _cur++;
                        UpdateUi();
                        _timer = 0;
                }
            }
        }
    }
}
