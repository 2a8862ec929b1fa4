/*
 * Plays sound effects and background music through one component that static code can reach. Awake
 * registers the instance and gives it its own AudioSource for music. Effects play once at the main
 * camera, and both volumes come from the player's saved settings.
 */
using UnityEngine;
namespace Game
{
    public class MusicMgr : MonoBehaviour
    {
        public AudioSource audiosource;
        private static MusicMgr _instance;
        /// <summary>
        /// Returns null until some MusicMgr has run Awake; a later instance replaces the earlier
        /// one.
        /// </summary>
        public static MusicMgr GetMe()
        {
            return _instance;
        }
        private void Awake()
        {
            audiosource = gameObject.AddComponent<AudioSource>();
            audiosource.playOnAwake = false;
            _instance = this;
        }
        public void PlayAudioByName(string name)
        {
            AudioClip clip = Resources.Load<AudioClip>("Music/" + name);
            if (Camera.main!=null)
                AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, Data.FileMgr.GameData.PlayerData.audioVolume);
        }
        string _curBg = "";
        public void PlayMusicByName(string name, bool loop = true)
        {
            // Asking for the track already set returns early and leaves its loop flag and volume
            // unchanged.
            if (_curBg.Equals(name))
            {
                return;
            }
            AudioClip clip = Resources.Load<AudioClip>("Music/" + name);
            if (audiosource.isPlaying) audiosource.Stop();
            audiosource.clip = clip;
            audiosource.Play();
            _curBg = name;
            audiosource.loop = loop;
            Refresh();
        }
        /// <summary>
        /// Call after changing the music volume setting, since playback keeps the old volume until
        /// then.
        /// </summary>
        public void Refresh()
        {
            audiosource.volume = Data.FileMgr.GameData.PlayerData.musicVolume; ;
        }
    }
}
