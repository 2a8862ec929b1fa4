/*
 * Plain data classes that hold one saved game state: player progress and settings, the current
 * round, gifts, the hero's properties, the backpack and scene progress, all tagged with a version
 * number. GameData and GameData0 have the same members except the backpack. BackpackData keys its
 * cards by string, while BackpackData0 holds them as a plain list. None of the classes has
 * constructors or logic; every field is public.
 */
using System.Collections.Generic;
using Entity;
using UnityEngine;

namespace Data
{
    public class GameData
    {
        public int version;
        public PlayerData PlayerData;
        public CurGameRoundData CurGameRoundData;
        public GameGiftData GameGiftData;
        public RoleProperty HeroData;
        public BackpackData BackpackData;
        public SceneLevelData SceneData;
    }

    public class GameGiftData
    {
        public Dictionary<string,int> gifts;
        public List<string> cards;
        public List<int> nocardtype;
    }
    public class PlayerData
    {
        public int IsLook;
        public int Level;
        public float Exp;
        public float musicVolume;
        public float audioVolume;
        public int CanRound;
        public int taked;
        public int GameRoundNum;
        public int difficulty;
        public int difficultyLock;
        public int secretHero;
        /// <summary>
        /// These are dictionaries keyed by string, so each hero or card name can appear only once,
        /// with one int value.
        /// </summary>
        public Dictionary<string, int> Heroes;
        public Dictionary<string,int> Cards;
        /// <summary>
        /// Keyed by int; each entry keeps its equipment and skill cards as lists.
        /// </summary>
        public Dictionary<int, DeadData> DeadDatas;
    }

    public class DeadData
    {
        public List<EquipProperty> equips;
        public List<BackCard> skills;
    }
        

    public class CurGameRoundData
    {
        public int common;
        public int elite;
        public int boss;
        public float Gold;
        public float Exp;
        
        public int pass;
        public string buzhuo;

        public float Strength;
        public float Agility;
        public float Intellect;
        public float Luck;
        
        public float StrengthPer;
        public float AgilityPer;
        public float IntellectPer;
        public float LuckPer;

        public List<string> eventNames;

    }

    public class SceneLevelData
    {
        public int Tili;
        public int MaxTili;
        public string bg;
        public int scene;
        public int boss;
        public int pray;
        public int prayNum;
        public List<SceneGameData> scenes;
    }

    public class BackpackData
    {
        public List<EquipProperty> curEquips;
        public List<SkillData> curSkills;
        public List<EquipProperty> equips;
        /// <summary>
        /// Because cards are keyed by string, each key holds exactly one BackCard. BackpackData0
        /// holds the same card type as a list, where repeats are possible.
        /// </summary>
        public Dictionary<string, BackCard> cards;
        public Dictionary<string, float> medics;
    }
    
    public class BackpackData0
    {
        public List<EquipProperty> curEquips;
        public List<SkillData> curSkills;
        public List<EquipProperty> equips;
        public List<BackCard> cards;
        public Dictionary<string, float> medics;
    }
    
    
    /// <summary>
    /// Same members as GameData except BackpackData, which here is the list-based BackpackData0.
    /// </summary>
    public class GameData0
    {
        public int version;
        public PlayerData PlayerData;
        public CurGameRoundData CurGameRoundData;
        public GameGiftData GameGiftData;
        public RoleProperty HeroData;
        public BackpackData0 BackpackData;
        public SceneLevelData SceneData;
    }
}
