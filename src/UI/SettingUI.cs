/*
 * An audio settings panel. Awake loads the saved effect and music volumes into two sliders.
 * Closing the panel writes the slider values back, has the music manager refresh, and destroys the
 * panel, so changes take effect only on close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class SettingUI : MonoBehaviour
    {
        Slider _audio;
        Slider _music;

        private void Awake()
        {
            transform.Find("center").Find("close big").GetComponent<Button>().onClick.AddListener(Exit);
            _audio = transform.Find("center").Find("Image").Find("effect").GetComponent<Slider>();
            _music = transform.Find("center").Find("Image").Find("music").GetComponent<Slider>();
            _audio.value = Data.FileMgr.GameData.PlayerData.audioVolume;
            _music.value = Data.FileMgr.GameData.PlayerData.musicVolume;
        }

        void Exit()
        {
            Data.FileMgr.GameData.PlayerData.audioVolume = _audio.value;
            Data.FileMgr.GameData.PlayerData.musicVolume = _music.value;
            Game.MusicMgr.GetMe().Refresh();
            Destroy(gameObject);
        }
    }
}
