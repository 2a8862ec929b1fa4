using Data;
using Game;
using UnityEngine;

/// <summary>
/// The game's start, on the object that the first scene holds beside MusicMgr: loads the tables,
/// the save and the ad SDK, then opens the login screen. canEnter tells whether the player may act.
/// </summary>
public class GameMgr : MonoBehaviour
{
    public bool canEnter = false;
    private static GameMgr _instance;
    public static GameMgr GetMe()
    {
        return _instance;
    }
    private void Awake()
    {
        _instance = this;
        new JsonDataMgr().Init();
        FileMgr.LoadGame();
        SkillMgr.GetMe().Init();
        AdMgr.GetMe().Init();
        SceneMgr.LoginScene();
    }
}
