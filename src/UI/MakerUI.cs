/*
 * Scrolls the credits content upward each frame and plays the credits music, with a close button
 * that goes back to the login scene. After the content scrolls past a set height, End is called.
 * On the first completion only, it marks the credits as seen and offers any cards that can be
 * unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;
using Game;

namespace UI
{
    public class MakerUI : MonoBehaviour
    {
        private Transform _content;
        private void Awake()
        {
            transform.Find("center").Find("close").GetComponent<Button>().onClick.AddListener(SceneMgr.LoginScene);

            _content = transform.Find("center").Find("Scroll View").Find("Viewport").Find("Content");
            MusicMgr.GetMe().PlayMusicByName("bg_maker", true);
        }

        /// <summary>
        /// Moves the content one unit per frame, so the scroll speed depends on the frame rate.
        /// Past y = 500 the content stops, and End is then called on every later frame.
        /// </summary>
        private void Update()
        {
            var y = _content.localPosition.y;
            if (y > 500)
            {
                End();
                return;
            }

            _content.localPosition = new Vector2(0, y + 1);
        }

        private void End()
        {
            // The saved IsLook flag makes the unlock prompt run once, across frames and sessions,
            // even though End keeps being called.
            if (FileMgr.GameData.PlayerData.IsLook==1)
            {
                return;
            }
            FileMgr.GameData.PlayerData.IsLook = 1;
            var cards = DropMgr.GetUnlockCardList();
            if (cards.Count > 0)
            {
                SceneMgr.ChooseCardUnlockUi(cards);
            }
        }
    }
}
